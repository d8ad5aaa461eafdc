using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.WinClient.Application.AlsaRioConfig
{
    /// <summary>
    /// AlsaRioConfigUX launches the latest version of the ConfigUX library from the GAC.
    /// ClickOnce did not respect the POLICY file, so this is the failsafe for it.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms dialogs and the executed assembly need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            // Set before the try, so the error message can still show the name when the lookup
            // itself fails.
            string assemblyName = null;
            try
            {
                assemblyName = GetAssemblyToExecute();
 
                // The launched assembly's own exit code becomes this process's exit code.
                return AppDomain.CurrentDomain.ExecuteAssemblyByName(assemblyName, args);
            }
            catch(Exception ex) {
                System.Windows.Forms.MessageBox.Show("An error occurred while executing assembly '" + assemblyName + "'.\n" + ex.ToString(),
                    "Program Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failure always returns 1, after the user dismisses the dialog.
                return 1;
            }
        }
 
        /// <summary>
        /// Get the latest version of the ConfigUX assembly
        /// </summary>
        static string GetAssemblyToExecute()
        {
            return GetLatestVersionFromGac("Intuit.Jalrato.Esd.WinClient.Application.ConfigUXv4");
        }
 
        /// <summary>
        /// Get the latest version of the Assembly in the current dir that we'll be using.
        /// </summary>
        static string GetLatestVersionFromCurrentDir(string simpleAssemblyName)
        {
            // The path is relative, so the file is resolved against the current working directory.
            return Assembly.ReflectionOnlyLoadFrom(simpleAssemblyName + ".exe").GetName().FullName;
        }
        
        /// <summary>
        /// Search for the latest version of the named Assembly in the Global Assembly Cache
        /// </summary>
        static string GetLatestVersionFromGac(string simpleAssemblyName)
        {
            const int indexToLastElement = -1;
            SortedDictionary<Version, AssemblyName> dictAssemblyNames = GacAssemblyFinder.FindAssembliesByName(simpleAssemblyName);
            int currentIndex = 0;
 
            // The assemblies should already be sorted increasing version order, 
            // so we just iterate through until we get to the last one.
            foreach(KeyValuePair<Version, AssemblyName> versionToAssemblyName in dictAssemblyNames) {
                // The target index is Count minus one; with 3 versions, the entry at index 2, the
                // highest, is returned.
                if(currentIndex == (dictAssemblyNames.Count + indexToLastElement)) {
                    return versionToAssemblyName.Value.FullName;
                }
 
                currentIndex++;
            }

            // Reached only when no matching assembly was found in the cache.
            return "";
        }
    }
}

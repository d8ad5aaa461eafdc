using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Intuit.Jalrato.Esd.WinClient.Application.AlsaRioConfig
{
    /// <summary>
    /// A class to Enumerate all Assemblies in the GAC
    /// then get all the latest versions of some particular subset
    /// </summary>
    internal static class GacAssemblyFinder
    {
        /// <summary>
        /// Search for all Assemblies with a specific simple name in the Assembly Name.
        /// This function will return a Dictionary of MVP Assembly names and full versions.
        /// </summary>
        /// <param name="simpleAssemblyName">The Assembly name without the .dll or .exe extension to search for.</param>
        /// <returns>Sorted Dictionary of Assembly Names and Versions</returns>
        public static SortedDictionary<Version, AssemblyName> FindAssembliesByName(string simpleAssemblyName)
        {
            // Entries are kept in ascending Version order, so the last entry is the highest
            // version.
            SortedDictionary<Version, AssemblyName> dictAssemblies = new SortedDictionary<Version, AssemblyName>();
 
            // Instantiate an Assembly Name object with the search string
            IAssemblyName nativeAssemblyNameObj;
            FusionComApiInterop.CreateAssemblyNameObject(out nativeAssemblyNameObj, simpleAssemblyName, 0, IntPtr.Zero);
            
            // Setup an enumerator for all the possible assemblies that match our subset name
            IAssemblyEnum nativeEnum;
            // Flag 2 is ASM_CACHE_GAC, which limits the enumeration to the global assembly cache.
            int hr = FusionComApiInterop.CreateAssemblyEnum(out nativeEnum, IntPtr.Zero, nativeAssemblyNameObj, 2, IntPtr.Zero);
            Marshal.ThrowExceptionForHR(hr);
 
            // We will get *all* the Assemblies that match this name - all versions
            IAssemblyName nativeFoundAssemblyObj;
            // The loop runs while the result is zero (S_OK); any nonzero value, including the
            // end-of-list result, stops it.
            while(nativeEnum.GetNextAssembly(IntPtr.Zero, out nativeFoundAssemblyObj, 0) == 0) {
               AssemblyName assemblyName = new AssemblyName(FusionComApiInterop.GetAssemblyFullName(nativeFoundAssemblyObj));
               // Add throws if two cached entries share a Version, for example the same version
               // built for two processor architectures.
               dictAssemblies.Add(assemblyName.Version, assemblyName);
            }
            
            return dictAssemblies;
        }
    }
}

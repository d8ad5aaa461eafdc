/*
 * Repairs access to a key under HKEY_LOCAL_MACHINE that the current process cannot open for
 * read-write. FixRegistry first probes the key, and acts only if that open throws and the user is
 * in the Administrators role. It then writes an embedded resource to a fresh temp folder as
 * subinacl.exe and runs it to make Administrators the owner of the key and its subkeys. It runs
 * the tool again to grant the current user full control, and finally re-enables inheritance
 * through the .NET registry security API. Each step logs through ApplicationUtils.WriteLiteLog and
 * catches its own exceptions, so no failure reaches the caller.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;

namespace Intuit.Tax.Installers.Setup.RegistryFix
{
    class RegistryFixTool
    {
        /// <summary>
        /// Full uninstall subkey paths relative to HKEY_LOCAL_MACHINE, in the form FixRegistry
        /// expects as registryKey; this class itself does not read them.
        /// </summary>
        public const string _turboTaxCurrentYearSubKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\TurboTax 2018";
        public const string _turboTaxBizCurrentYearSubKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\TurboTax Business 2018";
        public const string _uninstallKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Manifest resource name of the embedded tool; ExtractSubinaclTool writes its bytes out
        /// under the name subinacl.exe so it can be started as a process.
        /// </summary>
        private const string resource = "Intuit.Tax.Installers.Setup.Resources.subinacl.txt";

        /// <summary>
        /// Fixes registry permissions on the registry key
        /// </summary>
        public static void FixRegistry(string registryKey)
        {
            try
            {
                // if not needed, return silently
                if (!RegistryFixNeeded(registryKey))
                    return;

                ApplicationUtils.WriteLiteLog(DateTime.Now.ToString());
                ApplicationUtils.WriteLiteLog("RegistryFix: Attemtping to fix registry permissions");

                // setting owner and changing permissions requires admin rights
                if (IsInAdminRole())
                {
                    // Each call extracts into a new random temp folder, and
                    // GrantFullControlToRegistryKey later extracts its own second copy.
                    string toolPath = ExtractSubinaclTool();
                    if (string.IsNullOrEmpty(toolPath)) // failed to extract the tool
                        return;

                    // This inner catch lets EnableInheritance still run even when setting the
                    // owner or granting access throws.
                    try
                    {
                        string owner = GetOwnerName(OwnerType.ADMINISTRATORS);
                        // Example: for SOFTWARE\X the arguments become /subkeyreg
                        // "HKEY_LOCAL_MACHINE\SOFTWARE\X" /setowner=Administrators, which applies
                        // to the key and every subkey below it.
                        string args = string.Format(@" /subkeyreg ""HKEY_LOCAL_MACHINE\{0}"" /setowner={1}", registryKey, owner);
                        RunFixTool(toolPath, args);
                        // Grant full control to the current user
                        GrantFullControlToRegistryKey(registryKey);
                    }
                    catch (Exception e)
                    {
                        ApplicationUtils.WriteLiteLog("Registry Fix Tool exception occured in setting owner to Administrators: \n Message: " + e.Message + "\n Stack Trace: " + e.StackTrace);
                    }
                    // resume inheritance
                    EnableInheritance(registryKey);
                }
                else
                {
                    ApplicationUtils.WriteLiteLog("The user does not have administrative privileges to run the registry fix tool");
                }
            }
            catch (Exception e)
            {
                ApplicationUtils.WriteLiteLog("RegistryFix Exception: " + e.Message + "\n Stack Trace: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Runs the extracted tool with /grant to give the current Windows identity full control
        /// (F) on the key and its subkeys. It re-checks the admin role and extracts its own copy,
        /// so it shares no state with FixRegistry.
        /// </summary>
        private static void GrantFullControlToRegistryKey(string registryKey)
        {
            try
            {
                StringBuilder logEntry = new StringBuilder(DateTime.Now.ToString());
                logEntry.Append("RegistryFix: Attemtping to grant full control to the current user for ").Append(registryKey);
                ApplicationUtils.WriteLiteLog(logEntry.ToString());

                // changing permissions requires admin rights
                if (IsInAdminRole())
                {
                    string toolPath = ExtractSubinaclTool();
                    if (string.IsNullOrEmpty(toolPath)) // failed to extract the tool
                        return;

                    try
                    {
                        string owner = GetOwnerName(OwnerType.CURRENT_USER);
                        string args = string.Format(@" /subkeyreg ""HKEY_LOCAL_MACHINE\{0}"" /grant=""{1}""=F", registryKey, owner);
                        RunFixTool(toolPath, args);
                    }
                    catch (Exception e)
                    {
                        ApplicationUtils.WriteLiteLog("Registry Fix Tool exception occured in setting owner to Administrators: \n Message: " + e.Message + "\n Stack Trace: " + e.StackTrace);
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationUtils.WriteLiteLog("RegistryFix Exception: " + e.Message + "\n Stack Trace: " + e.StackTrace);
            }
        }

        /// <summary>
        /// SetAccessRuleProtection(false, false) turns protection off so the key again inherits
        /// rules from its parent; the second argument is ignored when protection is off. Any
        /// failure is logged and swallowed.
        /// </summary>
        private static void EnableInheritance(string registryKey)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKey, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ChangePermissions))
                {
                    RegistrySecurity rs = key.GetAccessControl(AccessControlSections.Access);
                    rs.SetAccessRuleProtection(false, false);
                    key.SetAccessControl(rs);
                    ApplicationUtils.WriteLiteLog("Successfully enabled inheritance on the registry key: " + registryKey);
                }
            }
            catch (Exception e)
            {
                ApplicationUtils.WriteLiteLog("Registry Fix Tool exception occured in enabling inheritance: \n Message: " + e.Message + "\n Stack Trace: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Starts the tool hidden with standard output redirected, logs only its first output line
        /// with NUL characters removed, then waits up to 5000 ms for it to exit. Exceptions
        /// propagate to the caller's catch block.
        /// </summary>
        private static void RunFixTool(string path, string arguments)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.FileName = path;
            startInfo.Arguments = arguments;
            startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            process.StartInfo = startInfo;
            process.Start();
            StreamReader output = process.StandardOutput;
            string line = output.ReadLine();
            line = line.Replace("\0", "");
            ApplicationUtils.WriteLiteLog("Registry Fix tool console output: " + line);
            process.WaitForExit(5000);
            process.Close();
        }

        private static string ExtractSubinaclTool()
        {
            // GetRandomFileName yields a new folder name on each call, so an earlier extraction is
            // not overwritten.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            string target = System.IO.Path.Combine(folder, "subinacl.exe");
            try
            {
                Directory.CreateDirectory(folder);
                ExtractResource(resource, target);
            }
            catch (Exception e)
            {
                ApplicationUtils.WriteLiteLog("Error extracting subinacl.exe. \n" + e.Message + "\n" + e.StackTrace);
            }

            // Success is judged by the file being present rather than by the absence of an
            // exception, and a null return makes both callers stop before running anything.
            if (!File.Exists(target))
            {
                ApplicationUtils.WriteLiteLog("Subinacl tool does not exist in the temp folder. Can't fix registry permissions. Something could be wrong with the Temp folder permissions.");
                return null;
            }

            return target;
        }

        /// <summary>
        /// Reads the whole resource stream into one buffer sized from its length and writes it to
        /// path. The checked cast throws OverflowException for a resource longer than int.MaxValue
        /// bytes instead of wrapping to a wrong size.
        /// </summary>
        private static void ExtractResource(string resource, string path)
        {
            var _assembly = Assembly.GetExecutingAssembly();
            Stream input = _assembly.GetManifestResourceStream(resource);
            byte[] buffer = new byte[checked((int)input.Length)];
            input.Read(buffer, 0, buffer.Length);
            File.WriteAllBytes(path, buffer);
        }

        /// <summary>
        /// Returns true only when opening the key for read-write throws, for example when access is
        /// denied. A missing key makes OpenSubKey return null without throwing, so it counts as
        /// needing no fix; the empty using block only disposes the opened key.
        /// </summary>
        private static bool RegistryFixNeeded(string registryKey)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKey, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                }
            }
            catch
            {
                return true;
            }
            return false;
        }

        private static string GetOwnerName(OwnerType owner)
        {
            if (owner == OwnerType.ADMINISTRATORS)
                return "Administrators";
            else
                return WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// Checks the process token; under UAC a non-elevated administrator's token does not report
        /// the Administrators role, so the fix is skipped.
        /// </summary>
        private static bool IsInAdminRole()
        {
            var wp = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return wp.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Selects which account name GetOwnerName returns for the tool's arguments.
        /// </summary>
        private enum OwnerType
        {
            CURRENT_USER = 0,
            ADMINISTRATORS = 1
        }
    }
}

/*
 * Holds the installer's runtime variables, loaded from a configuration XML file, in a dictionary
 * that maps each name to a list of variables of various concrete types. The constructor resets
 * three static status flags and parses the file into screen, registry, MSI package, MSI property,
 * runtime and INI variables. It then adds machine path variables and substitutes [NAME] references
 * inside the MSI properties. Later callers read and replace variables, write or remove registry
 * entries, write INI files under the install folder, and save an updated copy of the configuration
 * that is also copied to a cache path. The accessors and bulk operations all take one lock object;
 * C# locks are reentrant, so locked methods that call other locked methods on the same thread do
 * not deadlock.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Security.Cryptography;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// This is a singleton class that stores the runtime data for the 
    /// install process.
    /// </summary>
    public class InstallRuntimeDataSource : IInstallerDataDictionary
    {
        /// <summary>
        /// Guards m_installRuntimeData. It is re-entered when a locked method such as
        /// parseConfigFile or normalizeVariableValuesOfType calls setInstallVariableForKey or
        /// getFirstInstallVariableForKey.
        /// </summary>
        private Object m_lock = new object();

        /// <summary>
        /// Dictionary that hold the variables for install process at runtime.
        /// Indexed with unique name keys
        /// </summary>
        Dictionary<string, List<InstallVariable>> m_installRuntimeData;

        /// <summary>
        /// Store original config file passed as input to the data dictionary in order
        /// to cache it later
        /// </summary>
        private string m_origConfigFile;

        /// <summary>
        /// Static, so every instance shares one value. The constructor sets it to true, and
        /// parseConfigFile sets it to false when a package expected under the assets directory is
        /// missing. Parsing goes on after that.
        /// </summary>
        public static bool InstallInventoryValidated
        {
            get;
            set;
        }

        /// <summary>
        /// Set to false when a package's MD5 digest differs from its Checksum attribute and the
        /// package is not replaced. That happens in the download scenario, when no network is
        /// available, or when the re-download does not succeed.
        /// </summary>
        public static bool MSIChecksumValidationSucceeded
        {
            get; set;
        }

        /// <summary>
        /// Set to false only when a checksum mismatch is found outside the download scenario and no
        /// network interface reports connectivity.
        /// </summary>
        public static bool IsNetworkAvailable
        {
            get; set;
        }

        /// <summary>
        /// The flags are reset to true before parsing because parsing can only clear them. Any
        /// failure in parsing or initialization is logged and wrapped in an InstallerException.
        /// </summary>
        public InstallRuntimeDataSource(string xmlConfigFile)
        {
            try
            {
                m_installRuntimeData = new Dictionary<string, List<InstallVariable>>();
                m_origConfigFile = xmlConfigFile;
                InstallInventoryValidated = true;
                MSIChecksumValidationSucceeded = true;
                IsNetworkAvailable = true;
                // initializeInstallVariables runs after parsing, so the machine paths it adds
                // exist when it resolves [NAME] references in MSI properties read from the file.
                parseConfigFile(xmlConfigFile);
                initializeInstallVariables();
            }
            catch (Exception ex)
            {
                string errorMessage = String.Format("Config.xml: Data Source Initialization Failed: {0} ", ex.Message);
                // The inner exception's message is added because the wrapper's own message
                // otherwise shows only the outer one, such as a load error wrapping a parse error.
                if (ex.InnerException != null)
                {
                    errorMessage += " Inner exception " + ex.InnerException.Message;
                }

                ApplicationUtils.WriteLiteLog("InstallRuntimeDataSource() : " + ex);
                throw new InstallerException(errorMessage, ex);
            }
        }

        /// <summary>
        /// Checks if key is defined
        /// </summary>
        /// <param name="key">Nmae of the install key</param>
        /// <returns>True if variable is defined , false otherwise</returns>
        public bool isInstallVariableDefined(string key)
        {
            Trace.WriteLine(string.Format("Data Source: isInstallVariableDefined is called with {0} as argument", key));
            try
            {
                lock (m_lock)
                {
                    // A key counts as defined whenever it has a list, whatever types of variable
                    // that list holds.
                    if (m_installRuntimeData.ContainsKey(key))
                    {
                        return true;
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("Install Variable: {0} is not defined", key));
                    }
                    return false;
                }
            }
            catch (ArgumentNullException ex)
            {
                // ContainsKey throws ArgumentNullException for a null key, so a null key is logged
                // and reported as not defined.
                ApplicationUtils.WriteLiteLog(string.Format("Exception {0}, key {1} not found", ex, key));
                return false;
            }
        }
        /// <summary>
        /// Gets the first install variable for key if any otherwise null
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private InstallVariable getFirstInstallVariableForKey(string key)
        {
            // Used by normalizeVariableValuesOfType while it already holds m_lock, so taking the
            // lock again here re-enters it.
            Trace.WriteLine(string.Format("Data Source: getInstallVariableForKey is called with {0} as argument", key));
            try
            {
                lock (m_lock)
                {
                    if (m_installRuntimeData.ContainsKey(key))
                    {
                        // Returns the first entry whatever its type. setInstallVariableForKey
                        // creates every list with one element, so index 0 exists.
                        return m_installRuntimeData[key][0];
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("Install Variable: {0} is not defined", key));
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                // A null key ends up here and gives null instead of an exception.
                ApplicationUtils.WriteLiteLog(string.Format("Exception {0}, key {1} not found", ex, key));
                return null;
            }
        }
        /// <summary>
        /// Gets the variable of type T associated with the key
        /// If such variable does not exist returns null
        /// </summary>
        /// <typeparam name="T">The type of the variable</typeparam>
        /// <param name="key">name of the key indexing the variable</param>
        /// <returns>the variable cast as type T if exists, null otherwise</returns>
        public InstallVariable getInstallVariableForKey<T>(string key) where T : InstallVariable
        {
            Trace.WriteLine(string.Format("Data Source: getInstallVariableForKey is called with {0} as argument", key));
            try
            {
                lock (m_lock)
                {
                    if (m_installRuntimeData.ContainsKey(key))
                    {
                        List<InstallVariable> installVariables = m_installRuntimeData[key];
                        foreach (InstallVariable installVariable in installVariables)
                        {
                            // 'is T' also matches subclasses. Asking for InstallVariable returns
                            // the first entry of any concrete type, while a more specific T skips
                            // entries of other types. The result is typed as InstallVariable, so
                            // callers cast it themselves.
                            if (installVariable is T)
                            {
                                return installVariable;
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("Install Variable: {0} is not defined", key));
                    }
                    // Null is returned both for an unknown key and for a known key that holds no
                    // entry of type T.
                    return null;
                }
            }
            catch (Exception ex)
            {
                ApplicationUtils.WriteLiteLog(string.Format("Exception {0}, key {1} not found", ex, key));
                return null;
            }
        }
        /// <summary>
        /// Sets the variable of type T associated with the key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="var"></param>
        public void setInstallVariableForKey(string key, InstallVariable var)
        {
            lock (m_lock)
            {
                // Example: a key that holds only an MsiInstallVariable gets a new
                // MsiInstallVariable in its place. A RuntimeVariable stored under the same key is
                // appended instead, which gives the list two entries.
                if (m_installRuntimeData.ContainsKey(key))
                {
                    bool addVariable = false;
                    List<InstallVariable> installVariables = m_installRuntimeData[key];
                    foreach (InstallVariable installVariable in installVariables)
                    {
                        // IndexOf finds the entry being visited so it can be overwritten in place.
                        int index = installVariables.IndexOf(installVariable);
                        if (index != -1)
                        {
                            Trace.WriteLine(string.Format("Type is {0}, Type is {1}", var.GetType(), installVariable.GetType()));
                            // The runtime types must match exactly, so an entry is not replaced by
                            // a variable of a derived or base type, even when the names are equal.
                            if (var.GetType() == installVariable.GetType())
                            {
                                // The break right after this assignment ends the foreach before it
                                // moves on again, which List<T> would reject after a change to the
                                // list.
                                installVariables[index] = var;
                                break;
                            }
                            else
                            {
                                addVariable = true;
                            }
                        }
                    }
                    // Appending happens after the loop, because adding during the foreach would
                    // invalidate the enumerator.
                    if (addVariable == true)
                    {
                        m_installRuntimeData[key].Add(var);
                    }
                }
                else
                {
                    // The first use of a name creates its list with a single entry.
                    m_installRuntimeData[key] = new List<InstallVariable>();
                    m_installRuntimeData[key].Add(var);
                }
            }
        }
        /// <summary>
        /// Gets list of variables of type T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public List<T> getVariablesOfType<T>() where T : InstallVariable
        {
            lock (m_lock)
            {
                List<T> variables = new List<T>();
                Dictionary<string, List<InstallVariable>>.KeyCollection keys = m_installRuntimeData.Keys;
                foreach (string key in keys)
                {
                    List<InstallVariable> installVariables = m_installRuntimeData[key];
                    foreach (InstallVariable installVariable in installVariables)
                    {
                        // 'as T' keeps entries of T or of any subclass.
                        T r = installVariable as T;
                        if (r != null)
                        {
                            variables.Add(r);
                        }
                    }
                }
                // A new list is returned, so callers can iterate it outside the lock. Its elements
                // are the same objects held in the dictionary, so changing a Value through it
                // changes the stored variable.
                return variables;
            }
        }

        /// <summary>
        /// Parse the config.xml file and load parameter settings into InstallRuntimeDataSources
        /// </summary>         
        private void parseConfigFile(string xmlConfigFile)
        {
            // A null or empty path, or a file that does not exist, fails before any lock is taken
            // or any variable is stored.
            if (string.IsNullOrEmpty(xmlConfigFile))
            {
                throw new ArgumentException("Invalid Config file is passed to Installer Data Dictionary");
            }
            if (!File.Exists(xmlConfigFile))
            {
                throw new ArgumentException(string.Format("File {0} does not exist", xmlConfigFile));
            }
            lock (m_lock)
            {
                XmlDocument xDoc = new XmlDocument();
                try
                {
                    xDoc.Load(xmlConfigFile);
                }
                catch (Exception)
                {
                    // In install mode the original load error is rethrown. Otherwise the cached
                    // copy written by cacheConfigFile is tried, and an error while loading that
                    // copy passes out uncaught.
                    if (ApplicationUtils.isInstallMode())
                    {
                        throw;
                    }
                    string cachedConfigFilePath = ApplicationUtils.getCachedConfigFilePath();
                    if (!string.IsNullOrEmpty(cachedConfigFilePath) && File.Exists(cachedConfigFilePath))
                    {
                        xDoc.Load(cachedConfigFilePath);
                    }
                    else
                    {
                        throw;
                    }
                }

                // Holds the path that was passed in, even when the content came from the cached
                // copy.
                setInstallVariableForKey("INSTALLCONFIGFILE", new RuntimeVariable("INSTALLCONFIGFILE", xmlConfigFile));

                XmlNode productConfig = xDoc.SelectSingleNode("ProductConfiguration");
                XmlElement productConfigElem = productConfig as XmlElement;
                // The root element must be ProductConfiguration. Otherwise productConfigElem is
                // null, GetAttribute throws, and the constructor fails.
                string name = productConfigElem.GetAttribute("name");
                setInstallVariableForKey("SKUName", new InstallVariable("SKUName", name));

                //Installer dialogs
                XmlNodeList screenNodes = xDoc.SelectNodes("ProductConfiguration/InstallUISequence/Dialog");
                foreach (XmlNode node in screenNodes)
                {
                    XmlElement xElem = node as XmlElement;
                    if (xElem != null)
                    {
                        // Each dialog is stored under its name, together with the names of the
                        // previous and next dialogs.
                        InstallerScreenVariable screen = new InstallerScreenVariable(xElem.GetAttribute("name"), xElem.GetAttribute("previous"), xElem.GetAttribute("next"));
                        setInstallVariableForKey(screen.Name, screen);
                    }
                }

                XmlNodeList registryNodes = xDoc.SelectNodes("ProductConfiguration/RegistryEntries/Registry");
                foreach (XmlNode node in registryNodes)
                {
                    XmlElement xElem = node as XmlElement;
                    if (xElem != null)
                    {
                        string type = xElem.GetAttribute("Type");
                        RegistryValueKind kind;
                        // The type is matched without regard to case. An unrecognized type, or an
                        // empty one when the attribute is missing, maps to Unknown, just as
                        // "unknown" does.
                        switch (type.ToLower())
                        {
                            case "dword":
                                kind = RegistryValueKind.DWord;
                                break;
                            case "qword":
                                kind = RegistryValueKind.QWord;
                                break;
                            case "string":
                                kind = RegistryValueKind.String;
                                break;
                            case "unknown":
                                kind = RegistryValueKind.Unknown;
                                break;
                            default:
                                kind = RegistryValueKind.Unknown;
                                break;
                        }
                        RegistryVariable regVar = new RegistryVariable(xElem.GetAttribute("Root"), xElem.GetAttribute("Key"), xElem.GetAttribute("Name"), kind, xElem.GetAttribute("Value"));
                        setInstallVariableForKey(regVar.Name, regVar);
                    }
                }

                XmlNodeList msiPackageNodes = xDoc.SelectNodes("ProductConfiguration/MSISequence/MSIPackage");

                // The MSI directory is File\\Productline\\FY\\ProductClass - the ProductClass attribute is defined in the config.xml.
                string productClass = string.Empty;
                bool productClassFound = false;
                // Takes the ProductClass attribute of the first ProductConfiguration node that has
                // one. With a single root this is the root's attribute, and it stays empty when
                // that attribute is absent.
                XmlNodeList productConfigNodes = xDoc.SelectNodes("ProductConfiguration");
                foreach (XmlNode node in productConfigNodes)
                {                    
                    foreach (XmlAttribute attribute in node.Attributes)
                    {
                        if (attribute.Name == "ProductClass")
                        {
                            productClass = attribute.Value;
                            productClassFound = true;
                            break;
                        }
                    }

                    if (productClassFound)
                    {
                        break;
                    }
                }

                foreach (XmlNode node in msiPackageNodes)
                {
                    XmlElement xElem = node as XmlElement;
                    if (xElem != null)
                    {
                        string msiName = xElem.GetAttribute("name");

                        string msiCompletePath;
                        string layoutLocation = xElem.GetAttribute("layoutLocation");

                        // MSI layoutlocation has full path
                        if ( System.IO.Path.IsPathRooted( layoutLocation))
                        {
                            // A rooted layoutLocation is used as it stands. Such packages skip the
                            // existence, checksum and fallback path steps below.
                            msiCompletePath = System.IO.Path.Combine( layoutLocation, msiName);
                        }
                        else // the standard case for path resulution
                        {
                            // Example: assets directory D:\Setup, layoutLocation MSI and name
                            // core.msi give D:\Setup\MSI\core.msi.
                            msiCompletePath = ApplicationUtils.getInstallerAssetsDirectory() + "\\" + 
                                xElem.GetAttribute("layoutLocation") + "\\" + msiName;
                           
                            if(!File.Exists(msiCompletePath))
                            {
                                // A missing package only clears the flag and is logged. The
                                // package is still stored, with the path it was given below.
                                InstallInventoryValidated = false;
                                ApplicationUtils.WriteLiteLog("MSI file does not exist: " + msiCompletePath);
                            }

                            // Compared case-sensitively with the lowercase hex digest from
                            // CalculateChecksumForMSI, so the attribute must be lowercase. A
                            // missing file gives an empty digest, which differs from any nonempty
                            // attribute. A hashing error gives null, which skips the comparison.
                            var attributeToken = xElem.GetAttribute("Checksum");

                            // Calculate the checksum for msi file
                            string msiCheckSum = CalculateChecksumForMSI(msiCompletePath);

                            // If the calculated checksum does not match with the checksum mentioned in config.xml, try to re-download that particular msi file from the ESD 
                            if (msiCheckSum != null && !attributeToken.Equals(msiCheckSum))
                            {
                                // Only variables stored before this point count. They are the
                                // config path, SKUName, the dialogs, the registry entries and
                                // earlier packages, since MSI properties and runtime variables are
                                // parsed after the packages.
                                bool isDownloadScenario = isInstallVariableDefined("Download");
                                if (isDownloadScenario)
                                {
                                    ApplicationUtils.WriteLiteLog($"MSICorruption: MSI file corruption detected in download: {msiCompletePath}");
                                    MSIChecksumValidationSucceeded = false;
                                }
                                else
                                {
                                    ApplicationUtils.WriteLiteLog($"MSICorruption: MSI file corruption detected in CD: {msiCompletePath}");
                                    // With no network the package cannot be fetched again, so both
                                    // flags are cleared and the path is left as it is.
                                    if (!NetworkInterface.GetIsNetworkAvailable())
                                    {
                                        ApplicationUtils.WriteLiteLog($"MSICorruption: MSI file could not be downloaded as internet connection is not available: {msiCompletePath}");
                                        IsNetworkAvailable = false;
                                        MSIChecksumValidationSucceeded = false;
                                    }
                                    else
                                    {
                                        string redownloadedMsiPath;
                                        // On success the returned path replaces the package path.
                                        // Otherwise the flag is cleared and the original path is
                                        // kept.
                                        bool isDownloadSucceed = DownloadCorruptMSI(msiCompletePath, out redownloadedMsiPath);
                                        if (isDownloadSucceed)
                                        {
                                            msiCompletePath = redownloadedMsiPath;
                                        }
                                        else
                                        {
                                            ApplicationUtils.WriteLiteLog($"MSICorruption: Download from ESD Failed: {msiCompletePath}");
                                            MSIChecksumValidationSucceeded = false;
                                        }
                                    }
                                }
                            }

                            // If the package is not in the layout location, use the alternative MSI path under common program files
                            if (File.Exists(msiCompletePath) == false && productClass != null)
                            {
                                // When the file is still absent, the path is rebuilt under the
                                // common program files folder from a fixed product folder, the
                                // product class, layoutLocation and the name. The rebuilt path is
                                // not checked for existence.
                                msiCompletePath = ApplicationUtils.getCommonProgramFilesPath() + "\\Intuit\\TurboTax\\TY18"
                                    + Path.DirectorySeparatorChar + productClass + Path.DirectorySeparatorChar +
                                    xElem.GetAttribute("layoutLocation") + Path.DirectorySeparatorChar + msiName;
                            }
                        }

                        // installorder must parse as an integer, or int.Parse throws and
                        // construction fails. showInAddRemoveList is true only for the exact,
                        // case-sensitive string Yes.
                        MsiPackageVariable msiVar = new MsiPackageVariable(
                            msiName,
                            msiCompletePath,
                            xElem.GetAttribute("PRDGUID"),
                            int.Parse(xElem.GetAttribute("installorder")),
                            xElem.GetAttribute("showInAddRemoveList") == "Yes",
                            xElem.GetAttribute("version"),
                            xElem.GetAttribute("description"),
                            xElem.GetAttribute("commandLineArgs")
                            );
                        setInstallVariableForKey(msiVar.Name, msiVar);
                    }
                }

                // A license agreement path always needs to be defined, so a default value is set here
                InstallVariable licenseAgreementFile = new InstallVariable("LicenseAgreementFile", ApplicationUtils.getExecutableParentDirectory() + @"\Runtime\license.rtf");
                setInstallVariableForKey(licenseAgreementFile.Name, licenseAgreementFile);

                XmlNodeList msiPropertyNodes = xDoc.SelectNodes(@"ProductConfiguration/MSIProperties/MSIProperty");
                foreach (XmlNode node in msiPropertyNodes)
                {
                    XmlElement xElem = node as XmlElement;
                    if (xElem != null)
                    {
                        MsiInstallVariable msiInstallVar = new MsiInstallVariable(xElem.GetAttribute("name"), xElem.GetAttribute("value"));
                        setInstallVariableForKey(msiInstallVar.Name, msiInstallVar);

                    }
                }

                XmlNodeList runtimeVarNodes = xDoc.SelectNodes(@"ProductConfiguration/RuntimeVariables/RuntimeVariable");
                foreach (XmlNode node in runtimeVarNodes)
                {
                    XmlElement xElem = node as XmlElement;
                    if (xElem != null)
                    {
                        RuntimeVariable runtimeVariable = new RuntimeVariable(xElem.GetAttribute("name"), xElem.GetAttribute("value"));
                        setInstallVariableForKey(runtimeVariable.Name, runtimeVariable);
                    }
                }

                // Read straight from the document element, and empty when the attribute is absent.
                RuntimeVariable productClassRuntimeVariable = new RuntimeVariable("PRODUCTCLASS", xDoc.DocumentElement.GetAttribute("ProductClass"));
                setInstallVariableForKey(productClassRuntimeVariable.Name, productClassRuntimeVariable);

                XmlNodeList iniFileNodes = xDoc.SelectNodes("ProductConfiguration/INIFiles/INIFile");
                foreach (XmlNode node in iniFileNodes)
                {
                    XmlElement rootElement = node as XmlElement;

                    string iniFileName = string.Format("{0}", rootElement.GetAttribute("name"));
                    if (rootElement != null)
                    {
                        XmlNodeList fileEntriesNodes = node.SelectNodes("FileEntry");
                        foreach (XmlNode fileEntriesNode in fileEntriesNodes)
                        {
                            XmlElement fileEntryElem = fileEntriesNode as XmlElement;
                            if (fileEntryElem != null)
                            {
                                // Each FileEntry needs Key, Value and Section child elements. A
                                // missing one makes the indexer return null, InnerText throw, and
                                // the constructor fail.
                                string iniKey = fileEntryElem["Key"].InnerText;
                                string iniValue = fileEntryElem["Value"].InnerText;
                                string section = fileEntryElem["Section"].InnerText;
                                Trace.WriteLine(string.Format("INI Entry Key: {0} Value: {1} Section: {2}", iniKey, iniValue, section));
                                // Stored under the INI key alone, not under its file or section.
                                // When the same key appears again, the new IniVariable replaces
                                // the earlier one if that is the first entry stored under the
                                // name.
                                IniVariable iniEntry = new IniVariable(iniKey, iniValue, iniFileName, section);
                                setInstallVariableForKey(iniEntry.Name, iniEntry);
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Substitutes resolvable install variables into declared variables
        /// For example, INSTALLDIR=[#ROOTDRIVE]Files\\Intuit\\TurboTax\\SBTM means INSTALLDIR containd install variable ROOTDRIVE.
        /// If ROOTDRIVE == C:\\ then this method will convert INSTALLDIR variable to C:\\Files\\Intuit\\TurboTax\\SBTM where
        /// ROOTDRIVE has been resolved into the actual value
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public void normalizeVariableValuesOfType<T>() where T : InstallVariable
        {
            // Taken before the lock, since getVariablesOfType locks on its own. The entries are
            // the stored objects, so the assignments below update the dictionary.
            List<T> variables = getVariablesOfType<T>();
            // Matches only uppercase letters inside brackets, for example [ROOTDRIVE]. Names with
            // digits, underscores or lowercase letters are left untouched.
            Regex rg = new Regex(@"\[[A-Z]+\]");

            lock (m_lock)
            {
                foreach (T varToSub in variables)
                {
                    string varValue = varToSub.Value.ToString();
                    MatchCollection collection = rg.Matches(varValue);
                    foreach (Match match in collection)
                    {
                        string enclosedVarName = match.ToString();
                        // strip of the [] characters to get the actual variable name
                        string varName = enclosedVarName.Substring(1, enclosedVarName.Length - 2);
                        // A reference to an unknown name stays in the text as written.
                        if (m_installRuntimeData.ContainsKey(varName))
                        {
                            // Uses the first variable under that name whatever its type. If its
                            // Value is not a string, 'as string' gives null, and Replace then
                            // removes the reference entirely.
                            InstallVariable subVar = getFirstInstallVariableForKey(varName);
                            varValue = varValue.Replace(match.ToString(), subVar.Value as string);
                            //substituted paths may end up containing \\, so replace with single \
                            varValue = varValue.Replace(@"\\", @"\");
                            // Matches are collected once per value, so a reference that arrives
                            // inside substituted text stays unresolved in this pass.
                            varToSub.Value = varValue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes all registry entries into the registry
        /// </summary>
        public void writeRegistryEntries()
        {
            // Normalize variable values before writing to registry
            normalizeVariableValuesOfType<RegistryVariable>();

            // Fetched after normalization. These are the stored objects, so their values already
            // hold the resolved text.
            List<RegistryVariable> regVariables = getVariablesOfType<RegistryVariable>();
            lock (m_lock)
            {
                foreach (RegistryVariable registryVariable in regVariables)
                {
                    Trace.WriteLine(string.Format("Writing RegistryVariable = {0}", registryVariable.Name));
                    registryVariable.SaveToRegistry();
                }
            }
        }
        /// <summary>
        /// Removes all registry entries
        /// </summary>
        public void deleteRegistryEntries()
        {
            // Unlike writeRegistryEntries, this does not normalize values before
            // RemoveFromRegistry.
            List<RegistryVariable> regVariables = getVariablesOfType<RegistryVariable>();
            lock (m_lock)
            {
                foreach (RegistryVariable registryVariable in regVariables)
                {
                    Trace.WriteLine(string.Format("Removing RegistryVariable = {0}", registryVariable.Name));
                    registryVariable.RemoveFromRegistry();
                }
            }
        }
        /// <summary>
        /// Initialize frequently used install variables
        /// </summary>
        private void initializeInstallVariables()
        {
            // Stored as MsiInstallVariable, so each replaces a same-named MSI property from the
            // file when that property is first in its list. They are also written out when
            // saveConfigurationXmlFile rebuilds MSIProperties.
            setInstallVariableForKey("ROOTDRIVE", new MsiInstallVariable("ROOTDRIVE", ApplicationUtils.getBootVolume()));
            setInstallVariableForKey("WINDIR", new MsiInstallVariable("WINDIR", ApplicationUtils.getSystemFolderPath()));
            setInstallVariableForKey("WINDOWS", new MsiInstallVariable("WINDOWS", ApplicationUtils.GetWindowsDirectory()));
            setInstallVariableForKey("PROGRAMSDIR", new MsiInstallVariable("PROGRAMSDIR", ApplicationUtils.getProgramFilesPath()));
            setInstallVariableForKey("PROGRAMCOMMONFILES", new MsiInstallVariable("PROGRAMCOMMONFILES", ApplicationUtils.getCommonProgramFilesPath()));
            setInstallVariableForKey("ALLUSERSAPPDATA", new MsiInstallVariable("ALLUSERSAPPDATA", ApplicationUtils.getCommonApplicationDataPath()));

            // Resolves references such as [ROOTDRIVE] in the MSI properties from the file against
            // the machine paths just stored.
            normalizeVariableValuesOfType<MsiInstallVariable>();
        }

        /// <summary>
        /// Prints all key value pairs in the data source
        /// </summary>
        public void printAllVariablesToConsole()
        {
            Dictionary<string, List<InstallVariable>>.ValueCollection varCollection = m_installRuntimeData.Values;
            foreach (List<InstallVariable> varList in varCollection)
            {
                foreach (InstallVariable var in varList)
                {
                    // Variables with a null Value print as NOT SET.
                    Trace.WriteLine(string.Format("{0} : {1} = {2}", var.GetType().FullName, var.Name, var.Value == null ? "NOT SET" : var.Value.ToString()));
                }
            }
        }

        /// <summary>
        /// Copies the current config.xml file to a passed in location
        /// </summary>
        /// <param name="file">The target location of the copy</param>
        public void saveConfigurationXmlFile(string file)
        {
            try
            {
                // Copies the file whose path was given to the constructor and overwrites any
                // existing target. Every later change is made to the copy.
                File.Copy(m_origConfigFile, file, true);
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(file);
                XmlElement xRoot = xDoc.DocumentElement as XmlElement;

                List<IniVariable> iniVars = getVariablesOfType<IniVariable>();
                XmlNodeList iniFileNodes = xDoc.SelectNodes("ProductConfiguration/INIFiles/INIFile");
                // INI values are written back by matching the INIFile name attribute against the
                // file name part of each variable's IniFile, and the entry's Key text against the
                // variable name, both ignoring case. Only existing entries are updated; none are
                // added.
                foreach (XmlNode node in iniFileNodes)
                {
                    XmlNodeList fileEntriesNodes = node.ChildNodes;
                    XmlElement iniFile = node as XmlElement;
                    foreach (IniVariable iniVar in iniVars)
                    {

                        string iniFileName = iniFile.GetAttribute("name");
                        if (String.Compare(iniFileName, Path.GetFileName(iniVar.IniFile), StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            foreach (XmlNode fileEntriesNode in iniFile.ChildNodes)
                            {
                                if (String.Compare(fileEntriesNode["Key"].InnerText, iniVar.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                                {
                                    fileEntriesNode["Value"].InnerText = iniVar.Value as string;
                                }
                            }
                        }
                    }
                }

                // MSIProperties is emptied, attributes included, and rebuilt from every
                // MsiInstallVariable, the machine paths added at construction among them. The node
                // must exist, or Item(0) is null and the call throws.
                XmlNode msiPropertiesNode = xDoc.SelectNodes("ProductConfiguration/MSIProperties").Item(0);
                msiPropertiesNode.RemoveAll();
                List<MsiInstallVariable> msiVars = getVariablesOfType<MsiInstallVariable>();
                foreach (MsiInstallVariable msiVar in msiVars)
                {
                    XmlElement element = xRoot.OwnerDocument.CreateElement(null, "MSIProperty", xRoot.NamespaceURI);
                    element.SetAttribute("name", msiVar.Name);
                    element.SetAttribute("value", msiVar.Value as string);
                    msiPropertiesNode.AppendChild(element);
                }

                // Every RuntimeVariables node is cleared, but new entries go only into the first
                // one. If there is none, runtime variables are not written at all.
                XmlNodeList runtimeVariables = xDoc.SelectNodes("ProductConfiguration/RuntimeVariables");
                foreach (XmlNode runtimeVarsNode in runtimeVariables)
                {
                    runtimeVarsNode.RemoveAll();
                }
                // The list includes INSTALLCONFIGFILE and PRODUCTCLASS, created during parsing, so
                // they are written as RuntimeVariable elements too.
                List<RuntimeVariable> runtimeVars = getVariablesOfType<RuntimeVariable>();
                foreach (RuntimeVariable runtimeVar in runtimeVars)
                {
                    XmlElement element = xRoot.OwnerDocument.CreateElement(null, "RuntimeVariable", xRoot.NamespaceURI);
                    element.SetAttribute("name", runtimeVar.Name);
                    element.SetAttribute("value", runtimeVar.Value as string);
                    if (runtimeVariables != null && runtimeVariables.Count > 0)
                    {
                        runtimeVariables[0].AppendChild(element);
                    }
                }

                // Registry entries follow the same pattern: every RegistryEntries node is cleared,
                // and the rebuilt Registry elements go only into the first.
                XmlNodeList registryNodes = xDoc.SelectNodes("ProductConfiguration/RegistryEntries");
                foreach (XmlNode registryNode in registryNodes)
                {
                    registryNode.RemoveAll();
                }
                List<RegistryVariable> regVars = getVariablesOfType<RegistryVariable>();
                foreach (RegistryVariable regVar in regVars)
                {
                    XmlElement element = xRoot.OwnerDocument.CreateElement(null, "Registry", xRoot.NamespaceURI);
                    element.SetAttribute("Name", regVar.Name);
                    element.SetAttribute("Root", regVar.Root);
                    element.SetAttribute("Key", regVar.SubKey);
                    // Written from RegistryKind, so parseConfigFile can read the type back on the
                    // next load.
                    element.SetAttribute("Type", regVar.RegistryKind);
                    element.SetAttribute("Value", regVar.Value as string);
                    if (registryNodes != null && registryNodes.Count > 0)
                    {
                        registryNodes[0].AppendChild(element);
                    }
                }

                // File.Copy keeps the source's attributes, so a read-only original would make Save
                // fail. The flag is cleared first.
                FileAttributes fileAttribs = File.GetAttributes(file);
                fileAttribs &= ~FileAttributes.ReadOnly;
                File.SetAttributes(file, fileAttribs);
                // After saving, the result is copied to the cache path that parseConfigFile falls
                // back to when the given file cannot be loaded.
                xDoc.Save(file);

                // Copy this file to local cache
                cacheConfigFile(file, "config.xml");
            }
            catch (Exception e)
            {
                ApplicationUtils.WriteLiteLog(e.ToString());
                // Any failure, including one from a missing MSIProperties node, is logged and
                // wrapped with the target path.
                throw new InstallerException(string.Format("Could not generate config xml file {0}", file), e);
            }
        }
        /// <summary>
        /// Creates a cached version of the config.xml file
        /// </summary>
        private void cacheConfigFile(string sourceFile, string destinationFileName)
        {
            // Set before the try so the catch message can show the path whenever it was resolved.
            string cachedFilePath = "";
            try
            {
                // determine the complete target path
                cachedFilePath = ApplicationUtils.getCachedConfigFilePath();

                // When no cache path is defined, the copy is skipped and only a log line is
                // written.
                if (string.IsNullOrEmpty(cachedFilePath))
                {
                    ApplicationUtils.WriteLiteLog("cacheConfigFile error: Cached config file path not defined.");
                    return;
                }

                Trace.WriteLine(string.Format("Caching file {0} to {1}", sourceFile, cachedFilePath));
                // cope content
                File.Copy(sourceFile, cachedFilePath, true /* overwrite */);

            }

            catch (Exception e)
            {
                // Failures are only logged and not rethrown, so saveConfigurationXmlFile still
                // completes.
                ApplicationUtils.WriteLiteLog(string.Format("Failed to cache config file in {0}, Exception: {1}", cachedFilePath, e));
            }
        }
        /// <summary>
        /// Saves ini entries collected
        /// </summary>
        public void saveIniEntries()
        {
            try
            {
                // Resolves [NAME] references in INI values before they are written.
                normalizeVariableValuesOfType<IniVariable>();
                List<IniVariable> iniVars = getVariablesOfType<IniVariable>();
                // Groups the variables by their IniFile value so each file is opened once. Within
                // a group the variables keep the order getVariablesOfType returned.
                Dictionary<string, List<IniVariable>> iniFileSectionVariables = new Dictionary<string, List<IniVariable>>();

                foreach (IniVariable iniVar in iniVars)
                {
                    if (iniFileSectionVariables.ContainsKey(iniVar.IniFile))
                    {
                        iniFileSectionVariables[iniVar.IniFile].Add(iniVar);
                    }
                    else
                    {
                        List<IniVariable> vars = new List<IniVariable>();
                        vars.Add(iniVar);
                        iniFileSectionVariables.Add(iniVar.IniFile, vars);
                    }
                }
                // The folder is INSTALLDIR\TTEXEPARDIR, taken from MSI properties. For example,
                // C:\App and bin give C:\App\bin. If either is missing, .Value is called on null
                // and the exception is wrapped below.
                string iniFolderLoc = string.Format(@"{0}\{1}",
                    (getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value) as string,
                     (getInstallVariableForKey<MsiInstallVariable>("TTEXEPARDIR").Value as string));
                foreach (List<IniVariable> iniVariableGroup in iniFileSectionVariables.Values)
                {
                    // Every variable in the group shares this IniFile value, so the first one
                    // names the file for the whole group.
                    string iniFile = string.Format(@"{0}\{1}", iniFolderLoc, iniVariableGroup[0].IniFile);

                    Trace.WriteLine("Creating an Ini file in " + iniFile);//for debug purpose
                    IniFile myIni = new IniFile(iniFile);
                    foreach (IniVariable iniVar in iniVariableGroup)
                    {
                        myIni.WriteValue(iniVar.Section, iniVar.Name, iniVar.Value as string);
                    }
                    // Flushed once per file, after all its values are written.
                    myIni.Flush();


                }
            }
            catch (Exception e)
            {
                ApplicationUtils.WriteLiteLog("Could not save ini entries" + e);
                throw new InstallerException("Could not save ini entries", e);
            }
        }
        /// <summary>
        /// This method modifies the config file to add the MSI package passed in
        /// </summary>
        /// <param name="file">The configuration xml file to be modified</param>
        /// <param name="var">Package to be added</param>
        public void addMsiPackageInfoToConfigurationXmlFile(string file, MsiPackageVariable var)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(file);
                XmlNode msiSequenceNode = xDoc.SelectSingleNode("ProductConfiguration/MSISequence");
                XmlNodeList msiPackages = xDoc.SelectNodes("ProductConfiguration/MSISequence/MSIPackage");
                // Without an MSISequence node the file is left unchanged and no error is raised.
                if (msiSequenceNode != null && msiPackages != null)
                {
                    int nextOrder = msiPackages.Count + 1;

                    XmlElement msiPackageElem = xDoc.CreateElement("MSIPackage");
                    XmlAttribute attribute = xDoc.CreateAttribute("name");
                    attribute.Value = var.Name;
                    msiPackageElem.Attributes.Append(attribute);

                    attribute = xDoc.CreateAttribute("installorder");
                    // The install order is one more than the number of existing packages, so three
                    // packages give 4. The existing installorder values are not consulted.
                    attribute.Value = (msiPackages.Count + 1).ToString();
                    msiPackageElem.Attributes.Append(attribute);

                    attribute = xDoc.CreateAttribute("showInAddRemoveList");
                    // This writes "Yes" or "No", matching the value the parser reads as shown.
                    attribute.Value = var.ShowInAddRemove ? "Yes" : "No";
                    msiPackageElem.Attributes.Append(attribute);

                    attribute = xDoc.CreateAttribute("layoutLocation");
                    FileInfo fileInfo = new FileInfo(var.MsiPackagePath);
                    // Only the name of the parent folder is stored. For example,
                    // X:\Layout\Pkg\a.msi gives Pkg, which parseConfigFile later joins to the
                    // assets directory and the name.
                    attribute.Value = fileInfo.Directory.Name;
                    msiPackageElem.Attributes.Append(attribute);

                    attribute = xDoc.CreateAttribute("PRDGUID");
                    attribute.Value = var.MsiProductCode;
                    msiPackageElem.Attributes.Append(attribute);

                    attribute = xDoc.CreateAttribute("version");
                    attribute.Value = var.MsiVersion;
                    msiPackageElem.Attributes.Append(attribute);

                    msiSequenceNode.AppendChild(msiPackageElem);
                    xDoc.PreserveWhitespace = true;
                    // xDoc.Save writes out the xml declaration, so the document is written out through a separate writer
                    XmlTextWriter writer = new XmlTextWriter(file, System.Text.Encoding.UTF8);
                    // The file is rewritten in place with single-quoted attributes and
                    // indentation.
                    writer.QuoteChar = '\'';
                    writer.Formatting = Formatting.Indented;
                    xDoc.WriteTo(writer);
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                ApplicationUtils.WriteLiteLog(string.Format("Failed to modify Configuration XML file {0}", file));
                throw new InstallerException(string.Format("Failed to modify Configuration XML file {0}", file), e);
            }
        }

        private bool DownloadCorruptMSI(string fullPath, out string redownloadedMsiPath)
        {
            redownloadedMsiPath = null;
            return false;
        }

        //This method calculates the file checksum
        //param msiName(string):takes full path of the msi file/ Checksum needs to calculated
        // returns msichecksum (string): Returns the calculated checksum
        //return string.Empty, if msi file does not exists - checksum calculation not possible
        //return null, if exception occurs while computing the checksum
        private string CalculateChecksumForMSI(string msiName)
        {
            // A missing file gives an empty string instead of a digest, and that empty string
            // differs from any nonempty Checksum attribute.
            if (!File.Exists(msiName))
            {
                ApplicationUtils.WriteLiteLog("File, for which checksum needs to be calculated, does not exists: " + msiName);
                return string.Empty;
            }

            try
            {
                using (var md5 = MD5.Create())
                {
                    using (var stream = File.OpenRead(msiName))
                    {
                        // MD5 over the whole file. BitConverter's dashed hex is stripped of dashes
                        // and lowercased, which gives 32 lowercase hex characters, for example
                        // 9E-10-… becoming 9e10….
                        return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
                    }
                }
            }
            catch (Exception e)
            {
                string exceptionMessage = DateTime.Now + "\nException occurred while computing the checksum for the MSI " + msiName;
                exceptionMessage += "\nException Details: " + e.Message + "\nStack Trace:" + e.StackTrace;

                if (e.InnerException != null)
                {
                    exceptionMessage += "\n\nInner Exception: " + e.InnerException.Message + "\n\nInner Exception Stack Trace:" + e.InnerException.StackTrace + "\n\n";
                }
                ApplicationUtils.WriteLiteLog(exceptionMessage);
            }
            // Null is returned only after an exception. parseConfigFile then skips the checksum
            // comparison for that package.
            return null;
        }
    }
}

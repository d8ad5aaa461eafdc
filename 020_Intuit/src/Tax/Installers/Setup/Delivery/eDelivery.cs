using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.Jalrato.Esd.WinClient.Api;
using System.Xml;
using System.IO;
using System.Xml.XPath;
using Microsoft.Win32;
using Intuit.Jalrato.Esd.WinClient.Api.Updates;
using Intuit.Jalrato.Esd.WinClient.Api.Configuration;

namespace Intuit.Tax.Installers.Setup.Delivery
{
    /// <summary>
    /// Registers the product and its state components with the update service and sets its update
    /// mode. The descriptor is built lazily, on the first AddComponent or
    /// RegisterTurboTaxComponents call.
    /// </summary>
    class eDelivery
    {
        /// <summary>
        /// Static, so the id read from SkinnableUX.xml by the first Initialize is kept for every
        /// later instance and never reread.
        /// </summary>
        internal static string mApplicationId = null;
        internal ApplicationDescriptor mAppDescriptor;
        internal UpdateManagerUX mManager = null;
        internal string mSkinnableUXFileName;
        internal string mInstallerConfigXmlFileName;
        internal string mIconPath;
        internal string mBannerPath;
        /// <summary>
        /// Names passed to AddComponent, including ones the descriptor already had. It is recreated
        /// empty whenever the descriptor is reloaded.
        /// </summary>
        internal List<string> mComponentCache;
        internal ApplicationController mAppController;
        internal List<string> mGuessedCache;

        /* UI controls are initialised before applicationDescriptor.
         * Application controller is needed to pick Setup variables*/
        public eDelivery(ApplicationController appController)
        {
            this.mAppController = appController;
        }

        #region Methods

        internal bool AddComponent(string name, string displayName)
        {
            /// <summary>
            /// Adds a Component into eSystem's ApplicationDescriptor
            /// </summary>            

            bool isComponentAdded = false;

            /// either resets if descriptor is erased or reads descriptor from skinnableUX
            if (this.mAppDescriptor == null)
                this.ResetApplicationDescriptor();

            // The component version is the application version, as required by the version rule in
            // ResetApplicationDescriptor's summary.
            ComponentDescriptor comp = new ComponentDescriptor(name, mAppDescriptor.Domain,
                name, displayName, mAppDescriptor.Version);

            /// addcomp only if not already added
            bool compExists = false;
            foreach (ComponentDescriptor comp2 in this.mAppDescriptor.Components)
            {
                // The duplicate check ignores case, so "ca" and "CA" count as one component.
                if (string.Compare(comp2.Name, name, true) == 0)
                {
                    compExists = true;
                    break;
                }
            }
            // Returns true only when the component is new. The cache is updated even for
            // duplicates, and its Contains check is case-sensitive.
            if (compExists == false)
            {
                this.mAppDescriptor.Components.Add(comp);
                isComponentAdded = true;
            }

            /// component Registration would add in cache too.
            if (mComponentCache.Contains(name) == false)
                mComponentCache.Add(name);

            return isComponentAdded;
        }

        internal void Initialize()
        {
            if (mApplicationId == null)
            {
                string INSTALLDIR = mAppController.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value as string;
                string TT_EXE_PAR_DIR = mAppController.getInstallVariableForKey<MsiInstallVariable>("TTEXEPARDIR").Value as string;
                // For example, INSTALLDIR "C:\App" and TTEXEPARDIR "bin" give
                // C:\App\bin\SkinnableUX.xml. The icon and banner are looked up in the same
                // folder.
                string dataFolder = String.Format("{0}\\{1}", INSTALLDIR, TT_EXE_PAR_DIR);
                mSkinnableUXFileName = Path.Combine(dataFolder, "SkinnableUX.xml");
                mApplicationId = ApplicationDescriptor.GetApplicationIdFromXmlFile(mSkinnableUXFileName);
            }
            // Created once per instance, with the id fixed by the first Initialize.
            if (this.mManager == null)
                this.mManager = new UpdateManagerUX(mApplicationId);
            
            // The config.xml path is recomputed on every call, unlike the application id.
            string installerConfigDirectory = String.Format("{0}\\{1}", mAppController.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value as string, mAppController.getInstallVariableForKey<MsiInstallVariable>("TTWRAPPER").Value as string);
            mInstallerConfigXmlFileName = Path.Combine(installerConfigDirectory, "config.xml");
        }

        internal bool addStatesInstalledToComponentList()
        {
            bool isComponentAdded = false;
            // The guessed list starts empty on each call, so it only reflects the current prefill
            // key.
            this.mGuessedCache = new List<string>();

            //Add state MSIs to target descriptor
            //PER - Federal, BIZ - Federal
            RuntimeVariable prodClass = mAppController.getInstallVariableForKey<RuntimeVariable>("PRODUCTCLASS") as RuntimeVariable;

            //States locally cached
            // HKLM\SOFTWARE\Intuit\TY18\PERSTATES - contains state names 
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(string.Format(@"SOFTWARE\Intuit\{0}\PERSTATES", "TY18"));
            //PER prefills
            RegistryKey rk2 = Registry.CurrentUser.OpenSubKey(string.Format(@"SOFTWARE\Intuit\{0}\PREFILLPERSTATES", "TY18"));
            // Any product class other than "PER" reads the BIZ keys instead.
            if (prodClass.Value.ToString() != "PER")
            {
                rk = Registry.LocalMachine.OpenSubKey(string.Format(@"SOFTWARE\Intuit\{0}\BIZSTATES", "TY18"));
                //BIZ Prefills
                rk2 = Registry.CurrentUser.OpenSubKey(string.Format(@"SOFTWARE\Intuit\{0}\PREFILLBIZSTATES", "TY18"));
            }

            // states installed locally are listed under HKLM\SOFTWARE\Intuit\TY18\PERSTATES
            if (rk != null)
            {
                //if any states are there, iterate them
                foreach (string stateName in rk.GetValueNames())
                {
                    /// Resets for each state here
                    string displayName;
                    // State names are the value names of the key, not subkeys. A name without a
                    // mapping gets "Engine Features".
                    if(eStoreMapping.TryGetDisplayNameFromComponent(stateName, out displayName))
                        isComponentAdded = this.AddComponent(stateName, displayName);
                    else
                        isComponentAdded = this.AddComponent(stateName, "Engine Features");
                }
            }

            /// check for prefills and add those guys too. Maintain a list of guesses. This will be used
            /// later to flag these states as guessed states.
            if (rk2 != null)
            {
                //if any states are there, iterate them
                foreach (string stateName in rk2.GetValueNames())
                {
                    /// Resets for each state here
                    string displayName;
                    if (eStoreMapping.TryGetDisplayNameFromComponent(stateName, out displayName))
                        isComponentAdded = this.AddComponent(stateName, displayName);
                    else
                        isComponentAdded = this.AddComponent(stateName, "Engine Features");

                    // A state that is both installed and prefilled is added once but is still
                    // listed as guessed.
                    this.mGuessedCache.Add(stateName);

                }
            }

            // Holds only the outcome of the last AddComponent call. It is false when neither key
            // exists or both are empty.
            return isComponentAdded;
        }
        /// <summary>
        /// Get appdescriptor file from eStore, this is needed to get the components
        /// Parses SkinnableUX to get version, name, domain and initializes the appDescriptor
        /// Parses config.xml (installer config file) to populate components in ApplicationDescriptor/>
        /// eSystems API expects applicationDescriptor's version and component's version to be same, strange but  
        /// values in skinnableUX works for PER and config.xml value v=18.R7 works for BIZ.

        /// Component Version can be read from config.xml. SCB takes care of retriving
        /// new config.xml everytime.
        /// </summary>
        public void ResetApplicationDescriptor()
        {
            // Runs first so the application id and update manager exist even when the descriptor
            // is already loaded.
            this.Initialize();
            /// Setup bin is referred to get ApplicationDescriptor(config.xml) as TTDesktop folder
            /// may be overwritten with updated bits to get appdescriptor and perform uxdelivery API
            if (mAppDescriptor == null || mAppDescriptor.Components.Count == 0)
            {
                // Reached only when the descriptor is missing or has no components. A reload
                // replaces the component cache, so names added earlier are dropped.
                try
                {
                    string INSTALLDIR = mAppController.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value as string;
                    string TT_EXE_PAR_DIR = mAppController.getInstallVariableForKey<MsiInstallVariable>("TTEXEPARDIR").Value as string;
                    string dataFolder = String.Format("{0}\\{1}", INSTALLDIR, TT_EXE_PAR_DIR);
                    mSkinnableUXFileName = Path.Combine(dataFolder, "SkinnableUX.xml");
                    this.mAppDescriptor = ApplicationDescriptor.FromXmlFile(mSkinnableUXFileName);
                    mComponentCache = new List<string>();

                    string installerConfigDirectory = String.Format("{0}\\{1}", mAppController.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value as string, mAppController.getInstallVariableForKey<MsiInstallVariable>("TTWRAPPER").Value as string);
                    mInstallerConfigXmlFileName = Path.Combine(installerConfigDirectory, "config.xml");
                }
                catch (BaseException exc)
                {
                    // Only BaseException is caught here. The states and packages are then not
                    // added, and the descriptor stays as it was, possibly null.
                    ApplicationUtils.WriteLiteLog("ResetApplicationDescriptor() : " + exc);
                    return;
                }
            }

            //Add state MSIs to target descriptor
            //PER - Federal, BIZ - Federal
            this.addStatesInstalledToComponentList();
            // States are added before the config.xml packages. Without config.xml, only the states
            // are added.
            XmlDocument ConfigXmlDocument = new XmlDocument();

            if (File.Exists(mInstallerConfigXmlFileName))
                ConfigXmlDocument.Load(mInstallerConfigXmlFileName);
            else
                return;

            XmlNodeList compList = ConfigXmlDocument.GetElementsByTagName("MSIPackage");

            foreach (XmlNode component in compList)
            {
                string licenseName = component.Attributes.GetNamedItem("name").Value;
                // Removes every ".msi" in the name, e.g. "CA.msi" becomes "CA".
                licenseName = licenseName.Replace(".msi", "");
                string version = mAppDescriptor.Version;
                try
                {
                    string displayName = "Engine Features";
                    eStoreMapping.TryGetDisplayNameFromComponent(licenseName, out displayName);
                    this.AddComponent(licenseName, displayName);
                }
                catch (GeneralException exc)
                {
                    ApplicationUtils.WriteLiteLog("ResetApplicationDescriptor():" + exc);
                }
            }
        }

        /// <summary>
        /// Method to register ProductName with eSystems client.
        /// Exception handling is done by dotnet framework, if any..api does not throw exceptions
        /// Reference to ApplicationDescriptor is that of SetupBin directory. Caller is expected to set install
        /// variables(TT_EXE_PAR_DIR, TT_WRAPPER, SCB_PATH) from setup bin. That is direct reading of install variables.
        /// Productname is not enough, as registering productname with regular one(deluxe) and eSystems registration(de) would
        /// not work as one copy has .regular and other has .de. Registration works with .de also as eSystems recognizes that.
        /// This applies toicon and banner too(appicon.de.ico and banner.de.png), if they are not found, will fallback to regular icons.
        /// </summary>
        public void RegisterTurboTaxComponents()
        {
            if (mAppDescriptor == null || mAppDescriptor.Components.Count == 0)
            {
                ResetApplicationDescriptor();
                /* Admin installs may not have app descriptor until the first run happens. This call is to check that*/
                if (mAppDescriptor == null)
                {
                    // When no descriptor could be loaded, nothing is registered and the update
                    // mode is not set.
                    return;
                }
            }

            try
            {
                string INSTALLDIR = mAppController.getInstallVariableForKey<MsiInstallVariable>("INSTALLDIR").Value as string;
                string TT_EXE_PAR_DIR = mAppController.getInstallVariableForKey<MsiInstallVariable>("TTEXEPARDIR").Value as string;
                string exeDir = String.Format("{0}\\{1}", INSTALLDIR, TT_EXE_PAR_DIR);
                mIconPath = Path.Combine(exeDir, "TurboTax.ico");

                mBannerPath = Path.Combine(exeDir, GetBannerImageName());
                if (File.Exists(mIconPath))
                {
                    mAppDescriptor.UXSettings.AppIconLocation = mIconPath;
                }
                if (File.Exists(mBannerPath))
                {
                    mAppDescriptor.UXSettings.BannerImageLocation = mBannerPath;
                }
                // Registration needs both files. If the local icon or banner is missing, the
                // location already in the descriptor is kept, and registration is skipped unless
                // that file exists.
                if (File.Exists(mAppDescriptor.UXSettings.AppIconLocation) && File.Exists(mAppDescriptor.UXSettings.BannerImageLocation))
                {
                    RegistrationManager.Register(mAppDescriptor);
                }
            }
            catch (BaseException exc)
            {
                ApplicationUtils.WriteLiteLog("RegisterTurboTaxComponents() : " + exc);
            }

            ///<summary>Dont want setup to fail..so not throwing this to caller</summary>
            try
            {
                // This is a separate try, so a failed registration still lets the update mode be
                // set.
                ApplicationSettings appSettings = ConfigurationManager.GetSettings(mApplicationId);
                // An UpdateType outside these three cases leaves the stored setting unchanged.
                switch (ApplicationUtils.UpdateType)
                {
                    // Automatic- updates are applied automatically without notification. There is no prompt or notification, and the user is not involved or aware of the process
                    // AskFirst- every time the updater finds an update, it will display a prompt thus giving the user the opportunity to update or cancel the update process.
                    // Manual- the update process is NOT automatic and has to be initiated by the user after selecting [Other Actions] –> [Check for Updates]
                    case ApplicationUtils.UPDATE_TYPE.Automatic :
                        appSettings.AutoUpdateSetting = AutomaticUpdateSetting.AutoInstall;
                        break;
                    case ApplicationUtils.UPDATE_TYPE.AskFirst:
                        appSettings.AutoUpdateSetting = AutomaticUpdateSetting.AutoCheck;
                        break;
                    case ApplicationUtils.UPDATE_TYPE.Manual:
                        appSettings.AutoUpdateSetting = AutomaticUpdateSetting.Disabled;
                        break;
                }
            }
            catch (BaseException exc)
            {
                ApplicationUtils.WriteLiteLog("RegisterTurboTaxComponents() : " + exc);
            }
        }

        private string GetBannerImageName()
        {
            /// config.xml contains product name. Read it from there
            XmlDocument ConfigXmlDocument = new XmlDocument();
            if (!File.Exists(mInstallerConfigXmlFileName))
                return ("Banner_deluxe.png");
            ConfigXmlDocument.Load(mInstallerConfigXmlFileName);
            // The name is matched in lowercase, in this order, and the first keyword wins: "Home &
            // Business" gives Banner_biz.png. A name with no keyword gives Banner_deluxe.png.
            String flavor = ConfigXmlDocument.DocumentElement.Attributes["name"].Value.ToLower();

            String flavorString = "deluxe";
            if (flavor.Contains("premier"))
                flavorString = "premier";
            else if (flavor.Contains("basic"))
                flavorString = "basic";
            else if (flavor.Contains("business"))
                flavorString = "biz";
            else if (flavor.Contains("home"))
                flavorString = "HB";

            return ("Banner_" + flavorString + ".png");
        }
        

        #endregion
    }
}

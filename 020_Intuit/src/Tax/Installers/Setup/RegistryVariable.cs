using System;
using Microsoft.Win32;
using System.Text;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Installer variable that represents a registry key
    /// </summary>
    public class RegistryVariable : InstallVariable, ICloneable
    {
        /// <summary>
        /// Root registry
        /// </summary>
        private string m_root;

        /// <summary>
        /// Sub key
        /// </summary>
        private string m_subKey;

        /// <summary>
        /// Kind of registry variable - string, int etc
        /// </summary>
        private RegistryValueKind m_kind;

        /// <summary>
        /// Reg Key 
        /// </summary>
        internal RegistryKey m_regKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistryVariable"/> class.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="subkey">The subkey.</param>
        /// <param name="name">The name.</param>
        /// <param name="kind">The kind.</param>
        /// <param name="value">The value.</param>
        public RegistryVariable(string root, string subkey, string name, RegistryValueKind kind, object value)
            : base(name, value)
        {
            // Root is a hive abbreviation that SetRootRegistryKey reads. Kind is passed to
            // SetValue when saving.
            m_root = root;
            m_subKey = subkey;
            m_kind = kind;
        }

        /// <summary>
        /// Gets the root registry.
        /// </summary>
        public string Root
        {
            get { return m_root; }
        }

        /// <summary>
        /// Gets the sub key.
        /// </summary>
        public string SubKey
        {
            get { return m_subKey; }
        }

        /// <summary>
        /// Gets the kind.
        /// </summary>
        public RegistryValueKind Kind
        {
            get { return m_kind; }
        }

        /// <summary>
        /// Gets the registry kind.
        /// </summary>
        public string RegistryKind
        {
            get
            {
                // Only DWord, QWord and String get their own names. Every other kind, such as
                // Binary, MultiString or ExpandString, reads as "Unknown".
                string kind = "Unknown";
                switch (m_kind)
                {
                    case RegistryValueKind.DWord:
                        kind = "DWord";
                        break;

                    case RegistryValueKind.QWord:
                        kind = "QWord";
                        break;

                    case RegistryValueKind.String:
                        kind = "String";
                        break;

                    case RegistryValueKind.Unknown:
                        kind = "Unknown";
                        break;

                    default:
                        kind = "Unknown";
                        break;
                }
                return kind;
            }
        }

        /// <summary>
        /// Retieves the root registry key.
        /// </summary>
        internal void SetRootRegistryKey()
        {
            // An unrecognised root, null included, falls to the default. Both "HKLM" and the
            // default open SOFTWARE under HKLM, so a subkey under that root is relative to
            // SOFTWARE.
            switch (m_root)
            {
                case "HKCR":
                    m_regKey = Registry.ClassesRoot;
                    break;

                case "HKCU":
                    m_regKey = Registry.CurrentUser;
                    break;

                case "HKLM":
                    // CreateSubKey opens with write access and creates the key if it is missing.
                    // Without write rights to HKLM\SOFTWARE it throws UnauthorizedAccessException.
                    m_regKey = Registry.LocalMachine.CreateSubKey("SOFTWARE");
                    break;

                case "HKU":
                    m_regKey = Registry.Users;
                    break;

                case "HKCC":
                    m_regKey = Registry.CurrentConfig;
                    break;

                default:
                    m_regKey = Registry.LocalMachine.CreateSubKey("SOFTWARE");
                    break;
            }
        }

        /// <summary>
        /// Deletes the key.
        /// </summary>
        public void RemoveFromRegistry()
        {
            // A subkey that is already gone raises ArgumentException, which is ignored so removal
            // can be repeated. Other exceptions reach the caller.
            SetRootRegistryKey();
            try
            {
                m_regKey.DeleteSubKeyTree(m_subKey);
            }
            catch (ArgumentException)
            {
                // Do nothing as the registry was already removed by an earlier msi product
            }
        }

        /// <summary>
        /// Builds the registry key.
        /// </summary>
        /// <exception cref="InstallerException">diff reg exceptions</exception>
        public void SaveToRegistry()
        {
            SetRootRegistryKey();
            try
            {
                // m_regKey is replaced by the opened subkey. This is why every method calls
                // SetRootRegistryKey first, to reset it to the hive.
                m_regKey = m_regKey.CreateSubKey(m_subKey);
                m_regKey.SetValue(m_name, m_value, m_kind);
            }
            catch (InvalidOperationException invalidOpEx)
            {
                throw new InstallerException("Registry IO Exception", invalidOpEx);
            }
            catch (ArgumentException invalidArgEx)
            {
                throw new InstallerException("Invalid Registry Argument", invalidArgEx);
            }
            catch (System.Security.SecurityException securityEx)
            {
                throw new InstallerException("Can't access registry due to security", securityEx);
            }
            catch (UnauthorizedAccessException unauthorizedAccessEx)
            {
                // The extra log line is written only for the product's uninstall key. The
                // exception is wrapped and thrown either way.
                if (this.SubKey.Contains("Microsoft\\Windows\\CurrentVersion\\Uninstall\\TurboTax 2018"))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("RegistryError: Exception in saving registry ").Append(this.SubKey);
                    sb.Append("UnauthorizedAccessException details: ").Append(unauthorizedAccessEx);
                    ApplicationUtils.WriteLiteLog(sb.ToString());
                }

                throw new InstallerException("Can't access registry due to permissions", unauthorizedAccessEx);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="right">The right.</param>
        private RegistryVariable(RegistryVariable right)
            : base(right)
        {
            m_root = right.Root;
            m_subKey = right.SubKey;
            m_kind = right.Kind;
        }

        /// <summary>
        /// This method is the implementation of the <see cref="T:System.ICloneable"/> interface.
        /// </summary>
        /// <returns>
        /// A new RegistryVariable that is a clone of the current instance.
        /// </returns>
        public override object Clone()
        {
            RegistryVariable var = new RegistryVariable(this);
            return var;
        }

        /// <summary>
        /// Removes the value under the registry key name.
        /// </summary>
        public void RemoveRegistryValue()
        {
            SetRootRegistryKey();
            // CreateSubKey creates the subkey if it is missing, so the key exists after this call
            // even when no value is removed.
            m_regKey = m_regKey.CreateSubKey(m_subKey);
            String[] valueNames = m_regKey.GetValueNames();

            // Deletes only a name that is present, which avoids the ArgumentException DeleteValue
            // raises for an absent value. Other failures are logged and not thrown.
            foreach (string name in valueNames)
            {
                if (name == m_name)
                {
                    try
                    {
                        m_regKey.DeleteValue(m_name);
                    }
                    catch (Exception ex)
                    {
                        ApplicationUtils.WriteLiteLog("Exception caught in RemoveRegistryValue():" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the value under sub key registry key name.
        /// </summary>
        /// <param name="subKey">The sub key.</param>
        /// <param name="subKeyNamedValue">The sub key named value.</param>
        /// <returns>
        /// value under sub key
        /// </returns>
        public static String GetValue(String subKey, String subKeyNamedValue)
        {
            RegistryKey rootKey = Registry.LocalMachine;

            try
            {
                // Relative to HKLM itself, not SOFTWARE. A missing subkey or value ends in
                // NullReferenceException, which reaches the caller.
                rootKey = rootKey.OpenSubKey(subKey, false);
                return rootKey.GetValue(subKeyNamedValue).ToString();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Check to see if the registry sub key exists.
        /// </summary>
        /// <param name="subKeyName">Name of the sub key.</param>
        /// <returns>
        /// True if key exists, false otherwise.
        /// </returns>
        public static Boolean RegistryExists(String subKeyName)
        {
            // Unlike GetValue and GetSubKeys, the name is relative to HKLM\SOFTWARE. Returns false
            // for a missing key or for a name that OpenSubKey rejects.
            RegistryKey rootKey = Registry.LocalMachine.OpenSubKey("SOFTWARE");
            if (rootKey == null)
                return false;
            try
            {
                RegistryKey subKey = rootKey.OpenSubKey(subKeyName);
                if (subKey != null)
                {
                    return true;
                }
            }
            catch (ArgumentException)
            {
                ApplicationUtils.WriteLiteLog("Exception caught in RegistryExists()");
            }

            return false;
        }

        /// <summary>
        /// Retrieves the names of the sub keys under a key.
        /// </summary>
        /// <param name="parentKey"> parent key of the sub key in the local machine registry.</param>
        /// <returns>names of the sub keys under the parent key</returns>
        public static String[] GetSubKeys(String parentKey)
        {
            RegistryKey rootKey = Registry.LocalMachine;

            try
            {
                // Relative to HKLM itself. A missing parent key ends in NullReferenceException for
                // the caller.
                rootKey = rootKey.OpenSubKey(parentKey, false);
                return rootKey.GetSubKeyNames();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}

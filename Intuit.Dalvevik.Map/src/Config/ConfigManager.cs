namespace Intuit.Dalvevik.Map
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// A configuration's values, read only.
    /// </summary>
    public interface IImmutableConfiguration
    {
        /// <summary>The value under the key, else the default (null unless given).</summary>
        string GetString(string key, string defaultValue = null);
    }

    /// <summary>
    /// A configuration's values, read only, typed.
    /// </summary>
    public interface IBaseImmutableConfiguration : IImmutableConfiguration
    {
        bool GetBoolean(string key, bool defaultValue);
    }

    /// <summary>
    /// A configuration that can be changed and stored back to its XML file.
    /// </summary>
    public interface IBaseConfiguration : IBaseImmutableConfiguration
    {
        string XmlFilePathProperty { get; }

        void SetString(string key, string value);

        void SetBoolean(string key, bool value);
    }

    /// <summary>
    /// The named configurations of the application. Each is an XML file, "name.xml" in
    /// <see cref="ConfigDirectory"/>, that holds one element a key, written
    /// &lt;Item Key="Section.Name"&gt;value&lt;/Item&gt; under its root; a value may itself be XML,
    /// read by <see cref="GetStringUsingXPath"/>. A configuration is read once and kept.
    /// </summary>
    public class ConfigManager
    {
        private static readonly ConfigManager instance = new ConfigManager();
        private static readonly Dictionary<string, XmlConfiguration> configurations = new Dictionary<string, XmlConfiguration>();
        private static string configDirectory = AppDomain.CurrentDomain.BaseDirectory;

        public static ConfigManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Where the configuration files are: the program's folder unless set; setting it forgets
        /// the configurations read so far.
        /// </summary>
        public static string ConfigDirectory
        {
            get
            {
                return configDirectory;
            }

            set
            {
                lock (configurations)
                {
                    configDirectory = value;
                    configurations.Clear();
                }
            }
        }

        public static IBaseConfiguration GetConfiguration(string name)
        {
            lock (configurations)
            {
                XmlConfiguration configuration;
                if (!configurations.TryGetValue(name, out configuration))
                {
                    configuration = new XmlConfiguration(Path.Combine(configDirectory, name + ".xml"));
                    configurations[name] = configuration;
                }

                return configuration;
            }
        }

        public static string GetString(string name, string key, string defaultValue)
        {
            return GetConfiguration(name).GetString(key, defaultValue);
        }

        public static bool GetBoolean(string name, string key, bool defaultValue)
        {
            return GetConfiguration(name).GetBoolean(key, defaultValue);
        }

        /// <summary>
        /// Sets a value and stores the configuration.
        /// </summary>
        public static void SetString(string name, string key, string value)
        {
            IBaseConfiguration configuration = GetConfiguration(name);
            configuration.SetString(key, value);
            instance.StoreConfiguration(name, configuration);
        }

        public static void SetBoolean(string name, string key, bool value)
        {
            SetString(name, key, value.ToString());
        }

        /// <summary>
        /// Reads the value of the key as an XML document and returns the text that the XPath selects
        /// in it, or the default when the key, or the node, is missing.
        /// </summary>
        public static string GetStringUsingXPath(string name, string key, string xpath, string defaultValue)
        {
            XmlElement item = ((XmlConfiguration)GetConfiguration(name)).Find(key);
            XmlNode node = item == null ? null : item.SelectSingleNode(xpath.StartsWith("/") ? "." + xpath : xpath);
            return node == null ? defaultValue : node.InnerText;
        }

        public void StoreConfiguration(string name, IBaseConfiguration configuration)
        {
            ((XmlConfiguration)configuration).Save();
        }

        /// <summary>
        /// One configuration file.
        /// </summary>
        private class XmlConfiguration : IBaseConfiguration
        {
            private readonly XmlDocument document = new XmlDocument();

            public XmlConfiguration(string path)
            {
                this.XmlFilePathProperty = path;
                if (File.Exists(path))
                {
                    this.document.Load(path);
                }
                else
                {
                    this.document.AppendChild(this.document.CreateElement("Configuration"));
                }
            }

            public string XmlFilePathProperty { get; private set; }

            public string GetString(string key, string defaultValue = null)
            {
                lock (this.document)
                {
                    XmlElement item = this.Find(key);
                    return item == null ? defaultValue : item.InnerText;
                }
            }

            public bool GetBoolean(string key, bool defaultValue)
            {
                bool value;
                return bool.TryParse(this.GetString(key, null), out value) ? value : defaultValue;
            }

            public void SetString(string key, string value)
            {
                lock (this.document)
                {
                    XmlElement item = this.Find(key);
                    if (item == null)
                    {
                        item = this.document.CreateElement("Item");
                        item.SetAttribute("Key", key);
                        this.document.DocumentElement.AppendChild(item);
                    }

                    item.InnerText = value;
                }
            }

            public void SetBoolean(string key, bool value)
            {
                this.SetString(key, value.ToString());
            }

            public XmlElement Find(string key)
            {
                foreach (XmlNode node in this.document.DocumentElement.ChildNodes)
                {
                    XmlElement item = node as XmlElement;
                    if (item != null && item.GetAttribute("Key") == key)
                    {
                        return item;
                    }
                }

                return null;
            }

            public void Save()
            {
                lock (this.document)
                {
                    this.document.Save(this.XmlFilePathProperty);
                }
            }
        }
    }
}

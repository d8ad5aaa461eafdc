/*
 * Holds one manifest document entry in memory and converts it to and from the XML-serializable
 * Document. LoadDocument fills it from a parsed Document, and SetDocument builds a new one. The
 * type travels as its StringValue text through StringEnum. CFPEntityKey and CFPEntityVersion live
 * only in this object, because neither conversion carries them.
 */
using System;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public class ManifestDocument
    {

        private EntityType entityType;
        /// <summary>
        /// Read-only from outside: the key is set by the key constructor or LoadDocument, and the
        /// version only by LoadDocument or SetDocument.
        /// </summary>
        private string entityKey;
        private DateTime entityVersion;
        private string cfpEntityKey;
        private DateTime cfpEntityVersion;
        private Dictionary<string, string> attributes;

        public ManifestDocument()
        {
            this.attributes = new Dictionary<string, string>();
        }
        public ManifestDocument(string docKey)
        {
            this.attributes = new Dictionary<string, string>();
            this.entityKey = docKey;
        }
        public EntityType EntityType
        {
            get { return entityType; }
            set { this.entityType = value; }
        }

        public string EntityKey
        {
            get { return entityKey; }
        }

        public DateTime EntityVersion
        {
            get { return entityVersion; }
        }
        public string CFPEntityKey
        {
            get { return cfpEntityKey; }
            set { this.cfpEntityKey = value; }
        }

        public DateTime CFPEntityVersion
        {
            get { return cfpEntityVersion; }
            set { this.cfpEntityVersion = value; }
        }
        /// <summary>
        /// Returns null for an absent key. A null key throws ArgumentNullException from the
        /// dictionary.
        /// </summary>
        public string GetAttribute(string key)
        {
            if (!this.attributes.ContainsKey(key))
                return null;
            return this.attributes[key];
        }

        public void SetAttribute(string key, string value)
        {
            // Adds the key or overwrites its existing value.
            this.attributes[key] = value;
        }

        public void RemoveAttribute(string key)
        {
            if (this.attributes.ContainsKey(key))
                this.attributes.Remove(key);

        }

        /// <summary>
        /// Merges into the existing attributes rather than replacing them, and a later duplicate
        /// key wins. An entityType text with no matching StringValue makes Parse return null, and
        /// the unboxing cast then throws NullReferenceException.
        /// </summary>
        protected internal void LoadDocument(Document doc)
        {
            this.entityType = (EntityType)StringEnum.Parse(typeof(EntityType), doc.entityType);
            this.entityKey = doc.entityKey;
            this.entityVersion = doc.entityVer;
            if (doc.attributes != null)
            {
                foreach (KeyValue item in doc.attributes)
                {
                    this.attributes[item.key] = item.value;
                }
            }
        }

        protected internal Document SetDocument()
        {
            // Each call restamps the version with the local DateTime.Now, so the serialized
            // version is the write time, not the loaded value.
            this.entityVersion = DateTime.Now;
            Document doc = new Document();
            doc.entityKey = this.entityKey;
            doc.entityType = StringEnum.GetStringValue(this.entityType);
            doc.entityVer = this.entityVersion;
            // XmlSerializer writes entityVer only when this Specified flag is true.
            doc.entityVerSpecified = true;

            // Sized to Count so every slot is filled, in dictionary enumeration order. An empty
            // map yields a zero-length array, not null.
            doc.attributes = new KeyValue[this.attributes.Count];
            int kindx = 0;
            foreach (KeyValuePair<string, string> keyValue in this.attributes)
            {
                KeyValue item = new KeyValue();
                item.key = keyValue.Key;
                item.value = keyValue.Value;
                doc.attributes[kindx++] = item;
            }
            return doc;
        }


    }
}

/*
 * Holds one typed link from one entity key to another, with string attributes, and converts it to
 * and from the XML-serializable Relationship. ManifestService builds these from
 * RelationshipContexts or loads them from a parsed manifest, then calls SetRelationship when
 * writing.
 */
using System.Collections.Generic;
using System.Linq;

namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public class ManifestRelationship
    {
        public RelationshipType RelationshipType
        {
            get;
            set;
        }

        public string From
        {
            get;
            set;
        }

        public string To
        {
            get;
            set;
        }

        /// <summary>
        /// This property can be replaced from outside; assigning null makes the attribute methods
        /// and SetRelationship throw NullReferenceException.
        /// </summary>
        public Dictionary<string, string> Attributes
        {
            get;
            set;
        }

        public ManifestRelationship()
        {
            this.Attributes = new Dictionary<string, string>();
        }

        public ManifestRelationship(RelationshipType relationshipType, string sourceEntityId, string targetEntityId)
        {
            this.Attributes = new Dictionary<string, string>();
            this.RelationshipType = relationshipType;
            this.From = sourceEntityId;
            this.To = targetEntityId;
        }

        /// <summary>
        /// Returns null for an absent key; a null key throws ArgumentNullException.
        /// </summary>
        public string GetAttribute(string key)
        {
            if (!this.Attributes.ContainsKey(key))
                return null;
            return this.Attributes[key];
        }

        public void SetAttribute(string key, string value)
        {
            this.Attributes[key] = value;
        }

        public void RemoveAttribute(string key)
        {
            if (this.Attributes.ContainsKey(key))
                this.Attributes.Remove(key);

        }

        protected internal void LoadRelationship(Relationship relationship)
        {
            // An unknown relationshipType string makes Parse return null, and the cast then throws
            // NullReferenceException. Loaded attributes merge over any existing ones.
            this.RelationshipType = (RelationshipType)StringEnum.Parse(typeof(RelationshipType), relationship.relationshipType);
            From = relationship.from;
            To = relationship.to;
            if (relationship.attributes != null)
            {
                foreach (KeyValue item in relationship.attributes)
                {
                    this.Attributes[item.key] = item.value;
                }
            }
        }

        protected internal Relationship SetRelationship()
        {
            // The attribute array is sized to Attributes.Count and filled in enumeration order, so
            // an empty map gives a zero-length array.
            Relationship rel = new Relationship() { from = From, to = To, relationshipType = StringEnum.GetStringValue(RelationshipType), attributes = new KeyValue[Attributes.Count] };
            int indx = 0;
            foreach (var item in this.Attributes)
            {
                KeyValue keyvalue = new KeyValue();
                keyvalue.key = item.Key;
                keyvalue.value = item.Value;
                rel.attributes[indx++] = keyvalue;
            }
            return rel;
        }
    }
}

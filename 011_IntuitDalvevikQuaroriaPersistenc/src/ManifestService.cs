/*
 * Builds and reads the XML manifest of a container: entries keyed by entity key, typed
 * relationships between keys, an optional identity string and an optional security block.
 * PrepareManifest adds caller contexts into the shared document map and relationship list. It then
 * converts that state through ManifestDocument, ManifestRelationship and SecurityData into the
 * generated Manifest types and serializes it to bytes. LoadManifestDocumentsList parses bytes and
 * replaces the map and list, which GetDocumentId and the public properties then expose.
 * PrepareManifest never clears state, so entries from an earlier load or prepare on the same
 * instance also appear in its output.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;


namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public class ManifestService
        {
            public static string ManifestName = "manifest.xml";

            /// <summary>
            /// Empty by default. It is written to the manifest only when non-empty, and a load
            /// overwrites it only with a non-empty value.
            /// </summary>
            private string intuitIdentity = string.Empty;
            public string IntuitIdentity
            {
                get { return intuitIdentity; }
                set { this.intuitIdentity = value; }
            }

            private string cfpIntuitIdentity = string.Empty;
            public string CFPIntuitIdentity
            {
                get { return cfpIntuitIdentity; }
                set { this.cfpIntuitIdentity = value; }
            }

            /// <summary>
            /// Holds one entry per entity key. During PrepareManifest the first context for a key
            /// wins; during a load, a later document with the same key overwrites the earlier one.
            /// </summary>
            private Dictionary<string, ManifestDocument> entiyKeyToDocumentMap;
            public Dictionary<string, ManifestDocument> EntiyKeyToDocumentMap
            {
                get { return entiyKeyToDocumentMap; }
                internal set { entiyKeyToDocumentMap = value; }
            }

            /// <summary>
            /// Null until a loaded manifest has a security element or an internal caller assigns
            /// it. A load without a security element keeps the previous value.
            /// </summary>
            private SecurityData securityNodeData;
            public SecurityData SecurityData
            {
                get { return securityNodeData; }
                internal set { securityNodeData = value; }
            }

            /// <summary>
            /// PrepareManifest keeps at most one relationship per type, from and to. A load keeps
            /// whatever the XML lists, duplicates included.
            /// </summary>
            private List<ManifestRelationship> manifestRelationshipList;
            public List<ManifestRelationship> ManifestRelationshipList
            {
                get{return manifestRelationshipList;}
                internal set {manifestRelationshipList =value;}
            }
            protected internal ManifestService()
            {
                // Both collections exist from construction, so the other methods never null-check
                // them.
                this.entiyKeyToDocumentMap = new Dictionary<string, ManifestDocument>();
                this.manifestRelationshipList = new List<ManifestRelationship>();

            }

            protected internal byte[] PrepareManifest(List<DocumentContext> containerDocuments, List<RelationshipContext> containerRelationships)
            {
                Map.Logger.Instance().Info("FileIO.ManifestService.PrepareManifest.Start");
                // Both lists must be non-null, and a null EntityId throws ArgumentNullException in
                // the map lookup. Example: for two contexts that both have EntityId "a", the first
                // creates the entry. For the second, CreateDocument returns null, and its type and
                // CFP values are ignored.
                foreach (DocumentContext docContext in containerDocuments)
                {
                    ManifestDocument doc = CreateDocument(docContext.EntityId);
                    if (doc != null)
                    {
                        doc.EntityType = docContext.DocumentType;
                        // CFP fields are copied only for TAXML entries.
                        // ManifestDocument.SetDocument does not write them, so they never reach
                        // the bytes.
                        if (docContext.DocumentType == EntityType.TAXML)
                        {
                            doc.CFPEntityKey = docContext.CFPEntityId;
                            doc.CFPEntityVersion = docContext.CFPEntityVersion;
                        }
                        UpdateManifestDocumentsList(doc);
                    }
                }

                // Each context needs non-null From and To. Only their EntityIds are used, and
                // those ids are not checked against the document map.
                foreach (RelationshipContext relContext in containerRelationships)
                {
                    UpdateManifestRelationsList(relContext);
                }
                
                Manifest manifestObj = CreateManifestFromDocumentsList();
                Map.Logger.Instance().Info("FileIO.ManifestService.PrepareManifest.End");
                return this.ManifestObjectToByteArray(manifestObj);
            }

            protected internal void LoadManifestDocumentsList(byte[] manifestContent)
            {
                Map.Logger.Instance().Info("FileIO.ManifestService.LoadManifestDocumentsList.Start");
                // Null bytes make MemoryStream throw ArgumentNullException. Malformed XML or a
                // wrong root element makes Deserialize throw InvalidOperationException, before any
                // state changes.
                Manifest manifestObj = ByteArrayToManifestObject(manifestContent);

                if (manifestObj != null)
                {
                    // Cleared only after a successful parse, so a failed read leaves the old
                    // state. If a document or relationship then fails to convert, the map and list
                    // stay partly refilled.
                    this.entiyKeyToDocumentMap.Clear();
                    this.manifestRelationshipList.Clear();
                    // Identity and security are replaced only when present, so values from earlier
                    // loads or assignments survive a manifest that omits them.
                    if (!string.IsNullOrEmpty(manifestObj.intuitIdentity))
                    {
                        this.intuitIdentity = manifestObj.intuitIdentity;
                    }

                    if (manifestObj.security != null)
                    {
                        SecurityData secData = new SecurityData();
                        secData.LoadSecurityInformation(manifestObj.security);
                        this.SecurityData = secData;
                    }

                    if (manifestObj.documents != null)
                    {
                        foreach (Document doc in manifestObj.documents)
                        {
                            ManifestDocument manifestdoc = new ManifestDocument();
                            manifestdoc.LoadDocument(doc);
                            // A null entityKey throws ArgumentNullException here.
                            this.entiyKeyToDocumentMap[doc.entityKey] = manifestdoc;
                        }
                    }

                    if (manifestObj.relationships != null)
                    {
                        foreach (Relationship rel in manifestObj.relationships)
                        {
                            ManifestRelationship manifestRelationship = new ManifestRelationship();
                            manifestRelationship.LoadRelationship(rel);
                            manifestRelationshipList.Add(manifestRelationship);
                        }
                    }
                }
                Map.Logger.Instance().Info("FileIO.ManifestService.LoadManifestDocumentsList.End");
            }

            /// <summary>
            /// Scans the map in order and returns the key of the first entry of that type, or
            /// string.Empty when none matches. With several entries of one type, which key is
            /// returned depends on the dictionary's enumeration order.
            /// </summary>
            protected internal string GetDocumentId(EntityType docType)
            {
                Map.Logger.Instance().Info("FileIO.ManifestService.GetDocumentId.Start");
                foreach (KeyValuePair<string, ManifestDocument> keyValue in this.entiyKeyToDocumentMap)
                {
                    if (keyValue.Value.EntityType == docType)
                    {
                        Map.Logger.Instance().Info("FileIO.ManifestService.GetDocumentId.ReturningKey: " + keyValue.Key);
                        return keyValue.Key;
                    }

                }
                Map.Logger.Instance().Info("FileIO.ManifestService.GetDocumentId.ReturningEmptyKey");
                return string.Empty;

            }

            /// <summary>
            /// Returns null for a key already in the map, which PrepareManifest uses to skip
            /// duplicates.
            /// </summary>
            private ManifestDocument CreateDocument(string entityKey)
            {
                if (!this.entiyKeyToDocumentMap.ContainsKey(entityKey))
                    return new ManifestDocument(entityKey);
                return null;
            }

            /// <summary>
            /// Returns true for any non-null doc, even when its key was already present and nothing
            /// changed; PrepareManifest ignores the result.
            /// </summary>
            private bool UpdateManifestDocumentsList(ManifestDocument doc)
            {
                if (doc != null)
                {
                    Map.Logger.Instance().Info("FileIO.ManifestService.UpdateManifestDocumentsList.EntityKey: " + doc.EntityKey);
                    if (!this.entiyKeyToDocumentMap.ContainsKey(doc.EntityKey))
                        this.entiyKeyToDocumentMap[doc.EntityKey] = doc;
                    return true;
                }
                return false;
            }

            private void UpdateManifestRelationsList(RelationshipContext relationshipContext)
            {
                // Matches on type, from and to, so adding the same type from "a" to "b" twice
                // keeps one entry, while "b" to "a" is a separate one. Each add searches the list
                // linearly, so n adds cost on the order of n squared comparisons.
                ManifestRelationship from = this.manifestRelationshipList.FirstOrDefault<ManifestRelationship>(item => (item.RelationshipType == relationshipContext.RelationshipType && item.From == relationshipContext.From.EntityId && item.To == relationshipContext.To.EntityId));
                if (from == null)
                {
                    from = new ManifestRelationship(relationshipContext.RelationshipType, relationshipContext.From.EntityId, relationshipContext.To.EntityId);
                    manifestRelationshipList.Add(from);
                }

            }
            private Manifest CreateManifestFromDocumentsList()
            {
                Map.Logger.Instance().Info("FileIO.ManifestService.CreateManifestFromDocumentsList.Start");
                Manifest manifest = new Manifest();
                // The identity element is omitted when the string is empty.
                if (!string.IsNullOrEmpty(this.intuitIdentity))
                {
                    manifest.intuitIdentity = this.intuitIdentity;
                }

                if (this.securityNodeData != null)
                {
                    manifest.security = this.SecurityData.SetSecurity();
                }

                // The array is left null when the map is empty, so XmlSerializer omits the element
                // entirely. Each SetDocument call restamps that entry's version with the current
                // time.
                if (this.entiyKeyToDocumentMap.Count > 0)
                {
                    manifest.documents = new Document[this.entiyKeyToDocumentMap.Count];
                    int dindx = 0;
                    foreach (KeyValuePair<string, ManifestDocument> keyValue in this.entiyKeyToDocumentMap)
                    {
                        manifest.documents[dindx++] = keyValue.Value.SetDocument();
                    }
                }

                CreateManifestRelation(manifest);

                Map.Logger.Instance().Info("FileIO.ManifestService.CreateManifestFromDocumentsList.End");
                return manifest;
            }

            private void CreateManifestRelation(Manifest manifest)
            {
                // As with documents, no relationships element is written when the list is empty.
                if (manifestRelationshipList.Count > 0)
                {
                    manifest.relationships = new Relationship[manifestRelationshipList.Count];
                    int indx = 0;
                    foreach (var item in manifestRelationshipList)
                    {
                        manifest.relationships[indx++] = item.SetRelationship();
                    }
                }
            }

            private byte[] ManifestObjectToByteArray(Manifest obj)
            {
                Map.Logger.Instance().Info("FileIO.ManifestService.ManifestObjectToByteArray.Start");
                byte[] bytes = null;
                // ToArray copies the written bytes, so they outlive the disposed stream.
                using (MemoryStream target = new MemoryStream())
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Manifest));
                    Map.Logger.Instance().Info("FileIO.ManifestService.ManifestObjectToByteArray.XmlSerializer");
                    xmlSerializer.Serialize(target, obj);
                    bytes = target.ToArray();
                }
                Map.Logger.Instance().Info("FileIO.ManifestService.ManifestObjectToByteArray.End");
                return bytes;
            }

            private Manifest ByteArrayToManifestObject(byte[] bytes)
            {
                Map.Logger.Instance().Info("FileIO.ManifestService.ByteArrayToManifestObject.Start");
                Manifest obj = null;
                using (MemoryStream stream = new MemoryStream(bytes))
                {

                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Manifest));
                    Map.Logger.Instance().Info("FileIO.ManifestService.ByteArrayToManifestObject.XmlSerializer");
                    // DTDs are prohibited, so a manifest containing a DOCTYPE throws instead of
                    // parsing. With no resolver set, no external resource is fetched while
                    // reading.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (XmlReader reader = XmlReader.Create(stream, settings))
                    {
                        // The as cast yields null only if the result is not a Manifest;
                        // LoadManifestDocumentsList checks for that.
                        obj = (xmlSerializer.Deserialize(reader) as Manifest);
                    }
                }
                Map.Logger.Instance().Info("FileIO.ManifestService.ByteArrayToManifestObject.End");
                return obj;

            }
        }
}

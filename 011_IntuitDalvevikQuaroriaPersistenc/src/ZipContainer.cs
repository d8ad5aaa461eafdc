/*
 * Reads and writes a zip file of AES-encrypted documents plus a manifest entry that describes
 * them. Reading marks the container open and extracts the manifest. The manifest is decrypted with
 * a fixed key and IV and handed to ManifestService, whose entity-id map lets GetDocument find an
 * entry and decrypt it with the caller's document key. Writing starts with
 * OpenContainerToPutDocuments; PutDocument and CreateRelationship queue work, then SaveContainer
 * builds the manifest, encrypts every entry, writes an uncompressed zip to a temp file and swaps
 * it into place behind a backup. Library and IO failures are turned into PersistenceException with
 * a ContainerErrorCodes value.
 */
using Ionic.Zip;
using Intuit.Dalvevik.Map;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using EntityType = Intuit.Dalvevik.Quaroria.Persistence.EntityType;

namespace Intuit.Dalvevik.Quaroria.Persistence
{
    public class ZipContainer : IDisposable
    {
        /// <summary>
        /// Set by SetOpenParameters or UpdateContainerFilePath. It serves both as the file the lazy
        /// reader opens and as the destination a save replaces.
        /// </summary>
        private string containerPath = String.Empty;
        /// <summary>
        /// Set to true by SetOpenParameters before the file is read, so it stays true even when
        /// loading the manifest then throws. Only SaveContainer and CloseContainer set it back to
        /// false.
        /// </summary>
        private bool isContainerOpen = false;
        /// <summary>
        /// After a read it holds the decrypted manifest. During a save PrepareManifest replaces it
        /// and appends it to containerDocuments, so it is written as an ordinary entry.
        /// </summary>
        private DocumentContext containerManifestDocument;
        /// <summary>
        /// Created only by OpenContainerToPutDocuments and set to null by a successful
        /// SaveContainer. PutDocument, PrepareManifest, EncryptFiles and ZipFiles all use it, so
        /// writing needs that open call first.
        /// </summary>
        private List<DocumentContext> containerDocuments;
        /// <summary>
        /// Links recorded by CreateRelationship; they are passed to ManifestService.PrepareManifest
        /// when the manifest is built.
        /// </summary>
        private List<RelationshipContext> containerRelationships;
        /// <summary>
        /// One service instance serves both reading and saving. Ids loaded from a manifest are
        /// therefore still there when PutDocument looks up an id for a document type.
        /// </summary>
        private ManifestService manifestService;
        /// <summary>
        /// Created on first use by ZipFileInstance and disposed by CloseZipFileInstance; while it
        /// is set, it keeps the file at containerPath open for reading.
        /// </summary>
        private ZipFile zipFileInstance = null;
        /// <summary>
        /// The document IV and key come only from the public properties, and are used to encrypt
        /// and decrypt every entry except the manifest.
        /// </summary>
        private byte[] aesEncryption_IV_Document;
        private byte[] aesEncryption_Key_Document;

        /// <summary>
        /// Only the manifest service is created here; no file is touched until an open method is
        /// called.
        /// </summary>
        public ZipContainer()
        {
            this.manifestService = new ManifestService();
            Logger.Instance().Info("FileIO.ZipContainer.Constructor");
        }

        public bool IsContainerOpen
        {
            get { return this.isContainerOpen; }
        }

        /// <summary>
        /// Returns the service's map itself, not a copy, so UpdateCFPFields changes to it during a
        /// save are visible here.
        /// </summary>
        public Dictionary<string, ManifestDocument> DocumentsList
        {
            get { return this.manifestService.EntiyKeyToDocumentMap; }
        }

        /// <summary>
        /// This property can be used to retrieve/update the Security data of the QUARORIA document/container
        /// With this property, callers can retrieve the saved security data about the QUARORIA document and also update/save the security data
        /// </summary>
        public SecurityData SecurityData
        {
            get { return this.manifestService.SecurityData; }
            set { this.manifestService.SecurityData = value; }
        }

        /// <summary>
        /// This property can be used to check whether the QUARORIA container/document is password protected or not.
        /// With this property, callers can find out whether the current QUARORIA document/container is password protected or not
        /// </summary>
        public bool IsContainerPasswordProtected
        {
            get
            {
                // The container counts as protected when security data is set or an identity name
                // is non-empty; it is unprotected only when both are missing.
                if (this.manifestService.SecurityData == null && String.IsNullOrEmpty(this.manifestService.IntuitIdentity))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// This property can be used to check whether the QUARORIA container/document has been backed up to Cloud.
        /// Consumers of the Container can use this property while executing initial boot up logic, to determine whether this is an already backed up
        /// container or not
        /// </summary>
        public bool IsContainerBackedupToCloud
        {
            // A non-empty cloud identity alone marks the container as backed up.
            get { return !String.IsNullOrEmpty(this.manifestService.CFPIntuitIdentity); }
        }

        /// <summary>
        /// This property can be used to retrieve/set the IAM user name (via ExAuth) using which this QUARORIA container/document will use to administer
        /// password protection and encryption.
        /// </summary>
        public string IAMUserNameForPasswordProtectedContainer
        {
            get { return this.manifestService.IntuitIdentity; }
            set { this.manifestService.IntuitIdentity = value; }
        }

        /// <summary>
        /// This property can be used to retrieve/set the IAM user name (via ExAuth) using which this QUARORIA container/document will use to administer
        /// backing up QUARORIA Container/Document to Cloud.
        /// </summary>
        public string IAMUserNameForBackupToCloud
        {
            get { return this.manifestService.CFPIntuitIdentity; }
            set { this.manifestService.CFPIntuitIdentity = value; }
        }

        private ZipFile ZipFileInstance
        {
            get
            {
                // The file is opened once and cached. Changing containerPath later does not reopen
                // it until CloseZipFileInstance clears the field.
                if (this.zipFileInstance == null)
                {
                    this.zipFileInstance = ZipFile.Read(this.containerPath);
                }

                return this.zipFileInstance;
            }
        }

        public byte[] AesEncryptionIVDocument
        {
            get { return this.aesEncryption_IV_Document; }
            set { this.aesEncryption_IV_Document = value; }
        }

        public byte[] AesEncryptionKeyDocument
        {
            get { return this.aesEncryption_Key_Document; }
            set { this.aesEncryption_Key_Document = value; }
        }

        public void UpdateContainerFilePath(string filePath)
        {
            // Only the path changes: the open flag and any cached reader stay as they are, and the
            // next save writes to this path.
            this.containerPath = filePath;
        }

        public void OpenContainerAndPrepareManifest(string filePath)
        {
            // The open flag is set before the manifest is read, so if LoadManifestDocument throws,
            // IsContainerOpen still reports true.
            this.SetOpenParameters(filePath);
            this.LoadManifestDocument();
        }

        public void OpenContainerToPutDocuments(string filePath)
        {
            // Nothing is read from disk here. The manifest map from any earlier read is kept, so
            // documents put afterwards reuse the entry ids already listed for their types.
            this.SetOpenParameters(filePath);
            this.containerDocuments = new List<DocumentContext>();
            this.containerRelationships = new List<RelationshipContext>();
        }

        public void SaveContainer()
        {
            if (this.isContainerOpen)
            {
                Logger.Instance().Info("FileIO.ZipContainer.SaveContainer.Start");
                // The cached reader is released first because ZipFiles ends by replacing the file
                // at containerPath. The manifest is built before encryption so that it too is
                // encrypted, with its own key, and encryption must finish before zipping.
                this.CloseZipFileInstance();
                this.PrepareManifest();
                this.EncryptFiles();
                this.ZipFiles();
                // The lists are only cleared after a successful save. A second SaveContainer then
                // throws ContainerNotOpen until the container is opened again; if any step throws,
                // the open flag is left set.
                this.containerDocuments = null;
                this.containerRelationships = null;
                this.isContainerOpen = false;
                Logger.Instance().Info("FileIO.ZipContainer.SaveContainer.End");
                return;
            }

            throw new PersistenceException(ContainerErrorCodes.ContainerNotOpen);
        }

        public void CloseContainer()
        {
            // Closing neither saves nor clears queued documents or the manifest map; it only drops
            // the open flag and the file handle.
            this.isContainerOpen = false;
            this.CloseZipFileInstance();
            Logger.Instance().Info("FileIO.ZipContainer.CloseContainer");
        }

        public DocumentContext GetDocument(EntityType documentType)
        {
            if (this.isContainerOpen)
            {
                Logger.Instance().Info("FileIO.ZipContainer.GetDocument.Start");
                DocumentContext docContext;
                // An empty id means the manifest lists no document of this type, which becomes
                // DocumentNotFound.
                string docId = this.manifestService.GetDocumentId(documentType);
                if (!String.IsNullOrEmpty(docId))
                {
                    try
                    {
                        // The reader is opened lazily here, so in a container opened for writing
                        // this reads whatever file already sits at containerPath.
                        ZipEntry zipEntry = this.ZipFileInstance[docId];
                        using (MemoryStream memoryData = new MemoryStream())
                        {
                            zipEntry.Extract(memoryData);
                            Logger.Instance().Info("FileIO.ZipContainer.GetDocument.DocumentType: " + documentType);
                            Logger.Instance().Info("FileIO.ZipContainer.GetDocument.ExtractedDocumentWithId: " + docId);
                            Logger.Instance().Info("FileIO.ZipContainer.GetDocument.CompressedSize: " + zipEntry.CompressedSize);
                            Logger.Instance().Info("FileIO.ZipContainer.GetDocument.UncompressedSize: " + zipEntry.UncompressedSize);
                            docContext = new DocumentContext { EntityId = zipEntry.FileName, DocumentContent = memoryData.ToArray(), DocumentType = documentType };
                        }
                    }
                    catch (BadReadException brEx)
                    {
                        Logger.Instance().Error(brEx);
                        // A bad read whose message names both the entry and the compressed archive
                        // gets a fixed message and no inner exception; any other bad read keeps
                        // its message and inner exception.
                        if (!String.IsNullOrEmpty(brEx.Message) &&
                            brEx.Message.ToUpper().Contains("BAD READ OF ENTRY") &&
                            brEx.Message.ToUpper().Contains("COMPRESSED ARCHIVE"))
                        {
                            throw new PersistenceException(ContainerErrorCodes.ContainerLoadError, "Bad Read of entry from compressed archive");
                        }

                        throw new PersistenceException(ContainerErrorCodes.ContainerLoadError, brEx.Message, brEx);
                    }
                    catch (BadCrcException bcEx)
                    {
                        Logger.Instance().Error(bcEx);
                        // A CRC mismatch becomes ContainerLoadError with a fixed message, and the
                        // original exception is not attached.
                        throw new PersistenceException(ContainerErrorCodes.ContainerLoadError, "Bad Crc Exception");
                    }
                    catch (Exception ex)
                    {
                        // Every other extraction failure becomes ContainerLoadError with the
                        // original exception attached.
                        throw new PersistenceException(ContainerErrorCodes.ContainerLoadError, ex.Message, ex);
                    }

                    // Decryption sits outside the try, so its EncryptionProviderException or
                    // DecryptionError reaches the caller as is and is not wrapped as
                    // ContainerLoadError.
                    docContext = this.DecryptDocumentContent(docContext, false);
                    Logger.Instance().Info("FileIO.ZipContainer.GetDocument.End");
                    return docContext;
                }
                else
                {
                    Logger.Instance().Error("FileIO.ZipContainer.GetDocument.DocumentNotFound");
                    throw new PersistenceException(ContainerErrorCodes.DocumentNotFound);
                }
            }
            else
            {
                Logger.Instance().Error("FileIO.ZipContainer.GetDocument.ContainerNotOpen");
                throw new PersistenceException(ContainerErrorCodes.ContainerNotOpen);
            }
        }

        public void PutDocument(DocumentContext documentToStore)
        {
            if (this.isContainerOpen)
            {
                Logger.Instance().Info("FileIO.ZipContainer.PutDocument.Start");
                string entityId = this.manifestService.GetDocumentId(documentToStore.DocumentType);
                // Reusing the manifest's id overwrites the same entry name on save. For example,
                // if the manifest maps TAXML to "abc", the document is stored as "abc"; with no
                // mapping it gets a fresh GUID string. The caller's object is changed in place.
                documentToStore.EntityId = String.IsNullOrEmpty(entityId) ? Guid.NewGuid().ToString() : entityId;
                // The list keeps the caller's own object, so after SaveContainer its
                // DocumentContent holds the encrypted bytes. Putting the same type twice adds two
                // list items.
                this.containerDocuments.Add(documentToStore);
                Logger.Instance().Info("FileIO.ZipContainer.PutDocument.End");
            }
            else
            {
                throw new PersistenceException(ContainerErrorCodes.ContainerNotOpen);
            }
        }

        public void CreateRelationship(RelationshipType relationshipType, DocumentContext fromDocument,
            DocumentContext toDocument)
        {
            // Unlike PutDocument, a call on a closed container is ignored without an error.
            if (this.isContainerOpen)
            {
                // Only references to the two contexts are kept, so their EntityId values are read
                // when the manifest is built at save time, not now.
                this.containerRelationships.Add(new RelationshipContext
                {
                    RelationshipType = relationshipType,
                    From = fromDocument,
                    To = toDocument
                });
            }
        }

        public void Dispose()
        {
            // Dispose does not clear the open flag. Because manifestService becomes null,
            // properties that pass through it cannot be used afterwards.
            this.containerManifestDocument = null;
            this.containerDocuments = null;
            this.containerRelationships = null;
            manifestService = null;
            this.CloseZipFileInstance();
            Logger.Instance().Info("FileIO.ZipContainer.Dispose");
        }

        private void SetOpenParameters(string filePath)
        {
            // A null or empty path fails before any state changes; a path of spaces passes this
            // check.
            if (String.IsNullOrEmpty(filePath))
            {
                throw new PersistenceException(ContainerErrorCodes.FilePathEmpty);
            }

            this.isContainerOpen = true;
            this.containerPath = filePath;
        }

        private void LoadManifestDocumentsList()
        {
            Logger.Instance().Info("FileIO.ZipContainer.LoadManifestDocumentsList.Start");
            // The manifest always uses the fixed manifest key, never the caller's document key.
            this.containerManifestDocument = this.DecryptDocumentContent(this.containerManifestDocument, true);
            this.manifestService.LoadManifestDocumentsList(this.containerManifestDocument.DocumentContent);
            Logger.Instance().Info("FileIO.ZipContainer.LoadManifestDocumentsList.End");
        }

        /// <summary>
        /// Decrypts the given context in place and returns that same object. isManifest picks the
        /// fixed manifest key and IV or the document key and IV set through the public properties.
        /// </summary>
        private DocumentContext DecryptDocumentContent(DocumentContext docContext, bool isManifest)
        {
            try
            {
                Logger.Instance().Info("FileIO.ZipContainer.DecryptDocumentContent.Start IsManifest = " + isManifest);
                AESEncryptionProvider aesEncryptionInstance;
                if (isManifest)
                {
                    // These literals must match the ones in EncryptFiles byte for byte, or a saved
                    // manifest cannot be read back.
                    aesEncryptionInstance = new AESEncryptionProvider(Encoding.UTF8.GetBytes("MANIFEST_IV_HERE"),
                        Encoding.UTF8.GetBytes("MANIFESTKEY_HERE"));
                }
                else
                {
                    aesEncryptionInstance = new AESEncryptionProvider(this.aesEncryption_IV_Document, this.aesEncryption_Key_Document);
                }

                // A context with null content is returned without decryption.
                if (docContext.DocumentContent != null)
                {
                    docContext.DocumentContent = aesEncryptionInstance.Decrypt(docContext.DocumentContent);
                }

                Logger.Instance().Info("FileIO.ZipContainer.DecryptDocumentContent.End");
                return docContext;
            }
            catch (EncryptionProviderException epe)
            {
                Logger.Instance().Error(string.Format("FileIO.ZipContainer.DecryptDocumentContent.Exception - {0}", epe.Message));
                // Encryption provider failures pass through unchanged; every other failure becomes
                // DecryptionError.
                throw;
            }
            catch (Exception ex)
            {
                throw new PersistenceException(ContainerErrorCodes.DecryptionError, ex.Message, ex);
            }
        }

        private void LoadManifestDocument()
        {
            try
            {
                Logger.Instance().Info("FileIO.ZipContainer.LoadManifestDocument.Start");
                // The first access to ZipFileInstance opens the file inside this try. Access,
                // directory and file-not-found errors from opening are therefore mapped by the
                // catches below.
                ZipEntry zipEntry = this.ZipFileInstance[ManifestService.ManifestName];
                using (MemoryStream memoryData = new MemoryStream())
                {
                    zipEntry.Extract(memoryData);
                    this.containerManifestDocument = new DocumentContext
                    {
                        EntityId = zipEntry.FileName,
                        DocumentContent = memoryData.ToArray()
                    };
                }

                this.LoadManifestDocumentsList();
                Logger.Instance()
                    .Info("FileIO.ZipContainer.LoadManifestDocument.End");
            }
            catch (UnauthorizedAccessException uae)
            {
                Logger.Instance().Error(String.Format("FileIO.ZipContainer.LoadManifestDocument.UnauthorizedAccessException {0}", uae.Message));
                throw new PersistenceException(ContainerErrorCodes.AccessDenied,
                    "Unauthorized Access Exception",
                    uae);
            }
            catch (DirectoryNotFoundException dne)
            {
                Logger.Instance().Error(String.Format("FileIO.ZipContainer.LoadManifestDocument.DirectoryNotFoundException {0}", dne.Message));
                throw new PersistenceException(ContainerErrorCodes.DirectoryNotFoundError,
                    "Directory Not Found Exception",
                    dne);
            }
            catch (FileNotFoundException fne)
            {
                Logger.Instance().Error(String.Format("FileIO.ZipContainer.LoadManifestDocument.FileNotFoundException {0}", fne.Message));
                throw new PersistenceException(ContainerErrorCodes.FileNotFoundError,
                    "File Not Found Exception",
                    fne);
            }
            catch (EncryptionProviderException epe)
            {
                Logger.Instance().Error(String.Format("FileIO.ZipContainer.LoadManifestDocument.EncryptionProviderException {0}", epe.Message));
                // Rethrown as is, ahead of the general Exception catch, so callers see the
                // provider's own error.
                throw;
            }
            catch (ZipException ze)
            {
                Logger.Instance().Error(ze);
                // Only the inner exception's message is inspected, upper-cased so that "0x"
                // matches the [X] class. The all-zero test runs first because an all-zero position
                // also matches the broader pattern. For example, "position 0x00000000" gives
                // "Cannot read that as a ZipFile", while "position 0x0001A2F0" gives "Corrupt Tax
                // Container ZipFile".
                Regex readErrorRegex = new Regex(@"POSITION[ ]+0[X][0-9A-F]+");
                Regex notAZipRegEx = new Regex(@"POSITION[ ]+0[X][0]{8}");
                string exceptionMessage = ze.InnerException != null ? ze.InnerException.Message.ToUpper() : String.Empty;
                if (!String.IsNullOrEmpty(exceptionMessage) && notAZipRegEx.IsMatch(exceptionMessage))
                {
                    throw new PersistenceException(ContainerErrorCodes.CorruptContainer, "Cannot read that as a ZipFile");
                }
                else if (!String.IsNullOrEmpty(exceptionMessage) && readErrorRegex.IsMatch(exceptionMessage))
                {
                    throw new PersistenceException(ContainerErrorCodes.CorruptContainer, "Corrupt Tax Container ZipFile");
                }

                // Without a matching inner message the ZipException is kept as the inner
                // exception; the two specific cases above drop it.
                throw new PersistenceException(ContainerErrorCodes.CorruptContainer, "Corrupt Tax Container", ze);
            }
            catch (Exception ex)
            {
                Logger.Instance().Error(String.Format("FileIO.ZipContainer.LoadManifestDocument.Exception {0}", ex.Message));
                // Only a FormatException inner exception whose message contains "not a valid
                // AllXsd" becomes ContainerLoadInvalidXSDError; anything else becomes a generic
                // load error.
                if (ex.InnerException != null && ex.InnerException is FormatException &&
                    !String.IsNullOrEmpty(ex.InnerException.Message) && ex.InnerException.Message.Contains("not a valid AllXsd"))
                {
                    Logger.Instance().Error(String.Format("FileIO.ZipContainer.LoadManifestDocument.InvalidXSDException {0}", ex.Message));
                    throw new PersistenceException(ContainerErrorCodes.ContainerLoadInvalidXSDError,
                    "Invalid XSD Exception",
                    ex);
                }

                throw new PersistenceException(ContainerErrorCodes.ContainerLoadError,
                    "Container Load Exception",
                    ex);
            }
        }

        private void PrepareManifest()
        {
            Logger.Instance().Info("FileIO.ZipContainer.PrepareManifest.Start");
            // A queued document already named as the manifest is reused as the manifest context.
            // It is taken out of the list so the service does not describe the manifest inside
            // itself.
            DocumentContext manifestInContainerDocuments = this.containerDocuments.FirstOrDefault(z => z.EntityId == ManifestService.ManifestName);
            if (manifestInContainerDocuments != null)
            {
                Logger.Instance()
                    .Info(
                        "FileIO.ZipContainer.PrepareManifest.FoundManifestDocument - Removing it from container documents");
                this.containerManifestDocument = manifestInContainerDocuments;
                this.containerDocuments.Remove(this.containerManifestDocument);
            }
            else
            {
                Logger.Instance()
                    .Info(
                        "FileIO.ZipContainer.PrepareManifest.CouldNotFoundManifestDocument - Creating new context");
                this.containerManifestDocument = new DocumentContext();
                this.containerManifestDocument.EntityId = ManifestService.ManifestName;
            }

            // The CFP fields are copied before the content is built, so the updated map entries
            // are already in place when the service runs.
            this.UpdateCFPFields();

            // The content is built from the remaining documents and the relationships. The
            // manifest is appended after this, which makes it the last entry written to the zip.
            this.containerManifestDocument.DocumentContent = this.manifestService.PrepareManifest(this.containerDocuments,
                this.containerRelationships);
            this.containerDocuments.Add(this.containerManifestDocument);
            Logger.Instance().Info("FileIO.ZipContainer.PrepareManifest.End");
        }

        private void UpdateCFPFields()
        {
            // Only the first TAXML document is used; without one, neither the manifest nor the map
            // changes.
            DocumentContext taxMLDocument = this.containerDocuments.FirstOrDefault(z => z.DocumentType == EntityType.TAXML);
            if (taxMLDocument != null)
            {
                this.containerManifestDocument.CFPEntityId = taxMLDocument.CFPEntityId;
                this.containerManifestDocument.CFPEntityVersion = taxMLDocument.CFPEntityVersion;

                // Once we have updated the CFPEntityId and CFPEntityVersion in container manifest, we will also update the entity to
                // document map, because this is what we look at when comparing documents
                if (this.manifestService.EntiyKeyToDocumentMap.ContainsKey(taxMLDocument.EntityId))
                {
                    // Map entries are updated only when the TAXML document's id is already a key;
                    // a document with a freshly generated GUID id has no entry to update.
                    this.manifestService.EntiyKeyToDocumentMap[taxMLDocument.EntityId].CFPEntityKey = taxMLDocument.CFPEntityId;
                    this.manifestService.EntiyKeyToDocumentMap[taxMLDocument.EntityId].CFPEntityVersion = taxMLDocument.CFPEntityVersion;
                }
            }
        }

        private void EncryptFiles()
        {
            Logger.Instance().Info("FileIO.ZipContainer.EncryptFiles.Start");
            // Both providers are built before the try, so a failure while constructing them is not
            // wrapped as EncryptionError.
            AESEncryptionProvider encryptionInstance = new AESEncryptionProvider(this.aesEncryption_IV_Document, this.aesEncryption_Key_Document);
            AESEncryptionProvider encryptionInstanceForManifest = new AESEncryptionProvider(Encoding.UTF8.GetBytes("MANIFEST_IV_HERE"),
                        Encoding.UTF8.GetBytes("MANIFESTKEY_HERE"));
            try
            {
                foreach (DocumentContext documentContext in this.containerDocuments)
                {
                    // The manifest is recognised by its entry name, which PrepareManifest set.
                    // Every other entry uses the document key, and content is replaced in place.
                    if (documentContext.EntityId != ManifestService.ManifestName)
                    {
                        documentContext.DocumentContent = encryptionInstance.Encrypt(documentContext.DocumentContent);
                    }
                    else
                    {
                        documentContext.DocumentContent = encryptionInstanceForManifest.Encrypt(documentContext.DocumentContent);
                    }
                }

                Logger.Instance().Info("FileIO.ZipContainer.EncryptFiles.End");
            }
            catch (Exception ev)
            {
                throw new PersistenceException(ContainerErrorCodes.EncryptionError, ev.Message, ev);
            }
        }

        private void ZipFiles()
        {
            Logger.Instance().Info("FileIO.ZipContainer.ZipFiles.Start");
            // The temp file sits beside the container when the path has a directory, so the later
            // File.Move normally stays on the same volume.
            string tempPath = ZipContainerHelper.GetTempFileName(this.containerPath);
            try
            {
                Logger.Instance().Info(string.Format("FileIO.ZipContainer.ZipFiles.TempPath {0}", tempPath));
                // Parallel deflate is turned off and entries are stored without compression, so
                // the sizes logged later should show compressed equal to uncompressed.
                using (ZipFile zip = new ZipFile
                {
                    ParallelDeflateThreshold = -1,
                    CompressionMethod = CompressionMethod.None,
                    CompressionLevel = Ionic.Zlib.CompressionLevel.None
                })
                {
                    foreach (DocumentContext documentContext in this.containerDocuments)
                    {
                        Logger.Instance().Info(string.Format("FileIO.ZipContainer.ZipFiles.DocumentType {0}", documentContext.DocumentType));
                        Logger.Instance().Info(string.Format("FileIO.ZipContainer.ZipFiles.DocumentEntityId {0}", documentContext.EntityId));
                        // Each entry is named by its EntityId, so these names are what the
                        // manifest ids and GetDocument look up.
                        zip.AddEntry(documentContext.EntityId, documentContext.DocumentContent);
                    }
                    Logger.Instance().Info(string.Format("FileIO.ZipContainer.ZipFiles.SaveToTempFileStarted {0}", tempPath));
                    // Writing to a temp file leaves the existing container untouched until
                    // SaveToOriginalPath swaps the files.
                    zip.Save(tempPath);
                    Logger.Instance().Info(string.Format("FileIO.ZipContainer.ZipFiles.SaveToTempFileSuccessful {0}", tempPath));
                    LogZippedFileProperties(zip);
                }

                // The swap runs after the using block has disposed the zip, so the temp file is
                // closed before it is moved.
                this.SaveToOriginalPath(tempPath);
                Logger.Instance().Info("FileIO.ZipContainer.ZipFiles.End");
            }
            catch (UnauthorizedAccessException uae)
            {
                // The temp file is not deleted on this path; it is removed only for the directory,
                // file-not-found and IO cases below.
                Logger.Instance().Error(String.Format("FileIO.ZipContainer.ZipFiles.UnauthorizedAccessException {0}", uae.Message));
                throw new PersistenceException(ContainerErrorCodes.AccessDenied,
                    "Unauthorized Access Exception",
                    uae);
            }
            catch (DirectoryNotFoundException dne)
            {
                Logger.Instance().Error(String.Format("FileIO.ZipContainer.ZipFiles.DirectoryNotFoundException {0}", dne.Message));
                // The two not-found exceptions derive from IOException, so they must be caught
                // before the IOException handler to keep their specific codes.
                ZipContainerHelper.TryDelete(tempPath);
                throw new PersistenceException(ContainerErrorCodes.DirectoryNotFoundError,
                    "Directory Not Found Exception",
                    dne);
            }
            catch (FileNotFoundException fne)
            {
                Logger.Instance().Error(String.Format("FileIO.ZipContainer.ZipFiles.FileNotFoundException {0}", fne.Message));
                ZipContainerHelper.TryDelete(tempPath);
                throw new PersistenceException(ContainerErrorCodes.FileNotFoundError,
                    "File Not Found Exception",
                    fne);
            }
            catch (IOException ioe)
            {
                Logger.Instance().Error(String.Format("FileIO.ZipContainer.ZipFiles.IOException {0}", ioe.Message));
                ZipContainerHelper.TryDelete(tempPath);
                // Failures from the file swap also end up here, so lock, disk-space and similar
                // errors from either the temp write or the move are classified.
                PersistenceException persistenceException = this.ConvertIOExceptionToPersistenceException(ioe);
                throw persistenceException;
            }
            catch (Exception ex)
            {
                Logger.Instance().Error(String.Format("FileIO.ZipContainer.ZipFiles.Exception {0}", ex.Message));
                throw new PersistenceException(ContainerErrorCodes.ContainerSaveError,
                    "Container Save Exception",
                    ex);
            }
        }

        /// <summary>
        /// Reads HResult through reflection over public and non-public properties; if the property
        /// is missing or reading it throws, the code stays 0. The mapping runs in finally, so a
        /// PersistenceException is always returned.
        /// </summary>
        private PersistenceException ConvertIOExceptionToPersistenceException(IOException ioException)
        {
            PersistenceException persistentException = null;
            int hResult = 0;
            try
            {
                PropertyInfo hResultProperty = ioException.GetType().GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(z => z.Name.Equals("HResult")).FirstOrDefault();

                int ioExceptionHResult = hResultProperty != null ? (int)hResultProperty.GetValue(ioException, null) : 0;
                // Only the low 16 bits are compared. For example, 0x80070020 & 0xFFFF gives 0x20,
                // which maps to ContainerSaveFileLockError.
                hResult = ioExceptionHResult & 0xFFFF;
                Logger.Instance().Info(String.Format("FileIO.ZipContainer.ConvertIOExceptionToPersistenceException.HResult: {0}", ioExceptionHResult));
            }
            catch (Exception extEv)
            {
                Logger.Instance().Error(extEv);
            }
            finally
            {
                switch (hResult)
                {
                    case 0x15:
                    case 0x52:
                    case 0x3EE:
                        persistentException = new PersistenceException(ContainerErrorCodes.ContainerSaveGenericFileIOError,
                            ioException.Message,
                            ioException);
                        break;
                    case 0x35:
                    case 0x37:
                        persistentException = new PersistenceException(ContainerErrorCodes.DirectoryNotFoundError,
                            ioException.Message,
                            ioException);
                        break;
                    case 0x27:
                    case 0x70:
                        persistentException = new PersistenceException(ContainerErrorCodes.ContainerSaveErrorDiskNoSpace,
                            ioException.Message,
                            ioException);
                        break;
                    case 0x21:
                    case 0x20:
                        persistentException = new PersistenceException(ContainerErrorCodes.ContainerSaveFileLockError,
                            ioException.Message,
                            ioException);
                        break;
                    case 0x570:
                    case 0x571:
                        persistentException = new PersistenceException(ContainerErrorCodes.ContainerSaveDiskFileCorruptError,
                            ioException.Message,
                            ioException);
                        break;
                    // Codes not listed, including 0, fall back to a message check. "UNABLE TO
                    // FIND" anywhere in the upper-cased message gives FileNotFoundError.
                    default:
                        {
                            string exceptionMessage = !String.IsNullOrEmpty(ioException.Message) ? ioException.Message : String.Empty;
                            if (!String.IsNullOrEmpty(ioException.Message) &&
                                exceptionMessage.ToUpper().Contains("UNABLE TO FIND"))
                            {
                                persistentException = new PersistenceException(ContainerErrorCodes.FileNotFoundError,
                                    "Unable to find the specified file", ioException);
                            }
                        }

                        break;
                }

                // Anything still unclassified becomes ContainerSaveError with the original
                // exception attached.
                if (persistentException == null)
                {
                    persistentException = new PersistenceException(ContainerErrorCodes.ContainerSaveError,
                        "Container Save IO Exception",
                        ioException);
                }
            }

            return persistentException;
        }

        private void CloseZipFileInstance()
        {
            try
            {
                Logger.Instance().Info("FileIO.ZipContainer.CloseZipFileInstance.Start");
                // After this the next ZipFileInstance access reads the file again, picking up
                // whatever a save wrote.
                if (this.zipFileInstance != null)
                {
                    this.zipFileInstance.Dispose();
                    this.zipFileInstance = null;
                }
                Logger.Instance().Info("FileIO.ZipContainer.CloseZipFileInstance.End");
            }
            catch (Exception ev)
            {
                // Errors are only logged, so SaveContainer, CloseContainer and Dispose carry on
                // even if releasing the file fails.
                Logger.Instance().Error(ev);
            }
        }

        private void SaveToOriginalPath(string tempPath)
        {
            Logger.Instance().Info("FileIO.ZipContainer.SaveToOriginalPath.Start");
            // With no temp file the method returns quietly and the container stays as it was.
            if (!File.Exists(tempPath))
            {
                return;
            }

            // A second GUID name, separate from the temp file's, holds the old container while the
            // new one is moved in.
            string backupFile = ZipContainerHelper.GetTempFileName(this.containerPath);
            if (File.Exists(this.containerPath))
            {
                Logger.Instance().Info("FileIO.ZipContainer.SaveToOriginalPath.MoveOriginalFileToBakFile.Start");
                // This move sits outside the try, so if it fails no restore is attempted and the
                // exception goes to ZipFiles' handlers.
                File.Move(this.containerPath, backupFile);
                Logger.Instance().Info("FileIO.ZipContainer.SaveToOriginalPath.MoveOriginalFileToBakFile.End");
            }

            try
            {
                // File.Move throws if the destination exists, so anything left at the path is
                // cleared first.
                ZipContainerHelper.TryDelete(this.containerPath);
                Logger.Instance().Info("FileIO.ZipContainer.SaveToOriginalPath.MovingTempFileToOriginalFile.Start");
                File.Move(tempPath, this.containerPath);
                Logger.Instance().Info("FileIO.ZipContainer.SaveToOriginalPath.MovingTempFileToOriginalFile.End");
                // The backup is dropped only after the new file is in place; a failed delete is
                // just logged.
                ZipContainerHelper.TryDelete(backupFile);
                Logger.Instance().Info("FileIO.ZipContainer.SaveToOriginalPath.End");
            }
            catch (Exception ex)
            {
                Logger.Instance().Error("FileIO.ZipContainer.SaveToOriginalPath.Exception", ex);
                // The old container is restored only if its backup exists, after removing any
                // partial file at the path. The original exception is then rethrown, so ZipFiles
                // can still classify it.
                if (File.Exists(backupFile))
                {
                    if (File.Exists(this.containerPath))
                    {
                        ZipContainerHelper.TryDelete(this.containerPath);
                    }
                    Logger.Instance().Info("FileIO.ZipContainer.SaveToOriginalPath.RestoringFromBackupFile.Start");
                    File.Move(backupFile, this.containerPath);
                    Logger.Instance().Info("FileIO.ZipContainer.SaveToOriginalPath.RestoringFromBackupFile.End");
                }

                throw;
            }
        }

        private void LogZippedFileProperties(ZipFile zip)
        {
            try
            {
                // Any error while listing entries is swallowed, so logging cannot fail a save
                // whose zip is already written.
                foreach (ZipEntry zipEntry in zip.Entries)
                {
                    Logger.Instance().Info(string.Format("FileIO.ZipContainer.ZipFiles.DocumentEntityId {0}", zipEntry.FileName));
                    Logger.Instance().Info(string.Format("FileIO.ZipContainer.ZipFiles.CompressedSize {0}", zipEntry.CompressedSize));
                    Logger.Instance().Info(string.Format("FileIO.ZipContainer.ZipFiles.UncompressedSize {0}", zipEntry.UncompressedSize));
                }
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Static file helpers for the save path that log failures rather than throwing them.
    /// </summary>
    public class ZipContainerHelper
    {
        public static void TryDelete(string fileName)
        {
            try
            {
                Logger.Instance().Info(String.Format("FileIO.ZipContainer.ZipFiles.TryDelete Attempting to delete {0}", fileName));
                // Every exception, such as a locked file, is logged and swallowed, so callers
                // cannot tell whether the delete happened.
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                Logger.Instance().Info(String.Format("FileIO.ZipContainer.ZipFiles.TryDelete.Exception {0}", fileName));
                Logger.Instance().Error(ex);
            }
        }

        public static string GetTempFileName(string filePathForDirectory)
        {
            string backupFile = String.Empty;
            try
            {
                // For example, "D:\work\return.tax" gives "D:\work\<new GUID>.taxbak". A bare file
                // name yields an empty directory and takes the fallback below.
                string backupFileDirectory = Path.GetDirectoryName(filePathForDirectory);
                if (!String.IsNullOrEmpty(backupFileDirectory))
                {
                    backupFile = Path.Combine(backupFileDirectory, Guid.NewGuid().ToString() + ".taxbak");
                }
            }
            catch (Exception ex)
            {
                Logger.Instance().Error(ex);
            }
            finally
            {
                // Runs in finally, so a bad path that made GetDirectoryName throw still gets a
                // name. Path.GetTempFileName creates an empty file in the system temp folder and
                // returns its path.
                if (String.IsNullOrEmpty(backupFile))
                {
                    backupFile = Path.GetTempFileName();
                }
            }

            return backupFile;
        }
    }
}

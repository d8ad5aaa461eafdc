/*
 * Round-trips documents through ZipContainer in a fresh temporary folder that Dispose deletes with
 * everything in it. Save opens the container for writing, puts a TAXML document and an experience
 * document, links them, sets a user name and saves. The tests then read the resulting zip directly
 * or reopen it through a new container. A reading container is opened with
 * OpenContainerAndPrepareManifest before GetDocument is called. Failures surface as
 * PersistenceException carrying a ContainerErrorCodes value.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Intuit.Dalvevik.Quaroria.Persistence;
using Ionic.Zip;
using Xunit;

namespace Intuit.Dalvevik.Quaroria.Persistence.Tests
{
    public class ZipContainerTests : IDisposable
    {
        /// <summary>
        /// Key and IV are each 16 bytes, because each is 16 ASCII characters in UTF-8. Every
        /// container built here shares IV, so only the key differs between tests.
        /// </summary>
        static readonly byte[] Key = Encoding.UTF8.GetBytes("0123456789abcdef");
        static readonly byte[] IV = Encoding.UTF8.GetBytes("fedcba9876543210");
        readonly string dir = Path.Combine(Path.GetTempPath(), "zc-" + Guid.NewGuid());
        readonly string path;

        public ZipContainerTests()
        {
            Directory.CreateDirectory(dir);
            path = Path.Combine(dir, "return.tax");
        }

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// Passing a key other than Key is how the wrong-key test gets a container that cannot
        /// decrypt.
        /// </summary>
        static ZipContainer Container(byte[] key) => new ZipContainer { AesEncryptionKeyDocument = key, AesEncryptionIVDocument = IV };

        void Save(string taxml, string experience)
        {
            using (var c = Container(Key))
            {
                c.OpenContainerToPutDocuments(path);
                var doc = new DocumentContext { DocumentType = EntityType.TAXML, DocumentContent = Encoding.UTF8.GetBytes(taxml) };
                var exp = new DocumentContext { DocumentType = EntityType.FUEGO_DASUE, DocumentContent = Encoding.UTF8.GetBytes(experience) };
                c.PutDocument(doc);
                c.PutDocument(exp);
                // Links the TAXML document to its experience document. The manifest check below
                // looks for this relationship's string value.
                c.CreateRelationship(RelationshipType.EXPERIENCE, doc, exp);
                // The read-back test expects this name back, together with
                // IsContainerPasswordProtected being true.
                c.IAMUserNameForPasswordProtectedContainer = "jane@example.com";
                c.SaveContainer();
            }
        }

        [Fact]
        public void SavedDocumentsReadBackThroughTheEncryptedManifest()
        {
            Save("<taxml>old</taxml>", "{}");
            // The second save goes to the same path, so it must replace the container rather than
            // add a file. The read-back expects the second save's contents.
            Save("<taxml>1040</taxml>", "{\"screen\":1}");

            Assert.Equal(new[] { "return.tax" }, Directory.GetFiles(dir).Select(Path.GetFileName));
            using (var zip = ZipFile.Read(path))
            {
                // Three entries after two saves show that the first save's documents were not kept
                // alongside the new ones.
                Assert.Equal(3, zip.Count);
                var stream = new MemoryStream();
                zip[ManifestService.ManifestName].Extract(stream);
                // The manifest is decrypted with this separate fixed provider rather than the
                // document key, so it can be read without a container.
                var manifestProvider = new AESEncryptionProvider(Encoding.UTF8.GetBytes("MANIFEST_IV_HERE"), Encoding.UTF8.GetBytes("MANIFESTKEY_HERE"));
                string manifest = Encoding.UTF8.GetString(manifestProvider.Decrypt(stream.ToArray()));
                Assert.Contains(StringEnum.GetStringValue(RelationshipType.EXPERIENCE), manifest);
                Assert.Contains("/tax/income/individual/taxreturn/taxml", manifest);
            }

            using (var c = Container(Key))
            {
                c.OpenContainerAndPrepareManifest(path);
                Assert.Equal("<taxml>1040</taxml>", Encoding.UTF8.GetString(c.GetDocument(EntityType.TAXML).DocumentContent));
                Assert.Equal("{\"screen\":1}", Encoding.UTF8.GetString(c.GetDocument(EntityType.FUEGO_DASUE).DocumentContent));
                Assert.True(c.IsContainerPasswordProtected);
                Assert.Equal("jane@example.com", c.IAMUserNameForPasswordProtectedContainer);
                Assert.False(c.IsContainerBackedupToCloud);
                // Asking for a document type that was never put fails with DocumentNotFound
                // instead of returning null.
                var error = Assert.Throws<PersistenceException>(() => c.GetDocument(EntityType.EFILE));
                Assert.Equal(ContainerErrorCodes.DocumentNotFound, error.ContainerExceptionErrorCode);
            }
        }

        [Fact]
        public void AWrongKeyFailsAsDecryptionError()
        {
            Save("<taxml>1040</taxml>", "{}");
            // This key has the same 16-byte length as Key but different bytes. Opening still
            // succeeds, and only GetDocument fails.
            using (var c = Container(Encoding.UTF8.GetBytes("another key 1234")))
            {
                c.OpenContainerAndPrepareManifest(path);
                var error = Assert.ThrowsAny<PersistenceException>(() => c.GetDocument(EntityType.TAXML));
                Assert.Equal(ContainerErrorCodes.DecryptionError, error.ContainerExceptionErrorCode);
            }
        }

        [Fact]
        public void OpeningFailsWithTheCodeOfTheCause()
        {
            // Text that is not a zip maps to CorruptContainer. A missing file maps to
            // FileNotFoundError.
            File.WriteAllText(path, "this is not a zip file, only some text that is long enough to be searched");
            var error = Assert.Throws<PersistenceException>(() => Container(Key).OpenContainerAndPrepareManifest(path));
            Assert.Equal(ContainerErrorCodes.CorruptContainer, error.ContainerExceptionErrorCode);

            error = Assert.Throws<PersistenceException>(() => Container(Key).OpenContainerAndPrepareManifest(Path.Combine(dir, "missing.tax")));
            Assert.Equal(ContainerErrorCodes.FileNotFoundError, error.ContainerExceptionErrorCode);

            // SaveContainer on a container that was never opened fails with ContainerNotOpen.
            error = Assert.Throws<PersistenceException>(() => Container(Key).SaveContainer());
            Assert.Equal(ContainerErrorCodes.ContainerNotOpen, error.ContainerExceptionErrorCode);
        }
    }
}

/*
 * Tests FileManager against the shared delivery server. Each test uses a fresh application id and
 * data folder, and Publish serves random bytes as setup.msi with a chosen signature, returning the
 * FileGroup that downloads it. The tests cover a full download with progress, resuming a canceled
 * job from a new manager, rejecting a file whose hash does not match, and a 404 for a file the
 * server lacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Exceptions;
using Xunit;

namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Tests
{
    [Collection("DeliveryServer")]
    public class FileManagerTests : IDisposable
    {
        private readonly DeliveryServerFixture mServer;
        /// <summary>
        /// Braced "B" format, as ParamValidatorTests shows application ids must be.
        /// </summary>
        private readonly string mApplicationId = Guid.NewGuid().ToString("B");
        private readonly string mDataDirectory;

        public FileManagerTests(DeliveryServerFixture server)
        {
            mServer = server;
            // Per-test folder, created here and deleted in Dispose.
            mDataDirectory = ClientDirectoryUtilities.GetApplicationDataDirectory(mApplicationId);
            Directory.CreateDirectory(mDataDirectory);
        }

        public void Dispose()
        {
            Directory.Delete(mDataDirectory, true);
        }

        /// <summary>
        /// Puts content on the server as files/{package}/setup.msi and returns the group that
        /// downloads it into the package's F folder, signed with the hash of signedContent.
        /// </summary>
        private FileGroup Publish(string package, byte[] content, byte[] signedContent)
        {
            string served = Directory.CreateDirectory(Path.Combine(mServer.Root, "files", package)).FullName;
            File.WriteAllBytes(Path.Combine(served, "setup.msi"), content);
            // Hashing signedContent rather than content lets a test serve bytes that fail the
            // signature check.
            var signature = new SignatureData { Algorithm = "SHA256", Hash = Convert.ToBase64String(SHA256.Create().ComputeHash(signedContent)) };
            // Downloads land in {data folder}/{package}/F.
            return new FileGroup(Path.Combine(mDataDirectory, package, "F"), new FileContentData
            {
                ContentNetworkBaseUri = mServer.MessageServer + "files/" + package,
                FileReferences = new[] { new FileReferenceData { LocalPath = "setup.msi", FileSize = content.Length, Signature = signature } }
            });
        }

        private static byte[] RandomContent(int length)
        {
            var content = new byte[length];
            // Seeded by length, so a given length always yields the same bytes, while 1000 and 999
            // yield different ones.
            new Random(length).NextBytes(content);
            return content;
        }

        [Fact]
        public void DownloadsAFileGroupWithProgress()
        {
            byte[] content = RandomContent(300000);
            FileGroup group = Publish("pkg1", content, content);
            var manager = new FileManager(mApplicationId, new List<FileGroup> { group });
            var progress = new List<DownloadContentProgressChangedEventArgs>();
            manager.DownloadProgressChanged += (sender, e) => progress.Add(e);
            Assert.True(manager.IsDownloadNeeded);

            bool userCanceled;
            manager.DownloadFileGroupsUsingHttpClient(out userCanceled);

            Assert.False(userCanceled);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(group.Directory, "setup.msi")));
            Assert.False(manager.IsDownloadNeeded);
            // The last report must be 100 percent with zero time remaining, and more than one
            // report must arrive.
            Assert.Equal(100, progress[progress.Count - 1].ProgressPercentage);
            Assert.Equal(TimeSpan.Zero, progress[progress.Count - 1].EstimatedTimeRemaining);
            Assert.True(progress.Count > 1);
        }

        [Fact]
        public void ACanceledJobIsResumedWhereItStopped()
        {
            // The first progress report cancels the job, and the assert below requires the file to
            // be only partly written at that point.
            byte[] content = RandomContent(2000000);
            FileGroup group = Publish("pkg2", content, content);
            string file = Path.Combine(group.Directory, "setup.msi");
            var manager = new FileManager(mApplicationId, new List<FileGroup> { group });
            manager.DownloadProgressChanged += (sender, e) => manager.CancelAsync();
            // The job id lets a new manager reopen the same job later.
            string jobId = manager.GenerateNewJobId();

            bool userCanceled;
            manager.DownloadContentInForeground(mDataDirectory, jobId, true, out userCanceled);
            Assert.True(userCanceled);
            long partial = new FileInfo(file).Length;
            Assert.InRange(partial, 1, content.Length - 1);

            // Building a manager from the job id reloads the saved job.
            var resumed = new FileManager(mApplicationId, jobId);
            var percents = new List<int>();
            resumed.DownloadProgressChanged += (sender, e) => percents.Add(e.ProgressPercentage);
            Exception downloadException;
            // An unfinished job reports false. After completion, a fresh manager for the id gets
            // null, as checked at the end.
            Assert.False(resumed.FinalizeBackgroundJob(out downloadException));
            resumed.DownloadExistingJobInForeground(mDataDirectory, true, out userCanceled);

            Assert.False(userCanceled);
            Assert.Equal(content, File.ReadAllBytes(file));
            // Worked: if 500,000 of 2,000,000 bytes were kept, 500,000 * 100 / 2,000,000 = 25, so
            // the first report must be at least 25. A restart from zero would report less.
            Assert.True(percents[0] >= partial * 100 / content.Length, "fetched again from the start");
            Assert.Null(new FileManager(mApplicationId, jobId).FinalizeBackgroundJob(out downloadException));
        }

        [Fact]
        public void AFileWhoseSignatureDoesNotMatchIsRejectedAndRemoved()
        {
            // The server has 1000 bytes but the signature hashes 999 other bytes, so verification
            // fails.
            FileGroup group = Publish("pkg3", RandomContent(1000), RandomContent(999));
            var manager = new FileManager(mApplicationId, new List<FileGroup> { group });

            bool userCanceled;
            var ex = Assert.Throws<InvalidSignatureException>(() => manager.DownloadFileGroupsUsingHttpClient(out userCanceled));

            Assert.Equal(Path.Combine(group.Directory, "setup.msi"), ex.FileName);
            // The rejected file is removed from disk.
            Assert.False(File.Exists(ex.FileName));
        }

        [Fact]
        public void AFileTheServerDoesNotHaveIsADownloadExceptionWithItsStatus()
        {
            FileGroup group = Publish("pkg4", RandomContent(10), RandomContent(10));
            // The server has only setup.msi, so fetching missing.msi gets a 404.
            group.Content.FileReferences[0].LocalPath = "missing.msi";
            var manager = new FileManager(mApplicationId, new List<FileGroup> { group });

            bool userCanceled;
            var ex = Assert.Throws<DownloadException>(() => manager.DownloadFileGroupsUsingHttpClient(out userCanceled));

            Assert.Equal(404, ex.ErrorCode);
            // The client joined "files/pkg4" and "missing.msi" with one slash.
            Assert.Equal(mServer.MessageServer + "files/pkg4/missing.msi", ex.RemoteName);
        }
    }
}

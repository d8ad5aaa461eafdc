using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Exceptions;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.Core.Portable.Exceptions;
using Intuit.Jalrato.Esd.Core.Portable.Xml;

namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Specific
{
    /// <summary>
    /// The files of one FileContentData and the folder they are downloaded into. Each file is
    /// fetched from ContentNetworkBaseUri + LocalPath and stored at Directory\LocalPath.
    /// </summary>
    [Serializable]
    public class FileGroup
    {
        public FileGroup()
        {
        }

        public FileGroup(string directory, FileContentData content)
        {
            Directory = directory;
            Content = content;
        }

        public string Directory { get; set; }
        public FileContentData Content { get; set; }
    }

    public class DownloadContentProgressChangedEventArgs : EventArgs
    {
        public DownloadContentProgressChangedEventArgs(int progressPercentage, TimeSpan? estimatedTimeRemaining)
        {
            ProgressPercentage = progressPercentage;
            EstimatedTimeRemaining = estimatedTimeRemaining;
        }

        public int ProgressPercentage { get; private set; }
        public TimeSpan? EstimatedTimeRemaining { get; private set; }

        /// <summary>The file being fetched.</summary>
        public string Description { get; set; }
    }

    /// <summary>
    /// A file could not be fetched; ErrorCode is the HTTP status when the server answered.
    /// </summary>
    [Serializable]
    public class DownloadException : Exception
    {
        public DownloadException(string message, string remoteName, string localName, long bytesTransferred, int? errorCode, Exception inner)
            : base(message, inner)
        {
            RemoteName = remoteName;
            LocalName = localName;
            BytesTransferred = bytesTransferred;
            ErrorCode = errorCode;
        }

        public string RemoteName { get; private set; }
        public string LocalName { get; private set; }
        public long BytesTransferred { get; private set; }
        public int? ErrorCode { get; private set; }
    }

    /// <summary>
    /// Downloads a package's file groups over HTTP. A partly downloaded file is resumed with a
    /// range request; each finished file is checked against the hash of its SignatureData.
    /// A download job is the list of file groups, kept as Jobs\{jobId}.xml in the application's
    /// persistent store until it finishes, so that a later FileManager(applicationId, jobId)
    /// can resume it.
    /// </summary>
    public class FileManager
    {
        private static readonly ClientLogger sLog = ClientLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string mApplicationId;
        private string mJobId;
        private List<FileGroup> mFileGroups;
        private volatile bool mCancel;

        public event EventHandler<DownloadContentProgressChangedEventArgs> DownloadProgressChanged;

        public FileManager(string applicationId, List<FileGroup> fileGroups)
        {
            mApplicationId = applicationId;
            mFileGroups = fileGroups;
        }

        /// <summary>
        /// Attaches to an existing job; an unknown job has no files.
        /// </summary>
        public FileManager(string applicationId, string jobId)
        {
            mApplicationId = applicationId;
            mJobId = jobId;
            mFileGroups = ReadJob(ClientDirectoryUtilities.GetApplicationDataDirectory(applicationId));
        }

        public bool IsDownloadNeeded
        {
            get { return Files().Any(f => !IsComplete(f.Item1, f.Item3)); }
        }

        public string GenerateNewJobId()
        {
            return Guid.NewGuid().ToString("B");
        }

        public void CancelAsync()
        {
            mCancel = true;
        }

        public void DownloadFileGroupsUsingHttpClient(out bool userCanceled)
        {
            Download(out userCanceled);
        }

        public void DownloadContentInForeground(string persistentStoreDirectory, bool demoteOnCancel, out bool userCanceled)
        {
            DownloadContentInForeground(persistentStoreDirectory, GenerateNewJobId(), demoteOnCancel, out userCanceled);
        }

        public void DownloadContentInForeground(string persistentStoreDirectory, string jobId, bool demoteOnCancel, out bool userCanceled)
        {
            mJobId = jobId;
            string jobFile = JobFile(persistentStoreDirectory);
            Directory.CreateDirectory(Path.GetDirectoryName(jobFile));
            File.WriteAllText(jobFile, XmlSerializer.ToXml(mFileGroups.ToArray()));
            DownloadJob(persistentStoreDirectory, demoteOnCancel, out userCanceled);
        }

        public void DownloadExistingJobInForeground(string persistentStoreDirectory, bool demoteOnCancel, out bool userCanceled)
        {
            mFileGroups = ReadJob(persistentStoreDirectory);
            if (mFileGroups == null)
            {
                throw new UnknownDownloadException("The download job " + mJobId + " does not exist");
            }
            DownloadJob(persistentStoreDirectory, demoteOnCancel, out userCanceled);
        }

        /// <summary>
        /// Nothing transfers in the background here (see Bits.ElevatedBitsFileTransferorProxy):
        /// an unknown job gives null, a job whose files are all present is finished (true) and
        /// ended, any other job is still to be downloaded (false).
        /// </summary>
        public bool? FinalizeBackgroundJob(out Exception downloadException)
        {
            downloadException = null;
            if (mFileGroups == null)
            {
                return null;
            }
            if (IsDownloadNeeded)
            {
                return false;
            }
            CancelBackgroundDownloadJob();
            return true;
        }

        /// <summary>
        /// Ends the job; the files fetched so far stay and are resumed by a later download.
        /// </summary>
        public void CancelBackgroundDownloadJob()
        {
            File.Delete(JobFile(ClientDirectoryUtilities.GetApplicationDataDirectory(mApplicationId)));
        }

        public void GetJobProgress(string persistentStoreDirectory, out int percentDownloaded, out TimeSpan? estimatedTimeRemaining)
        {
            mFileGroups = ReadJob(persistentStoreDirectory);
            GetDownloadEstimate(out percentDownloaded, out estimatedTimeRemaining);
        }

        /// <summary>
        /// The share of the content already on disk, and the time the rest takes at the speed of
        /// the network adapter (null when that speed is unknown).
        /// </summary>
        public void GetDownloadEstimate(out int percentDownloaded, out TimeSpan? estimatedTimeRemaining)
        {
            long total = 0, present = 0;
            foreach (var file in Files())
            {
                total += file.Item3.FileSize;
                present += File.Exists(file.Item1) ? Math.Min(new FileInfo(file.Item1).Length, file.Item3.FileSize) : 0;
            }
            percentDownloaded = ProgressUtilities.CalculatePercentage(present, total);
            long speed = OSUtilities.NetworkSpeedInBytesPerSecond;
            estimatedTimeRemaining = speed > 0 ? TimeSpan.FromSeconds((total - present) / (double)speed) : (TimeSpan?)null;
        }

        /// <summary>
        /// A canceled job stays for a later resume only when it is demoted; otherwise it ends.
        /// </summary>
        private void DownloadJob(string persistentStoreDirectory, bool demoteOnCancel, out bool userCanceled)
        {
            Download(out userCanceled);
            if (!userCanceled || !demoteOnCancel)
            {
                File.Delete(JobFile(persistentStoreDirectory));
            }
        }

        private string JobFile(string persistentStoreDirectory)
        {
            return Path.Combine(persistentStoreDirectory, "Jobs", mJobId + ".xml");
        }

        private List<FileGroup> ReadJob(string persistentStoreDirectory)
        {
            string jobFile = JobFile(persistentStoreDirectory);
            return File.Exists(jobFile) ? ((FileGroup[])XmlSerializer.FromXml(new FileGroup[0], File.ReadAllText(jobFile))).ToList() : null;
        }

        /// <summary>(local path, url, reference) of every file of every group.</summary>
        private IEnumerable<Tuple<string, string, FileReferenceData>> Files()
        {
            return from g in mFileGroups ?? new List<FileGroup>()
                   from f in g.Content.FileReferences ?? new FileReferenceData[0]
                   select Tuple.Create(Path.Combine(g.Directory, f.LocalPath.Replace('\\', Path.DirectorySeparatorChar)),
                       g.Content.ContentNetworkBaseUri.TrimEnd('/') + "/" + f.LocalPath.Replace('\\', '/'), f);
        }

        private static bool IsComplete(string path, FileReferenceData file)
        {
            return File.Exists(path) && new FileInfo(path).Length == file.FileSize;
        }

        private void Download(out bool userCanceled)
        {
            userCanceled = false;
            var files = Files().ToList();
            long total = files.Sum(f => f.Item3.FileSize), done = 0, fetched = 0;
            var watch = Stopwatch.StartNew();
            int lastPercent = -1;
            foreach (var file in files)
            {
                string path = file.Item1, url = file.Item2;
                if (IsComplete(path, file.Item3))
                {
                    done += file.Item3.FileSize;
                    continue;
                }
                sLog.Debug("Downloading " + url + " to " + path);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                long present = File.Exists(path) ? new FileInfo(path).Length : 0;
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.UserAgent = NetworkUtilities.GetAlsaRiorUserAgentText();
                if (present > 0 && present < file.Item3.FileSize)
                {
                    request.AddRange(present);
                }
                long transferred = 0;
                try
                {
                    using (var response = (HttpWebResponse)request.GetResponse())
                    using (var input = response.GetResponseStream())
                    using (var output = new FileStream(path, response.StatusCode == HttpStatusCode.PartialContent ? FileMode.Append : FileMode.Create))
                    {
                        done += response.StatusCode == HttpStatusCode.PartialContent ? present : 0;
                        var buffer = new byte[65536];
                        int read;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            transferred += read;
                            done += read;
                            fetched += read;
                            if (mCancel)
                            {
                                sLog.Info("Download canceled");
                                userCanceled = true;
                                return;
                            }
                            int percent = ProgressUtilities.CalculatePercentage(done, total);
                            if (percent != lastPercent)
                            {
                                lastPercent = percent;
                                OnProgressChanged(percent, TimeSpan.FromTicks((long)(watch.Elapsed.Ticks * (double)(total - done) / fetched)), url);
                            }
                        }
                    }
                }
                catch (WebException ex)
                {
                    var response = ex.Response as HttpWebResponse;
                    throw new DownloadException(ex.Message, url, path, transferred, response == null ? (int?)null : (int)response.StatusCode, ex);
                }
                if (!SignatureMatches(path, file.Item3.Signature))
                {
                    File.Delete(path);
                    throw new InvalidSignatureException(path);
                }
            }
        }

        private void OnProgressChanged(int percent, TimeSpan? remaining, string description)
        {
            EventHandler<DownloadContentProgressChangedEventArgs> handler = DownloadProgressChanged;
            if (handler != null)
            {
                handler(this, new DownloadContentProgressChangedEventArgs(percent, remaining) { Description = description });
            }
        }

        /// <summary>
        /// True when the file's digest, computed with the signature's algorithm (SHA256 when it
        /// names none), equals its Base64 Hash. A file without a signature hash passes.
        /// </summary>
        internal static bool SignatureMatches(string path, SignatureData signature)
        {
            if (signature == null || string.IsNullOrEmpty(signature.Hash))
            {
                return true;
            }
            using (var algorithm = HashAlgorithm.Create(signature.Algorithm ?? "SHA256"))
            using (var stream = File.OpenRead(path))
            {
                return Convert.ToBase64String(algorithm.ComputeHash(stream)) == signature.Hash;
            }
        }
    }
}

/*
 * Checks the client's folder layout and logging. An application folder sits directly under the
 * data folder, named so its id can be read back, with content under Content/domain/name/version.
 * ClientLogger writes errors with exceptions and method-entry lines into the process log file in
 * the log folder.
 */
using System;
using System.IO;
using Intuit.Jalrato.Esd.Client.Common.Logging;
using Intuit.Jalrato.Esd.Client.Common.Utilities;
using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Xunit;

namespace Intuit.Jalrato.Esd.Client.Common.Tests
{
    public class ClientFolderAndLogTests
    {
        [Fact]
        public void ApplicationFoldersLiveInTheDataFolderUnderTheirId()
        {
            // A fresh id, so no folder exists yet and the lookup below returns null.
            string appId = Guid.NewGuid().ToString("B");
            string data = ClientDirectoryUtilities.GetDataFileDirectory();
            Assert.True(Directory.Exists(data));
            string appDirectory = ClientDirectoryUtilities.GetApplicationDataDirectory(appId);
            // Application folders are direct children of the data folder.
            Assert.Equal(data, Path.GetDirectoryName(appDirectory));
            Assert.Null(ClientDirectoryUtilities.FindApplicationDataDirectory(appId));

            // The folder is found only after InitializeFileDirectory creates it, and finally
            // removes it again.
            ClientDirectoryUtilities.InitializeFileDirectory(appDirectory);
            try
            {
                Assert.Equal(appDirectory, ClientDirectoryUtilities.FindApplicationDataDirectory(appId));
                // A trailing separator still yields the id.
                Assert.Equal(appId, ClientDirectoryUtilities.GetApplicationIdFromApplicationDirectory(appDirectory + Path.DirectorySeparatorChar));
                var target = new DeliveryTargetData { Domain = "DALVEVIK", Name = "Tax", Version = "2019", Platform = "Windows" };
                // Platform is not part of the content path.
                Assert.Equal(Path.Combine(appDirectory, "Content", "DALVEVIK", "Tax", "2019"), ClientDirectoryUtilities.GetContentFileDirectory(appId, target));
            }
            finally
            {
                Directory.Delete(appDirectory, true);
            }
        }

        [Fact]
        public void LoggersWriteToTheProcessLogFileInTheLogFolder()
        {
            ClientLogger log = ClientLogger.GetInstance(typeof(ClientFolderAndLogTests));
            string marker = Guid.NewGuid().ToString();
            log.Error("install failed " + marker, new InvalidOperationException("disk full"));
            // Method logs "Entering Class.Method(args)" with the given arguments.
            log.Method(typeof(ClientFolderAndLogTests).GetMethod("LoggersWriteToTheProcessLogFileInTheLogFolder"), marker);

            Assert.Equal(ClientDirectoryUtilities.GetLogFileDirectory(), Path.GetDirectoryName(ClientLogger.LogFile));
            string text;
            // FileShare.ReadWrite lets the file be read while the logger holds it open for
            // writing.
            using (var reader = new StreamReader(new FileStream(ClientLogger.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                text = reader.ReadToEnd();
            }
            // Line format: level, the logger type's full name, " - ", then the message. The
            // exception text follows.
            Assert.Contains("ERROR " + typeof(ClientFolderAndLogTests).FullName + " - install failed " + marker, text);
            Assert.Contains("System.InvalidOperationException: disk full", text);
            Assert.Contains("Entering ClientFolderAndLogTests.LoggersWriteToTheProcessLogFileInTheLogFolder(" + marker + ")", text);
        }
    }
}

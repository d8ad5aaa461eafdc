/*
 * Tests BackgroundWorkerQueue and the folder helpers. The queue must run work items in order and
 * pass each result or exception to its callback. Folder macros are replaced, and
 * EnsureFolderPermissions creates a missing folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Intuit.Dalvevik.Map.SystemFix;
using Xunit;

namespace Intuit.Dalvevik.Map.Tests
{
    public class RuntimeTests
    {
        [Fact]
        public void QueuedWorkRunsInOrderAndHandsOnItsFailure()
        {
            var queue = new BackgroundWorkerQueue();
            var done = new List<string>();
            // The count of 2 waits for both completion callbacks.
            var finished = new CountdownEvent(2);
            Exception failure = null;
            // The first item sleeps for 100 ms, yet the second is still added after it, so the
            // queue runs items one after another.
            queue.QueueWorkerItem<string, bool>(name => { Thread.Sleep(100); lock (done) done.Add(name); return true; }, "first", (ok, error) => finished.Signal());
            // An exception thrown by the work is passed to the callback's error argument.
            queue.QueueWorkerItem<string, bool>(name => { lock (done) done.Add(name); throw new IOException("disk"); }, "second", (ok, error) => { failure = error; finished.Signal(); });

            // The 5-second limit makes a stuck queue fail the test instead of hanging it.
            Assert.True(finished.Wait(5000));
            Assert.Equal(new[] { "first", "second" }, done);
            Assert.IsType<IOException>(failure);
        }

        [Fact]
        public void FolderMacrosAreReplaced()
        {
            string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Assert.Equal(Path.Combine(personal, "Returns"), FolderMapperStrategy.ReplaceMacroFolder("%Personal%" + Path.DirectorySeparatorChar + "Returns"));
            // An unknown macro is left as it is.
            Assert.Equal("%NoSuchMacro%", FolderMapperStrategy.ReplaceMacroFolder("%NoSuchMacro%"));

            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "new");
            // The random parent folder does not exist either, so both levels get created, and an
            // empty string is returned.
            Assert.Equal(string.Empty, FolderPermissions.EnsureFolderPermissions(folder));
            Assert.True(Directory.Exists(folder));
            Directory.Delete(Path.GetDirectoryName(folder), true);
        }
    }
}

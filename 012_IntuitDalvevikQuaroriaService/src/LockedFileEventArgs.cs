/*
 * Carries a message and error code as event data, plus optionally the locked file's name, its full
 * path and a shutdown flag; every value is set once by a constructor and then exposed through
 * read-only properties.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service
{
    public class LockedFileEventArgs : System.EventArgs
    {
        private string myMessage = string.Empty;
        private int myErrorCode;

        private string myLockedFile = string.Empty;
        private string myLockedFileWithPath = string.Empty;
        private bool myShutdownTurboTax;

        /// <summary>
        /// This form leaves both file strings empty rather than null, and the shutdown flag false,
        /// because of the field initializers.
        /// </summary>
        public LockedFileEventArgs(string message, int errorCode)
        {
            myMessage = message;
            myErrorCode = errorCode;
        }

        /// <summary>
        /// Passing null for either file string overrides the empty default, so that property then
        /// returns null.
        /// </summary>
        public LockedFileEventArgs(string message, int errorCode, string lockedFile, string lockedFileWithPath, bool shutdownTurboTax)
        {
            myMessage = message;
            myErrorCode = errorCode;

            myLockedFile = lockedFile;
            myLockedFileWithPath = lockedFileWithPath;
            myShutdownTurboTax = shutdownTurboTax;
        }

        public string Message
        {
            get { return myMessage; }
        }

        public int ErrorCode
        {
            get { return myErrorCode; }
        }

        public string LockedFile
        {
            get { return myLockedFile; }
        }

        public string LockedFileWithPath
        {
            get { return myLockedFileWithPath; }
        }

        public bool ShutdownTurboTax
        {
            get { return myShutdownTurboTax; }
        }

    }
}

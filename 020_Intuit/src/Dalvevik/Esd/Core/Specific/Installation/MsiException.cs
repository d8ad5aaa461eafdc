/*
 * Installer exception that carries a Windows Installer error code and, optionally, a readable
 * description. The description comes either from the system message table through FormatMessage in
 * ExtractErrorDescription, or from formatting an MSI error record through
 * MsiInterop.MsiFormatRecord. Message appends the code to the base text. GetObjectData and the
 * serialization constructor together carry both extra fields across serialization.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using Intuit.Tax.Installers.Setup;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    [global::System.Serializable()]
    public class MsiException : InstallerException
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint FormatMessage(uint dwFlags, IntPtr lpSource,
           uint dwMessageId, uint dwLanguageId, out IntPtr lpBuffer, uint nSize, string[] Arguments);

        /// <summary>
        /// Nullable so that constructors taking no code leave it unset; ErrorCode then reports 0.
        /// </summary>
        private uint? mErrorCode;
        private string mErrorDescription;
        
        #region Constructors

        public MsiException()
        {
        }

        public MsiException(string message)
            : base(message)
        {
        }

        public MsiException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These keys must match the names written in GetObjectData, or deserialization fails
            // on the missing entry.
            mErrorDescription = info.GetString("mErrorDescription");
            mErrorCode = (uint?)info.GetValue("mErrorCode", typeof(uint?));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("mErrorDescription", mErrorDescription);
            info.AddValue("mErrorCode", mErrorCode);

            base.GetObjectData(info, context);
        }

        public MsiException(uint errorCode, string message, bool extractErrorDetails) : base(message)
        {
            mErrorCode = errorCode;

            // When this is false, ErrorDescription stays null.
            if (extractErrorDetails)
            {
                mErrorDescription = ExtractErrorDescription(errorCode);
            }
        }

        public MsiException(UInt32 msiErrorCode, string message) : base(message)
        {
            this.ErrorCode = msiErrorCode;
        }

        public MsiException(UInt32 msiErrorCode, IntPtr inContextMessageRecord) : base("")
        {
            this.ErrorCode = msiErrorCode;

            // Starting with a size of 0 makes the first call report the needed length through
            // errorMessageSize instead of formatting the text.
            int errorMessageSize = 0;
            StringBuilder errorMessage = new StringBuilder(errorMessageSize);


            uint formatResult = MsiInterop.MsiFormatRecord(IntPtr.Zero, inContextMessageRecord, errorMessage, ref errorMessageSize);

            if (formatResult == MsiInterop.ERROR_MORE_DATA)
            {
                // The reported length excludes the terminating null, so one is added: a
                // 40-character text needs a 41-character buffer.
                errorMessageSize = errorMessageSize + 1;
                errorMessage.EnsureCapacity(errorMessageSize);

                formatResult = MsiInterop.MsiFormatRecord(IntPtr.Zero, inContextMessageRecord, errorMessage, ref errorMessageSize);
            }

            if (formatResult != MsiInterop.ERROR_SUCCESS)
            {
                // Any other result throws a plain InstallerException from inside this constructor,
                // so the MsiException being built is never produced.
                throw new InstallerException(string.Format("MSI MsiFormatRecord failed with error {0}", formatResult));
            }

            mErrorDescription = errorMessage.ToString();
        }

        #endregion

        #region Properties

        public override string Message
        {
            get
            {
                string message = string.Empty;

                if (!string.IsNullOrEmpty(base.Message))
                {
                    message = base.Message;
                }

                // For example, a base text of "Patch failed" and code 1603 give "Patch failed
                // Microsoft Installer error: 1603," once line breaks become spaces and the
                // trailing space is trimmed; with an empty base text the leading space is trimmed
                // as well.
                message += " Microsoft Installer error: " + this.ErrorCode + ", ";
               
                message = message.Replace("\r\n", " ");

                return message.Trim();
            }
        }


        public uint ErrorCode
        {
            get
            {
                if (mErrorCode.HasValue)
                {
                    return mErrorCode.Value;
                }
                else
                {
                    return 0;
                }
            }
            set { mErrorCode = value; }
        }

        public string ErrorDescription
        {
            get { return mErrorDescription; }
        }

        #endregion

        public static string ExtractErrorDescription(uint error)
        {
            string errorDescription = string.Empty;

            try
            {
                // The three values are OR'd into dwFlags. nSize is 0, and the text comes back in a
                // buffer returned through lpBuffer, which is freed after it is copied.
                uint source = 0x1000;
                uint lang = 0x200;
                uint allocateBufferSize = 0x100;

                IntPtr lpBuffer;

                uint formatMessageResult = FormatMessage(source | allocateBufferSize | lang, IntPtr.Zero,
                        error, 0, out lpBuffer, 0, null);

                // A zero return means no text was produced; the Win32 error code is written into
                // the returned description instead of being thrown.
                if (formatMessageResult == 0)
                {
                    // failed - call Marshal.GetLastWin32Error to get the last error code
                    int lastError = Marshal.GetLastWin32Error();

                    errorDescription = "Failed retrieving error message. FormatMessage failed with error code: "
                        + lastError + ".";
                }
                else if (lpBuffer == IntPtr.Zero)
                {
                    errorDescription = "Error description not found.";
                }
                else
                {
                    errorDescription = Marshal.PtrToStringAuto(lpBuffer);
                    errorDescription = errorDescription.Replace("\r\n", "");
                    // Passing null as the replacement removes that sentence wherever it appears.
                    errorDescription = errorDescription.Replace("For more information contact your patch vendor.", null);

                    Marshal.FreeHGlobal(lpBuffer);
                }
            }
            catch
            {
                // Any exception, including one from a failed interop call, becomes a description
                // string, so this method never throws and always returns text.
                errorDescription = "Could not extract error description for '" + error + "'";
            }
            return errorDescription;
        }        
    }
}

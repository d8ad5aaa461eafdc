using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Runtime.InteropServices.ComTypes;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    /// <summary>
    /// Raw bindings to msi.dll. Functions with a pcch parameter take a buffer length in characters,
    /// excluding the null terminator, and return ERROR_MORE_DATA with the required length when the
    /// buffer is too small.
    /// </summary>
    internal static class MsiInterop
    {
        /// <summary>
        /// Value for reserved DWORD parameters, which must be zero.
        /// </summary>
        internal readonly static int DW_RESERVED = 0;

        internal enum MSIOPENPACKAGEFLAGS
        {
            /// <summary>
            /// Creates the engine without regard to the product's installed state on this machine.
            /// </summary>
            MSIOPENPACKAGEFLAGS_IGNOREMACHINESTATE = 1
        }

        /// <summary>
        /// INSTALLLEVEL_DEFAULT keeps the package's authored level. INSTALLLEVEL_MAXIMUM installs
        /// every feature.
        /// </summary>
        internal enum MsiInstallLevel
        {
            INSTALLLEVEL_DEFAULT = 0,
            INSTALLLEVEL_MINIMUM = 1,
            INSTALLLEVEL_MAXIMUM = 0xFFFF
        }

        /// <summary>
        /// Negative values are status results. Zero and up are feature or component states.
        /// </summary>
        internal enum MsiInstallState
        {
            /// <summary>
            /// Feature state not available.
            /// </summary>
            INSTALLSTATE_NOTUSED = -7,

            /// <summary>
            /// Configuration data corrupt.
            /// </summary>
            INSTALLSTATE_BADCONFIG = -6,

            /// <summary>
            /// Installation suspended or in progress.
            /// </summary>
            INSTALLSTATE_INCOMPLETE = -5,

            /// <summary>
            /// Run from source, source is unavailable.
            /// </summary>
            INSTALLSTATE_SOURCEABSENT = -4,

            /// <summary>
            /// Returned when the buffer size is <see langword="null"/>.
            /// </summary>
            INSTALLSTATE_MOREDATA = -3,

            /// <summary>
            /// Invalid function argument.
            /// </summary>
            INSTALLSTATE_INVALIDARG = -2,

            /// <summary>
            /// Unrecognized product or feature.
            /// </summary>
            INSTALLSTATE_UNKNOWN = -1,
            INSTALLSTATE_BROKEN = 0,
            INSTALLSTATE_ADVERTISED = 1, /* advertised feature */
            /// <summary>
            /// This shares value 1 with INSTALLSTATE_ADVERTISED, so converting 1 back to text may
            /// give either name.
            /// </summary>
            INSTALLSTATE_REMOVED = 1, /* component being removed (action state, not settable) */
            INSTALLSTATE_ABSENT = 2, /* uninstalled (or action state absent but clients remain) */
            INSTALLSTATE_LOCAL = 3, /* installed on local drive */
            INSTALLSTATE_SOURCE = 4, /* run from source, CD or net */
            INSTALLSTATE_DEFAULT = 5 /* use default, local or source */
        }

        internal enum MsiInstallType
        {
            Default,
            NetworkImage,
            SingleInstance
        }

        /// <summary>
        /// These are bit values, so contexts can be combined. For example, 7 covers all three.
        /// </summary>
        internal enum MsiInstallContext
        {
            /// <summary>
            /// The context of the current user could be managed or unmanaged.
            /// </summary>
            UserManaged = 1,

            /// <summary>
            /// The context of the current user is unmanaged.
            /// </summary>
            UserUnmanaged = 2,

            /// <summary>
            /// The context is all users.
            /// </summary>
            Machine = 4
        }

        /// <summary>
        /// These are bit values used to pick which kind of source an operation applies to.
        /// </summary>
        internal enum MsiSourceType
        {
            MSISOURCETYPE_UNKNOWN = 0, /* unknown update source type */
            MSISOURCETYPE_NETWORK = 1, /* network update source type */
            MSISOURCETYPE_URL = 2, /* URL update source type */
            MSISOURCETYPE_MEDIA = 4 /* DiskId/Volume Label update source type */
        }

        internal enum MsiCodeType
        {
            /// <summary>
            /// The patch value sets bit 30, which marks the code as a patch rather than a product.
            /// </summary>
            MSICODE_PRODUCT = 0x00000000,
            MSICODE_PATCH = 0x40000000
        }

        /// <summary>
        /// Each message flag equals 1 shifted by the top byte of the matching MsiInstallMessage.
        /// For example, FilesInUse 0x05000000 gives 1 &lt;&lt; 5 = 0x20.
        /// </summary>
        [Flags]
        internal enum MsiInstallLogMode : uint
        {
            None = 0x00000000,
            FatalExit = 0x00000001,
            Error = 0x00000002,
            Warning = 0x00000004,
            User = 0x00000008,
            Info = 0x00000010,
            ResolveSource = 0x00000040,
            OutOfDiskSpace = 0x00000080,
            ActionStart = 0x00000100,
            ActionData = 0x00000200,
            CommonData = 0x00000800,
            /// <summary>
            /// PropertyDump shares value 0x400 with Progress, so setting either sets both.
            /// </summary>
            PropertyDump = 0x00000400,
            /// <summary>
            /// Verbose shares 0x1000 with Initialize, and ExtraDebug shares 0x2000 with Terminate.
            /// </summary>
            Verbose = 0x00001000,
            ExtraDebug = 0x00002000,
            Progress = 0x00000400,
            Initialize = 0x00001000,
            Terminate = 0x00002000,
            ShowDialog = 0x00004000,
            FilesInUse       = 0x00000020,
            /// <summary>
            /// 0x19000000 shifted right by 24 is 25, giving 1 &lt;&lt; 25.
            /// </summary>
            RMFilesInUse = 0x02000000,
            /// <summary>
            /// Info, FilesInUse, ResolveSource, OutOfDiskSpace, Initialize, Terminate and
            /// RMFilesInUse are not part of this set, so handlers filtered with it never receive
            /// them.
            /// </summary>
            ExternalUI =
                FatalExit | Error | Warning | User | ActionStart |
                ActionData | Progress | CommonData | ShowDialog
        }

        [Flags]
        internal enum MsiInstallLogAttributes : uint
        {
            /// <summary>
            /// These can be OR'd together. Append keeps an existing log file instead of overwriting
            /// it.
            /// </summary>
            Append = 1,
            FlushEachLine = 2
        }

        /// <summary>
        /// These filters are bit values, and MSIPATCHSTATE_ALL sets every defined state bit.
        /// </summary>
        internal enum MsiInstallPatchStateFilter : uint
        {
            /// <summary>
            /// Enumerates patches that the product considers to be applied.
            /// </summary>
            MSIPATCHSTATE_APPLIED = 0x00000001,
            /// <summary>
            /// Enumerates patches that are superseded by other patches.
            /// </summary>
            MSIPATCHSTATE_SUPERSEDED = 0x00000002,
            /// <summary>
            /// Enumerates patches that are considered obsolete.
            /// </summary>
            MSIPATCHSTATE_OBSOLETED = 0x00000004,
            /// <summary>
            /// Enumerates patches that are registered.
            /// </summary>
            MSIPATCHSTATE_REGISTERED = 0x00000008,
            /// <summary>
            /// Enumerates patches in any state.
            /// </summary>
            MSIPATCHSTATE_ALL = 0x0000000F
        }

        /// <summary>
        /// Property IDs read from a package's summary information stream.
        /// </summary>
        internal enum PROPID
        {
            PID_UNKNOWN = -1,
            PID_DICTIONARY = 0, // Pointer to the Name Table available in VT_DICTIONARY
            PID_CODEPAGE = 1, // Codepage available in VT_I2
            PID_TITLE = 2, // Language Independent FIXED "Title" available in VT_LPSTR
            PID_SUBJECT = 3, // Ignored
            PID_AUTHOR = 4, // Ignored
            PID_KEYWORDS = 5, // Keywords, Used
            PID_COMMENTS = 6, // Ignored
            PID_TEMPLATE = 7, // Platform;Language, Used
            PID_LASTAUTHOR = 8, // Ignored
            PID_REVNUMBER = 9, // Generated Package Code, Must Be Unique
            PID_EDITTIME = 10, // Ignored
            PID_LASTPRINTED = 11, // Ignored
            PID_CREATE_DTM = 12, // Ignored
            PID_LASTSAVE_DTM = 13, // Ignored
            PID_PAGECOUNT = 14, // Should be 100 for compatibility reasons
            PID_WORDCOUNT = 15, // 0=long names, 1=short names, 2=compressed, 4 = admin
            PID_CHARCOUNT = 16, // Source compression:  0=uncompressed, 2=compressed
            PID_THUMBNAIL = 17, // Ignored
            PID_APPNAME = 18, // Name of the Word file if any that was used to create this database
            PID_SECURITY = 19, // 0=none needed, 2=read only recommended, 4=read only enforced
        }

        /// <summary>
        /// The message type sits in the top byte of the value. The lower bits carry other flags, so
        /// mask with CrackMessageType before comparing.
        /// </summary>
        internal enum MsiInstallMessage : long 
        { 
            /// <summary>
            ///  terminate immediately
            /// </summary>
            FatalExit     = 0x00000000,
            
            /// <summary>
            ///  show error message
            /// </summary>
            Error         = 0x01000000, 
            
            /// <summary>
            ///  show warning message
            /// </summary>
            Warning       = 0x02000000,
            
            /// <summary>
            ///  user request message (action/string cancel)
            /// </summary>
            User          = 0x03000000,
            /// <summary>
            /// informative message for log
            /// </summary>
            Info          = 0x04000000, 
            
            /// <summary>
            /// list of files in use that need to be replaced
            /// </summary>
            FilesInUse    = 0x05000000, 

            /// <summary>
            /// request to determine a valid source location
            /// </summary>
            ResolveSource = 0x06000000,
             
            /// <summary>
            /// insufficient disk space message
            /// </summary>
            OutOfDiskSpace= 0x07000000, 
            
            /// <summary>
            /// start of action: action name &amp; description
            /// </summary>
            ActionStart   = 0x08000000, 

            /// <summary>
            /// formatted data associated with individual action item
            /// </summary>
            ActionData    = 0x09000000,
             
            /// <summary>
            /// progress gauge info: units so far, total
            /// </summary>
            Progress      = 0x0A000000, 
            
            /// <summary>
            /// product info for log start
            /// </summary>
            CommonData    = 0x0B000000, 

            /// <summary>
            /// sent prior to UI initialization, no string data
            /// </summary>
            Initialize    = 0x0C000000, 
             
            /// <summary>
            /// sent after UI termination, no string data
            /// </summary>
            Terminate     = 0x0D000000,

            /// <summary>
            /// sent prior to display or authored dialog or wizard
            /// </summary>
            ShowDialog    = 0x0E000000, 
             
            /// <summary>
            /// list of in-use files that are still running.  Ref-counted apps should remain installed
            /// </summary>
            RMFilesInUse  = 0x19000000
        }

        /// <summary>
        /// The native side keeps only a function pointer. The delegate instance must stay
        /// referenced for as long as it is registered, or the garbage collector may free it and a
        /// later callback will fail.
        /// </summary>
        internal delegate int MsiInstallUIHandler(IntPtr context, uint messageType,
            [MarshalAs(UnmanagedType.LPTStr)] string message);

        /// <summary>
        /// Receives a record handle owned by the installer, valid only for the duration of the
        /// callback.
        /// </summary>
        internal delegate int MsiInstallUIRecordHandler(IntPtr context, uint messageType, IntPtr hRecord);

        /// <summary>
        /// Values up to Full are base levels. 0x20, 0x40, 0x80 and 0x100 are modifiers to OR onto a
        /// base level.
        /// </summary>
        internal enum MsiInstallUILevel : uint
        {
            NoChange = 0,
            Default = 1,
            None = 2,
            Basic = 3,
            Reduced = 4,
            Full = 5,
            EndDialog = 0x80,
            ProgressOnly = 0x40,
            HideCancel = 0x20,
            SourceResOnly = 0x100
        }

        internal static readonly uint ERROR_SUCCESS = 0;
        /// <summary>
        /// 1641 and 3010 both report success, with a reboot either started or still needed.
        /// </summary>
        internal static readonly uint ERROR_SUCCESS_REBOOT_INITIATED = 1641;
        internal static readonly uint ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
        /// <summary>
        /// Returned when a supplied buffer is too small. The length argument then holds the size
        /// needed.
        /// </summary>
        internal static readonly uint ERROR_MORE_DATA = 234;
        /// <summary>
        /// Ends an enumeration by index, such as MsiEnumPatchesEx.
        /// </summary>
        internal static readonly uint ERROR_NO_MORE_ITEMS = 259;
        internal static readonly uint ERROR_INSTALL_USEREXIT = 1602;
        internal static readonly uint ERROR_UNKNOWN_PRODUCT = 1605;
        internal static readonly uint ERROR_UNKNOWN_PATCH = 1647;

        /// <summary>
        /// Keeps only the top byte, where the message type is encoded.
        /// </summary>
        private const uint MessageTypeMask = 0xFF000000;

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiInstallProduct([MarshalAs(UnmanagedType.LPTStr)] string szPackagePath,
            [MarshalAs(UnmanagedType.LPTStr)] string szCommandLine);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiConfigureProduct([MarshalAs(UnmanagedType.LPTStr)] string szProduct,
            MsiInstallLevel iInstallLevel, MsiInstallState eInstallState);

        /// <summary>
        /// Unlike MsiConfigureProduct, this also accepts a property command line.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiConfigureProductEx(string szProduct, MsiInstallLevel iInstallLevel, MsiInstallState eInstallState, string szCommandLine);

        /// <summary>
        /// This requires a null reserved value, normally DW_RESERVED.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiExtractPatchXMLData(
            [MarshalAs(UnmanagedType.LPTStr)] string szPatchPath,
            Int32 dwReserved,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder szXMLData,
            ref Int32 pcchXMLData);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiGetPatchInfoEx(
            [MarshalAs(UnmanagedType.LPTStr)] string szPatchCode,
            [MarshalAs(UnmanagedType.LPTStr)] string szProductCode,
            [MarshalAs(UnmanagedType.LPTStr)] string szUserSid,
            MsiInstallContext dwContext,
            [MarshalAs(UnmanagedType.LPTStr)] string szProperty,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpValue, ref int pcchValue);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern MsiInstallUILevel MsiSetInternalUI(MsiInstallUILevel level, ref IntPtr parentWindow);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern MsiInstallUIHandler MsiSetExternalUI(
            [MarshalAs(UnmanagedType.FunctionPtr)] MsiInstallUIHandler handler, MsiInstallLogMode filter,
            IntPtr context);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiApplyPatch(string szPatchPath, string szInstallPackage,
            MsiInstallType eInstallType, string szCommandLine);

        /// <summary>
        /// szPatchPackages is a semicolon-delimited list of patch paths.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiApplyMultiplePatches(string szPatchPackages, string szProductCode, string szPropertiesList);

        /// <summary>
        /// szPatchList is a semicolon-delimited list of patch codes or paths.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiRemovePatches(string szPatchList, string szProductCode, MsiInstallType eUninstallType, string szPropertyList);

        /// <summary>
        /// pPatchInfo points to unmanaged memory holding cPatchInfo sequence-info structures. The
        /// caller allocates it and reads the results back from it.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiDeterminePatchSequence(
            [MarshalAs(UnmanagedType.LPTStr)] String szProductCode,
            [MarshalAs(UnmanagedType.LPTStr)] String szUserSid,
            MsiInstallContext dwContext,
            Int32 cPatchInfo,
            IntPtr pPatchInfo);

        /// <summary>
        /// The returned record handle belongs to the caller and must be closed with MsiCloseHandle.
        /// It may be zero when no error record exists.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr MsiGetLastErrorRecord();

        /// <summary>
        /// Passing IntPtr.Zero for hDatabase opens the summary by path. The returned handle must be
        /// closed with MsiCloseHandle.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiGetSummaryInformation(
            IntPtr hDatabase,
            [MarshalAs(UnmanagedType.LPTStr)] string szPackagePath,
            UInt32 uiUpdateCount,
            ref IntPtr phSummaryInfo);

        /// <summary>
        /// type receives the property's data type, which shows whether intValue, fileTime or the
        /// string buffer holds the result.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern UInt32 MsiSummaryInfoGetProperty(
            IntPtr summaryInfo,
            PROPID id,
            ref Int32 type,
            ref Int32 intValue,
            ref System.Runtime.InteropServices.ComTypes.FILETIME fileTime,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpValueBuf,
            ref Int32 pcchValueBuf);

        /// <summary>
        /// The package handle belongs to the caller and must be closed with MsiCloseHandle.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiOpenPackage(
            [MarshalAs(UnmanagedType.LPTStr)] string szPackagePath,
            out IntPtr hProduct);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiOpenPackageEx(
            [MarshalAs(UnmanagedType.LPTStr)] string szPackagePath,
            MSIOPENPACKAGEFLAGS flag,
            out IntPtr hProduct);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiCloseHandle(IntPtr handle);

        /// <summary>
        /// This binding is always Unicode. The Auto bindings here also resolve to Unicode on
        /// Windows NT-based systems.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern UInt32 MsiSetProperty(
            IntPtr hInstall,
            [MarshalAs(UnmanagedType.LPWStr)] string szName,
            [MarshalAs(UnmanagedType.LPWStr)] string szValue);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiGetProductProperty(
            IntPtr handle,
            [MarshalAs(UnmanagedType.LPTStr)] string szProperty,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpValueBuf,
            ref Int32 pcchValueBuf);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiGetProductInfo(
            [MarshalAs(UnmanagedType.LPTStr)] string szProductCode,
            [MarshalAs(UnmanagedType.LPTStr)] string szProperty,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpValueBuf,
            ref UInt32 pcchValue);

        /// <summary>
        /// szUserSid must be null when dwContext is Machine.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiGetProductInfoEx(
            [MarshalAs(UnmanagedType.LPTStr)] string szProductCode,
            [MarshalAs(UnmanagedType.LPTStr)] string szUserSid,
            MsiInstallContext dwContext,
            [MarshalAs(UnmanagedType.LPTStr)] string szProperty,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpValue,
            ref UInt32 pcchValue);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiEnableLog(MsiInstallLogMode dwLogMode,
            [MarshalAs(UnmanagedType.LPTStr)] string szLogFile,
            MsiInstallLogAttributes dwLogAttributes);

        /// <summary>
        /// Each returned file record handle, and the array holding them, must be released by the
        /// caller.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiGetPatchFileList(
            [MarshalAs(UnmanagedType.LPTStr)] string szProductCode,
            [MarshalAs(UnmanagedType.LPTStr)] string szPatchList,
            out UInt32 pcFiles,
            out IntPtr pphFileRecords);

        /// <summary>
        /// ppuiPrevHandler receives the previously registered record handler, if any.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern UInt32 MsiSetExternalUIRecord(
        [MarshalAs(UnmanagedType.FunctionPtr)] MsiInstallUIRecordHandler handler,
        MsiInstallLogMode dwMessageFilter,
        IntPtr context,[MarshalAs(UnmanagedType.FunctionPtr)] ref MsiInstallUIRecordHandler ppuiPrevHandler);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern UInt32 MsiRecordGetFieldCount(IntPtr hRecord);

        /// <summary>
        /// A zero hInstall formats without an install session, so properties are not resolved.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern UInt32 MsiFormatRecord(IntPtr hInstall, IntPtr hRecord,  [Out] StringBuilder szResultBuf, ref Int32 pcchResultBuf);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern UInt32 MsiRecordGetString(IntPtr hRecord, UInt32 iField, System.Text.StringBuilder buffer, ref Int32 buf);

        /// <summary>
        /// Call with dwIndex starting at 0 and increase it until ERROR_NO_MORE_ITEMS. The patch
        /// code buffer needs room for a 38-character GUID plus its terminator.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern UInt32  MsiEnumPatchesEx(
            [MarshalAs(UnmanagedType.LPTStr)] string szProductCode,
            [MarshalAs(UnmanagedType.LPTStr)] string szUserSid,
             MsiInstallContext dwContext,
            MsiInstallPatchStateFilter dwFilter,
            UInt32 dwIndex,
            [Out] System.Text.StringBuilder szPatchCode,
            [Out] System.Text.StringBuilder szTargetProductCode,
            out MsiInstallContext pdwTargetProductContext,
            [Out] System.Text.StringBuilder szTargetUserSid,
            ref UInt32 pcchTargetUserSid);


        /// <summary>
        /// dwIndex sets the source's position in the list. A value of 0 appends it at the end.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiSourceListAddSourceEx(
            [MarshalAs(UnmanagedType.LPTStr)] string szProductCode,
            [MarshalAs(UnmanagedType.LPTStr)] string szUserSid,
            MsiInstallContext dwContext,
            UInt32 dwOptions,
            [MarshalAs(UnmanagedType.LPTStr)] string szSource,
            UInt32 dwIndex);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32 MsiSourceListClearAll(
            [MarshalAs(UnmanagedType.LPTStr)] string szProductCode,
            [MarshalAs(UnmanagedType.LPTStr)] string szUserSid,
            UInt32 reserved);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        internal static extern UInt32  MsiSourceListAddSource(
                                                                [MarshalAs(UnmanagedType.LPTStr)] string szProductCode,
                                                                [MarshalAs(UnmanagedType.LPTStr)] string szUserSid,
                                                                UInt32 reserved,                                           
                                                                [MarshalAs(UnmanagedType.LPTStr)] string szSource);


        /// <summary>
        /// Cracks the message type from a value.
        /// </summary>
        /// <param name="messageType">The message value.</param>
        /// <returns>
        /// The <see cref="MsiInstallMessage"/>.
        /// </returns>
        public static MsiInstallMessage CrackMessageType(uint messageType)
        {
            // For example, 0x01000034 gives Error (0x01000000), since only the top byte is kept.
            return (MsiInstallMessage)(MessageTypeMask & messageType);
        }

    }
}

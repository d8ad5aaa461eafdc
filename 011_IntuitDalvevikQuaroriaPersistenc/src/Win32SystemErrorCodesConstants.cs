namespace Intuit.Dalvevik.Quaroria.Persistence
{
    /// <summary>
    /// These are raw Win32 error numbers, not HRESULTs. An IOException HResult carries them in its
    /// low 16 bits, so 32 arrives as 0x80070020. Codes 39 and 112 are separate codes that both mean
    /// a full disk.
    /// </summary>
    internal class Win32SystemErrorCodesConstants
    {
        //reference:
        //http://support.microsoft.com/default.aspx?scid=kb;en-us;156655

        internal const int ERROR_NOT_READY = 21;
        
        //Common scenario
        internal const int ERROR_FILE_INVALID = 1006;

        //The file PRL.7zip (or any other file) is corrupt. 
        internal const int ERROR_FILE_CORRUPT = 1392;
        
        //Cannot open the Volume.
        internal const int ERROR_DISK_CORRUPT = 1393;
        
        //Network path is inaccessible.
        internal const int ERROR_BAD_NETPATH = 53;
        
        //Path is inaccessible.
        internal const int ERROR_DEV_NOT_EXIST = 55;

        //Disk is full.
        internal const int ERROR_HANDLE_DISK_FULL = 39;

        //No space available.
        internal const int ERROR_DISK_FULL = 112;
                                                 
        //The file is locked by the OS
        internal const int ERROR_SHARING_VIOLATION = 32;
        
        //The file is opened in some other process
        internal const int ERROR_LOCK_VIOLATION = 33;

        //The file already exists.
        internal const int ERROR_CANNOT_MAKE = 82;

    }
}

namespace Intuit.Dalvevik.Quaroria.Persistence
{
    /// <summary>
    /// Codes carried by PersistenceException. ZipContainer maps file, zip, encryption and IO
    /// failures onto them. New members take the next number after 1023 so existing values keep
    /// their meaning.
    /// </summary>
    public enum ContainerErrorCodes
    {
        ContainerNotOpen = 1000,
        FilePathEmpty = 1001,
        AccessDenied = 1002,
        DocumentNotFound = 1003,

        // Assumes that Container exists but is an invalid zip
        CorruptContainer = 1004,
        EncryptionError = 1005,
        DecryptionError = 1006,

        // To cover any save errors
        ContainerSaveError = 1007,
        ContainerSaveErrorDiskNoSpace = 1008,
        DirectoryNotFoundError = 1009,
        FileNotFoundError = 1010,
        ContainerSaveGenericFileIOError = 1011,
        ContainerSaveDiskFileCorruptError = 1012,
        ContainerLoadError = 1013,
        ContainerLoadInvalidXSDError = 1014,
        ContailerLoadErrorDuringTaxMLLoad = 1015,
        ContailerSaveErrorDuringTaxMLSave = 1016,
        ContainerSaveFileLockError = 1017,

        // Errors of the legacy (SEC) file format and of the XML check, as part 013 reports them
        EXEC_ErrorOpeningFile_SEC3 = 1018,
        EXEC_Corrupt_SEC3 = 1019,
        SaveToSECFileCorruptLegacyFormat = 1020,
        OPEN_ErrorOpeningFile_LOCK = 1021,
        ModernFocus_Exception = 1022,
        XmlValidity_Exception = 1023
    }
}

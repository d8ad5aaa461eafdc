/*
 * Debug and e-file command options, with paired Can and Execute methods: each Can method returns a
 * bool for its action, and each Execute method takes the chosen option plus the same
 * taxDocumentNeeded flag.
 */
namespace Intuit.Dalvevik.Quaroria.Service.CommandHandler
{
    public enum FileIOOption
    {
        RevertToSaved,
        RefreshTopicList
    }
    public enum EFileFeatureOption
    {
        SetEFTransmitted,
        SetEFPotentialFiled,
        JumpToEFile,
        JumpToEFStatus
    }
    public enum CalculationDebugOption
    {
        FileDiff,
        VerifyFormLinks,
        UpdateDateFields,
        BackgroundCalcs,
        CalcTests,
        CopyTagDebug,
        SaveAsciiFormat,
        CalcDebug
    }

    public interface ICommandHandler
    {
        // FileIO Debug
        bool CanExecuteFileIODebug(bool taxDocumentNeeded);
        void ExecuteFileIODebug(FileIOOption fileIODbgOption, bool taxDocumentNeeded);

        // Efile features
        bool CanExecuteEFileFeature(EFileFeatureOption eFileFeatureOption, bool taxDocumentNeeded);
        /// <summary>
        /// Only the e-file pair also passes the option to its Can method; the FileIO and
        /// calculation checks take just the flag.
        /// </summary>
        void ExecuteEFileFeature(EFileFeatureOption eFileFeatureOption, bool taxDocumentNeeded);

        bool CanExecuteCalculateDebug(bool taxDocumentNeeded);
        void ExecuteCalculateDebug(CalculationDebugOption calcDbg, bool taxDocumentNeeded);

    }
}

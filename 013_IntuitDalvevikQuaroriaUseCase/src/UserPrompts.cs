/*
 * Holds the English texts that the use cases show in dialogs, progress screens and error messages,
 * as static read-only properties that each return a fixed literal. DefaultDirectory is the only
 * getter that reads anything outside the class: it asks the configuration manager for a
 * returns-folder setting and falls back to a path under the personal folder. Texts that contain a
 * {0} placeholder must be passed through string.Format with one argument before display; the
 * others can be shown as returned.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System.Globalization;

    /// <summary>
    /// The texts that the use cases show the user (English; Culture is kept for callers that set it).
    /// </summary>
    public static class UserPrompts
    {
        /// <summary>
        /// None of the getters in this class reads Culture, so setting it changes none of the texts
        /// returned here.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>Where returns are saved and listed: the configured returns folder, else "Tax Returns" in the user's documents.</summary>
        public static string DefaultDirectory { get { return Intuit.Dalvevik.Map.ConfigManager.GetString(Intuit.Dalvevik.Quaroria.Kernel.Config.ConfigConst.WntaConfiguration, "Intuit.Dalvevik.Quaroria.Service.TaxDataModel.TaxReturnService.ReturnsFolder", @"%Personal%\Tax Returns"); } }
        /// <summary>
        /// Includes the leading dot, so it can be appended straight to a base name, e.g. "MyReturn"
        /// becomes "MyReturn.taxprior".
        /// </summary>
        public static string DefaultTransferExtension { get { return ".taxprior"; } }
        /// <summary>
        /// A format string: string.Format with the file name "MyReturn" yields "MyReturn
        /// (diagnostic copy)". If it is not formatted, the braces show literally.
        /// </summary>
        public static string DefaultSanitizedFileName { get { return "{0} (diagnostic copy)"; } }
        public static string OpenDialogTitle { get { return "Open Tax Return"; } }
        public static string SaveDialogTitle { get { return "Save Tax Return As"; } }
        public static string RecentFileMenuText { get { return "(no recent returns)"; } }
        public static string SaveFile { get { return "Do you want to save the changes to your tax return?"; } }

        public static string ProgressNewTaxReturn { get { return "Starting a new tax return..."; } }
        public static string ProgressOpenTaxReturn { get { return "Opening your tax return..."; } }
        public static string ProgressSavingReturn { get { return "Saving your tax return..."; } }
        public static string ProgressAccessHelpFormScan { get { return "Getting help ready..."; } }
        public static string ProgressAboutTurboTaxFormScan { get { return "Reading the form versions..."; } }

        /// <summary>
        /// Messages for a return that can't be created or opened; InvalidGroupTemplate and
        /// FormsetCouldNotBeLoaded each take one format argument, and the rest are complete as they
        /// stand.
        /// </summary>
        public static string InvalidGroupTemplate { get { return "The tax return template {0} can't be used."; } }
        public static string FailCreateReturnUnknownReason { get { return "Your tax return could not be opened or created."; } }
        public static string OpenUnknownTemplate { get { return "This tax return was made with a form set that this program doesn't have."; } }
        public static string OpenReadOnly { get { return "This tax return can't be opened: you don't have permission to read it, or it is in use."; } }
        public static string FormsetCouldNotBeLoaded { get { return "The forms for {0} could not be loaded."; } }
        public static string CorruptTaxContainerOpenBackupFile { get { return "This tax return file is damaged. Try to open its backup copy."; } }
        public static string TaxContainerOpenDirectoryNotFoundMessage { get { return "The tax return file or its folder can't be found."; } }
        public static string TaxContainerOpenInvalidMACResourceFile { get { return "This tax return file failed its integrity check and can't be opened."; } }

        /// <summary>
        /// Save-failure messages; none of them takes a format argument.
        /// </summary>
        public static string SaveFailed { get { return "Your tax return was not saved."; } }
        public static string FailSaveReturnUnkownReason { get { return "Your tax return could not be saved."; } }
        public static string SaveReadOnlyFile { get { return "The file is read-only, or you don't have permission to write to its folder."; } }
        public static string SaveDiskFull { get { return "The disk is full. Free some space, or save to another disk."; } }
        public static string NullFileWhileSave { get { return "The tax return file could not be written."; } }
        public static string TaxContainerSaveErrorTryAgain { get { return "Your tax return could not be saved. Please try again."; } }
        public static string TaxContainerSaveDirectoryNotFoundMessage { get { return "The folder to save the tax return in can't be found."; } }
        public static string TaxContainerSaveFileLockMessage { get { return "The tax return file is in use by another program. Close it there and save again."; } }
        public static string TaxContainerSaveFileDiskCorruptMessage { get { return "The disk reported an error while saving. Save the tax return to another disk."; } }

        /// <summary>
        /// TransferFailedPathContainsBadCharacters takes the file name as its one argument, e.g.
        /// "a?b.taxprior" gives "The file name a?b.taxprior contains characters...".
        /// </summary>
        public static string TransferFailed { get { return "Last year's return could not be transferred."; } }
        public static string TransferFailedPathContainsBadCharacters { get { return "The file name {0} contains characters that can't be used. Rename the file and try again."; } }

        /// <summary>
        /// These three differ only in which returns they name: federal and state, a single state,
        /// or several states.
        /// </summary>
        public static string EFIncompleteFedandState { get { return "Your federal and state returns are not finished for e-filing."; } }
        public static string EFIncompleteState { get { return "Your state return is not finished for e-filing."; } }
        public static string EFIncompleteStates { get { return "Your state returns are not finished for e-filing."; } }
        /// <summary>
        /// RemoveStateCity is the variant of the question for a state return that also has city
        /// returns.
        /// </summary>
        public static string RemoveState { get { return "Do you want to remove this state return?"; } }
        public static string RemoveStateCity { get { return "Do you want to remove this state return and its city returns?"; } }
    }
}

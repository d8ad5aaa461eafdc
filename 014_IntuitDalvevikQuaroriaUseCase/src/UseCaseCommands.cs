namespace Intuit.Dalvevik.Quaroria.UseCase
{
    /// <summary>
    /// Keys are matched by their string value, so each value must stay unique. Because these are
    /// const, the values are compiled into every caller, and changing one means rebuilding every
    /// assembly that uses it.
    /// </summary>
    public class UseCaseCommands
    {
        /// <summary>
        /// Command keys share the Commands segment, which keeps them apart from the UseCaseEvents
        /// keys.
        /// </summary>
        public const string NewTaxReturn = "Intuit.Dalvevik.Quaroria.UseCase.Commands.NewTaxReturn";

        public const string OpenTaxReturn = "Intuit.Dalvevik.Quaroria.UseCase.Commands.OpenTaxReturn";

        public const string DeleteTaxReturn = "Intuit.Dalvevik.Quaroria.UseCase.Commands.DeleteTaxReturn";

        public const string SaveTaxReturn = "Intuit.Dalvevik.Quaroria.UseCase.Commands.SaveTaxReturn";

        public const string TaxReturnClosing = "Intuit.Dalvevik.Quaroria.UseCase.Commands.CloseTaxReturn";

        public const string TaxReturnClosed = "Intuit.Dalvevik.Quaroria.UseCase.Commands.TaxReturnClosed";

        public const string FlagsHeaderItemVisibilityChanged = "Intuit.Dalvevik.Quaroria.UseCase.Commands.FlagsHeaderItemVisibilityChanged";

        public const string AlertPrompt = "Intuit.Dalvevik.Quaroria.UseCase.Commands.AlertPrompt";

        public const string DebugAlertPrompt = "Intuit.Dalvevik.Quaroria.UseCase.Commands.DebugAlertPrompt";

        public const string DialogPrompt = "Intuit.Dalvevik.Quaroria.UseCase.Commands.DialogPrompt";

        public const string RequestExit = "Intuit.Dalvevik.Quaroria.UseCase.Commands.RequestExit";

        public const string ExitApplication = "Intuit.Dalvevik.Quaroria.UseCase.Commands.ExitApplication";

        public const string RequestShutdown = "Intuit.Dalvevik.Quaroria.UseCase.Commands.RequestShutdown";

        public const string ShutdownApplication = "Intuit.Dalvevik.Quaroria.UseCase.Commands.ShutdownApplication";

        /// <summary>
        /// This is an int, not a key string, so it cannot serve as a mediator key. 0x0111 (273) is
        /// the Win32 WM_COMMAND message number.
        /// </summary>
        public const int WinMessageCommand = 0x0111;

        public const string PurchaseStates = "Intuit.Dalvevik.Quaroria.UseCase.Commands.PurchaseStates";

        public const string PreUpdateExitApplication = "Intuit.Dalvevik.Quaroria.UseCase.Commands.PreUpdateExitApplication";

        public const string PurchaseItems = "Intuit.Dalvevik.Quaroria.UseCase.Commands.PurchaseItems";

        public const string BackgroundDownloadState = "Intuit.Dalvevik.Quaroria.UseCase.Commands.BackgroundDownloadState";

        public const string Feedback = "Intuit.Dalvevik.Quaroria.UseCase.Commands.Feedback";

        public const string RemoveForm = "Intuit.Dalvevik.Quaroria.UseCase.Commands.RemoveForm";

        public const string ShowFormErrorView = "Intuit.Dalvevik.Quaroria.UseCase.Commands.ShowFormErrorView";

        public const string ShowFormAsync = "Intuit.Dalvevik.Quaroria.UseCase.Commands.ShowFormAsync";

        public const string SwitchActiveMode = "Intuit.Dalvevik.Quaroria.UseCase.Commands.SwitchActiveMode";

        public const string UpdateViewMenu = "Intuit.Dalvevik.Quaroria.UseCase.Commands.UpdateViewMenu";

        public const string SetAttachmentsOption = "Intuit.Dalvevik.Quaroria.UseCase.Commands.SetAttachmentsOption";

        public const string UnloadAttachmentsInfo = "Intuit.Dalvevik.Quaroria.UseCase.Commands.UnloadAttachmentsInfo";

        /// <summary>
        /// Command to print the tax return.
        /// </summary>
        public const string PrintTaxReturn = "Intuit.Dalvevik.Quaroria.UseCase.Commands.PrintTaxReturn";

        /// <summary>
        /// Calculator paste command.
        /// </summary>
        public const string CalculatorPaste = "Intuit.Dalvevik.Quaroria.UseCase.Commands.CalculatorPaste";

        /// <summary>
        /// Execute the live community command.
        /// </summary>
        public const string LiveCommunityStatus = "Intuit.Dalvevik.Quaroria.UseCase.Commands.LiveCommunityStatus";

        /// <summary>
        /// The command name to save the tax return as PDF.
        /// </summary>
        public const string SaveTaxReturnPDF = "Intuit.Dalvevik.Quaroria.UseCase.Commands.SaveTaxReturnPDF";

        /// <summary>
        /// Command name to save the tax return as sanitized.
        /// </summary>
        public const string SaveSanitizedTaxReturn = "Intuit.Dalvevik.Quaroria.UseCase.Commands.SaveSanitizedTaxReturn";

        /// <summary>
        /// Command name to toggle the interview display information.
        /// </summary>
        public const string ToggleInterviewDisplayInfo = "Intuit.Dalvevik.Quaroria.UseCase.Commands.ToggleInterviewDisplayInfo"; 

        /// <summary>
        /// Command name to set the tooltip information (Filler field name + PIR) in interview.
        /// </summary>
        public const string SetInterviewToolTipInfo = "Intuit.Dalvevik.Quaroria.UseCase.Commands.SetInterviewToolTipInfo";

        /// <summary>
        /// Command to collapse the menu items after an upgrade has been installed.
        /// </summary>
        public const string CollapseMenuItemsAfterUpgrade = "Intuit.Dalvevik.Quaroria.UseCase.Commands.CollapseMenuItemsAfterUpgrade";

        /// <summary>
        /// Command to prompt for locked file
        /// Command should be named like this so that it can be handled in host application.
        /// </summary>
        public const string LockedFilePrompt = "Intuit.Dalvevik.Quaroria.Kernel.ServiceCommands.LockedFilePrompt";

        /// <summary>
        /// Command to Begin LBQ Flow when triggered on Normal Mode
        /// </summary>
        public const string BeginLBQFlow = "Intuit.Dalvevik.Quaroria.UseCase.Commands.BeginLBQFlow";

        /// <summary>
        /// Command to clear out SOS password answer on all door panel forms
        /// </summary>
        public const string PasswordChanged = "Intuit.Dalvevik.Quaroria.UseCase.Commands.PasswordChanged";
    }
}

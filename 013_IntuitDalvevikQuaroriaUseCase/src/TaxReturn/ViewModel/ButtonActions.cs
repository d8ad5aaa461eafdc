namespace Intuit.Dalvevik.Quaroria.UseCase.TaxReturn.ViewModel
{
    /// <summary>
    /// The command parameters of the transfer screens' buttons.
    /// </summary>
    public static class ButtonActions
    {
        public static class TransferButtonActions
        {
            public const string TranferNoFilesBack = "TranferNoFilesBack";
            public const string TransferNoFilesContinue = "TransferNoFilesContinue";
            public const string TransferFilesBack = "TransferFilesBack";
            public const string TransferFilesSkipTransfer = "TransferFilesSkipTransfer";
            public const string TransferFilesTransferReturn = "TransferFilesTransferReturn";
            public const string TransferFindTaxFile = "TransferFindTaxFile";
            public const string TransferReportBack = "TransferReportBack";
            public const string TransferReportContinue = "TransferReportContinue";
            public const string TransferReportDataBack = "TransferReportDataBack";
            public const string TransferReportDataContinue = "TransferReportDataContinue";
            public const string TransferUpgradeSuccessful = "TransferUpgradeSuccessful";
            public const string TransferExplainThisPONHelp = "TransferExplainThisPONHelp";
            public const string UseDiffComputerExplainThisPONHelp = "UseDiffComputerExplainThisPONHelp";
            public const string UseTTLastYearExplainThisPONHelp = "UseTTLastYearExplainThisPONHelp";
            public const string WhatIsPDFPONHelp = "WhatIsPDFPONHelp";
        }
    }
}

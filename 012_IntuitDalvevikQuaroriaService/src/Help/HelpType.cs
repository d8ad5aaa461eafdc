/*
 * Help categories that are passed with a screen id to show help or to check that it exists. The
 * values are explicit, so their numbers stay fixed if members are reordered.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Help
{
    public enum HelpType
    {
        /// <summary>
        /// This is 0, the value an unset HelpType field holds.
        /// </summary>
        UnknownHelpType = 0,
        TaxHelpType = 1,
        GovInstructionsHelpType = 2,
        ProgramHelpType = 3,
        HyperHelpType = 4,
        FaqHelpType = 5,
        AppFaqHelpType = 6,
        TaxHandbookType = 7,
        IrsPubsType = 8,
        SupportingDocumentsHelpType = 9,
        HotTopicsHelpType = 10,
        QuickAnswersHelpType = 11,
        CrossReferenceHelpType = 12,
        StaticHtmlPageHelpType = 13,
    }
}

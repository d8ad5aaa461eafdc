namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    /// <summary>
    /// <para>This interface is used here by QUARORIA to read and set various</para>
    /// <para>information from topicListFilter.xml.</para>
    /// <para>It is also used by the EFWrapup code to record selections</para>
    /// <para>made during the wrapup process.</para>
    /// </summary>
    public interface IEasyStepStatus
    {
        /// <summary>
        /// Federal and state locations are kept apart, so switching formsets does not lose the
        /// other one's place.
        /// </summary>
        EasyStepCompleteLocation CurrentCompleteLocation { get; set; }
        EZStepLocation CurrentLocation { get; set; }
        EZStepLocation CurrentFederalLocation { get; set; }
        EZStepLocation CurrentStateLocation { get; set; }
        string CurrentFormsetId { get; }

        /// <summary>
        /// Separate flags track EasyStep overall and its federal and state parts.
        /// </summary>
        bool InEasyStep { get; set; }
        bool InStateEasyStep { get; set; }
        bool InFederalEasyStep { get; set; }

        FederalPrintChoices FederalPrintChoice { get; set; }
        StatePrintChoices StatePrintChoice { get; set; }
    }
}

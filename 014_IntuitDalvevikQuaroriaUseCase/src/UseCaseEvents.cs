namespace Intuit.Dalvevik.Quaroria.UseCase
{
    /// <summary>
    /// The same rules apply as for the command keys: const values compile into callers and must
    /// stay unique. The UseCaseEvents segment keeps them apart from command keys.
    /// </summary>
    public class UseCaseEvents
    {
        public const string Progress = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.Progress";

        /// <summary>
        /// A metrics event (Intuit.Dalvevik.Map.MetricsAggregatorEventArgs) for the metrics aggregator.
        /// </summary>
        public const string MetricsEvent = "Intuit.Dalvevik.Map.MetricsEvent";

        /// <summary>
        /// Event name to tell the hosting application that Federal Tax Summary
        /// should be invoked.
        /// </summary>
        public const string InvokeFederalTaxSummary = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.InvokeFederalTaxSummary";

        public const string LiveCommunityStateChanged = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.LiveCommunityStateChanged";

        public const string CrashApplication = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.LiveCommunityStatus";

        public const string TaxReturnProjectCreated = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.TaxReturnProjectCreated";

        public const string TaxReturnProjectClosed = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.TaxReturnProjectClosed";

        public const string UserEnteredFormsModeFromInterview = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.UserEnteredFormsModeFromInterview";

        public const string UserExpandedSplitView = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.UserExpandedSplitView";

        public const string TaxFormNavigatedEvent = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.TaxFormNavigatedEvent";

       /// <summary>
        /// Indicate that the zoom level has been changed.
        /// </summary>
        public const string ZoomLevelChangedEvent = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.ZoomLevelChanged";

        /// <summary>
        /// Indicate that the upgrade screen status has been changed after click on upgrade button.
        /// </summary>
        public const string UpgradeScreenStatusChangedEvent = "Intuit.Dalvevik.Quaroria.UseCase.UseCaseEvents.UpgradeScreenStatusChangedEvent";
    }
}

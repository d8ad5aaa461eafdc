namespace Intuit.Dalvevik.Quaroria.Service.Experimentation
{
    /// <summary>
    /// Provides access to ABTest Portal 
    /// </summary>
    public interface IABTestPortalService
    {
        /// <summary>
        /// Makes service calls to ABTest Portal
        /// </summary>
        /// <param name="currentExperiments">Currently known experiment settings</param>
        /// <returns>Current experiment settings</returns>
        ExperimentSettings FetchExperimentSettings(ExperimentSettings currentExperiments = null);

        /// <summary>
        /// Sends registration and conversion events 
        /// to selected experiments
        /// </summary>
        /// <param name="exprimentName">Experiment name</param>
        /// <param name="experimentEvents">Events to send</param>
        void SendExperimentEvents(string exprimentName, string experimentEvents);

        //indicates whether experiments was updated since last check
        bool IsExperimentsUpdated { get; }
    }
}

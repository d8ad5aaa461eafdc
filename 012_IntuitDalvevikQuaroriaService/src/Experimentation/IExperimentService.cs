using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Experimentation
{
    /// <summary>
    /// Definition of service that knows about AB tests
    /// and performs data collection required for testing purposes
    /// </summary>
    public interface IExperimentService
    {
        /// <summary>
        /// Must be called once
        /// </summary>
        void Initialize();

        /// <summary>
        /// Initialize must be called once before any of these are used.
        /// </summary>
        ExperimentSettings GetExperimentSettings();
        bool IsExperimentActive(string experimentName);

        /// <summary>
        /// Send one or more events related to the experiment.
        /// If experiment is not active or doesn't contain events 
        /// with the specified name, method will not do anything.
        /// This method is direct replacement of Analytics SendEvent().
        /// It sends Analytics event (in Analytics viewer looks same as other events),
        /// Portal event (threaded type, saved in XML file) and inserts Asl event (threaded type).
        /// </summary>
        /// <param name="experimentName">Experiment name</param>
        /// <param name="eventName">Event name defined in experiment details page</param>
        void SendExperimentEvent(string experimentName, string eventName);
        /// <summary>
        /// Same as the two-argument overload, but it also attaches eventPayload to the event.
        /// </summary>
        void SendExperimentEvent(string experimentName, string eventName, Dictionary<string, string> eventPayload);
        /// <summary>
        /// Bucket and payload are looked up by experiment name.
        /// </summary>
        string GetBucket(string experimentName);
        string GetPayload(string experimentName);
    }
}

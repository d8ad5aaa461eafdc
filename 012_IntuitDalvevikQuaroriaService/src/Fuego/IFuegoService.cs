using System;
using System.Collections.Generic;
using System.Windows;

namespace Intuit.Dalvevik.Quaroria.Service.Fuego
{
    /// <summary>
    /// Codes for the intermediate service exceptions raised by internal services like Embedded Web,
    /// In-Product Help, etc.
    /// </summary>
    public enum FuegoServiceOperationExceptionCodes
    {
        /// <summary>
        /// Codes start at 80000 and count upward, so FuegoServicesDown is 80001,
        /// InterviewServiceError is 80002 and Unknown is 80003. Inserting a member shifts every
        /// later value.
        /// </summary>
        None = 80000,
        FuegoServicesDown,
        InterviewServiceError,
        Unknown,
    };

    /// <summary>
    /// Lifecycle is Initialize, then PlayTopic and Save, then Shutdown. Initialize and Shutdown
    /// both return success as a bool.
    /// </summary>
    public interface IFuegoService
    {
        bool Initialize();
        bool Shutdown();

        /// <summary>
        /// Context holds key and value pairs that are passed to the topic being played.
        /// </summary>
        FrameworkElement PlayTopic(string topicName, Dictionary<string, string> context);

        bool Save();

        /// <summary>
        /// Determines if the passed in EmbeddedWebException can cause QUARORIA to take ownership of the failure and provide appropriate failure path
        /// </summary>
        /// <param name="ex">FuegoServiceOperationException</param>
        void HandleServiceFailures(FuegoServiceOperationException ex);

        event EventHandler UnloadEvent;
        event EventHandler SaveEvent;

        // return the names and versions of the components that form Fuego
        Dictionary<string, string> FuegoVersions();
    }
}

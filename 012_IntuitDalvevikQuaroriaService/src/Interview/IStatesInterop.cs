using Intuit.Dalvevik.Quaroria.Service.Filing;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// State return queries used by the interview.
    /// </summary>
    public interface IStatesInterop
    {
        /// <summary>
        /// list of states the user has indicated they need to file taxes in
        /// </summary>
        List<StateInfo> UserSpecifiedStates { get; }

        /// <summary>
        /// indicates if this return is a print to mail only return
        /// </summary>
        bool IsPrintToMailOnly { get; }

        /// <summary>
        /// QUARORIA8282 - Is this Edition generating TRUE JELF (instead of the packet embeded scanned ones)?
        /// </summary>
        bool IsTrueJelfState { get; }

        /// <summary>
        /// When jumpNow is true, the jump may happen as part of this check.
        /// </summary>
        bool CanJumpToThisInterviewTopic(bool jumpNow, string interviewTopicType, string entryPoint);

        /// <summary>
        /// establishes the form set context based on If the 'always' generate flag is true
        /// </summary>
        /// <param name="loadStateNow">determines if the form set context should be loaded prior to return</param>
        bool InstallOneStateFormSetContext(bool loadStateNow);

        /// <summary>
        /// establishes the form set context based on the current state selection
        /// </summary>
        bool InstallStateFormSetContext(string formsetID);

        /// <summary>
        /// establish the federal form set 
        /// </summary>
        bool EstablishFederalFormSetContext();

        /// <summary>
        /// Both queries take a map id and an entry point id.
        /// </summary>
        bool StateReturnHasErrors(string mapId, string entrypointId);
        bool StateReturnHasActions(string mapId, string entrypointId);

        /// <summary>
        /// QUARORIA6958 - Query by isolate entry point
        /// </summary>
        string StateSupportsInterview();

        /// <summary>
        /// QUARORIA17468 - Query by isolate entry point
        /// </summary>
        string StateReturnCompletedBeforeCity();

        /// <summary>
        /// QUARORIA15125 - Test
        /// </summary>
        string GetLastStateVisitedDisplayName();
    }
}

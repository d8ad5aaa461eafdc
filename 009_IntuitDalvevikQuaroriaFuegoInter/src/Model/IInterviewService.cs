using Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model;
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    /// <summary>
    /// Provides services for the interview start login.  This includes anything from
    /// fetching flow defintions to retrieving user profiles.
    /// </summary>
    public interface IInterviewService
    {
        /// <summary>
        /// Call first with the server address; false means the service cannot be used.
        /// </summary>
        bool Init(string serverUrl);

        /// <summary>
        /// Returns a flow definition as a string; screenId picks the screen when switching
        /// mid-flow.
        /// </summary>
        string GetFlowDefinition(FlowRequest request, string screenId);

        /// <summary>
        /// Profiles to offer at start, each with the seed data for its flow.
        /// </summary>
        IList<UserProfile> GetUserProfiles();
    }
}

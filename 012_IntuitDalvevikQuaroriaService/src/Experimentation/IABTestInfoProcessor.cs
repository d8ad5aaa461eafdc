using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Experimentation
{
    /// <summary>
    /// This interface is used to set the ABTestInfo object
    /// </summary>
    public interface IABTestInfoProcessor
    {
        /// <summary>
        /// This method sets the ABTest information for the current user
        /// </summary>
        /// <param name="abInfo">The AB test information in key-value pair</param>
        void SetABTestInfo(Dictionary<string, string> abInfo);
        /// <summary>
        /// overwrite controls whether existing entries are replaced. The shown code does not state
        /// what the single-argument overload does.
        /// </summary>
        void SetABTestInfo(Dictionary<string, string> abInfo, bool overwrite);
    }
}

using System.Collections.Generic;

namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Specific
{
    /// <summary>
    /// What the message server is asked for one delivery target: its channel and the publishing
    /// phases whose packages it takes.
    /// </summary>
    public class DeliveryTargetSettings
    {
        public DeliveryTargetSettings(string channelId)
        {
            ChannelId = channelId;
        }

        public string ChannelId { get; private set; }
        public string ApplicationId { get; set; }
        public bool AuthorPhaseSupported { get; set; }
        public bool TestPhaseSupported { get; set; }
        public bool VerifiedPhaseSupported { get; set; }
        public bool LivePhaseSupported { get; set; }

        /// <summary>The supported phases, comma separated (e.g. "Verified,Live").</summary>
        internal string Phases
        {
            get
            {
                var phases = new List<string>();
                if (AuthorPhaseSupported) phases.Add("Author");
                if (TestPhaseSupported) phases.Add("Test");
                if (VerifiedPhaseSupported) phases.Add("Verified");
                if (LivePhaseSupported) phases.Add("Live");
                return string.Join(",", phases);
            }
        }
    }
}

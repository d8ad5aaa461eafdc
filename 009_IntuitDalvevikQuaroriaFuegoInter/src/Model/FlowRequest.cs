namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    /// <summary>
    /// Request to fetch or switch a flow by topic and profile.
    /// </summary>
    public class FlowRequest
    {
        public string Topic;
        public string Profile;
        //These fields are required to switch flows while in an active one.
        public string ContextJson;
        /// <summary>
        /// Context, data, screen and outcome travel with the request so a flow switch can carry
        /// current state forward.
        /// </summary>
        public string DataJson;
        public string ScreenID;
        public string OutCome;
    }
}

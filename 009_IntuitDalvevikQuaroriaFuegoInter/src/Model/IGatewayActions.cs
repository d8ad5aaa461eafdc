namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    /// <summary>
    /// Yes, no and back actions for a gateway group, tied to a binding.
    /// </summary>
    public interface IGatewayActions
    {
        string Binding { get; set; }

        /// <summary>
        /// this affirmative action is mostly supposed to be a gateway action,  but required to check
        /// </summary>
        IAction AffirmativeAction { get; set; }

        /// <summary>
        /// this negative action is mostly supposed to be a gateway action,  but required to check
        /// </summary>
        IAction NegativeAction { get; set; }
        /// <summary>
        /// Back action for the gateway.
        /// </summary>
        IAction PrevAction { get; set; }
    }
}

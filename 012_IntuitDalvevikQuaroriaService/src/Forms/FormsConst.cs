/*
 * String key constants, each equal to its own name prefixed by this namespace, so the keys stay
 * distinct; being const, they compile into callers.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    public class FormsConst
    {
        public const string ItemizationDisplay = "Intuit.Dalvevik.Quaroria.Service.Forms.ItemizationDisplay";
        public const string FuegoItemizationDisplay = "Intuit.Dalvevik.Quaroria.Service.Forms.FuegoItemizationDisplay";
        public const string RequestLink = "Intuit.Dalvevik.Quaroria.Service.Forms.RequestLink";
    }
}

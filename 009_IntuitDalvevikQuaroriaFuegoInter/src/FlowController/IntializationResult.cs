/*
 * Reports the outcome of IFuegoPlayerFlowController.Init as a success flag plus two message
 * strings.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.FlowController
{
    public class IntializationResult
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }

        public string ExceptionErrorMessage { get; set; }
    }
}

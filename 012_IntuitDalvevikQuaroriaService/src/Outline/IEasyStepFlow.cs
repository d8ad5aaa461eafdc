namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    /// <summary>
    /// This interface is used here by QUARORIA to make calls to
    /// private (private namespace) funtions in the EasyStepFlow class.
    /// </summary>
    public interface IEasyStepFlow
    {
        /// <summary>
        /// Takes a result code along with the location; GetEntryPoint takes only the location.
        /// </summary>
        EntryPoint LoadLocation(EZStepLocation location, int resultCode);
        EntryPoint GetEntryPoint(EZStepLocation location);
        EntryPoint GetDefaultEntryPoint(string mapId);
        /// <summary>
        /// The step's input arrives as a single string of key/value pairs.
        /// </summary>
        GenericStepResult DoGenericStep(string keyValuePairs);
        void PostDoneWithSequence();
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// The mode of the EasyStep
    /// </summary>
    public enum EasyStepMode
    {
        /// <summary>
        /// The mode passed to StartEasyStep.
        /// </summary>
        Normal,
        Amend,
        Extend
    }
}

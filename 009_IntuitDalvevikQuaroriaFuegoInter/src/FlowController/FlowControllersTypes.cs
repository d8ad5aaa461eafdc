namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.FlowController
{
    /// <summary>
    /// Chooses which flow controller implementation runs the flow script.
    /// </summary>
    public enum FlowControllersTypes
    {
        /// <summary>
        /// Most cross platform
        /// </summary>
        ClearScriptJsFlowController,
        /// <summary>
        /// Will be the best available to run on the current platform
        /// It will check availability based on a priority order between js flow controllers
        /// </summary>
        BestAvailable

    }
}

namespace Intuit.Dalvevik.Quaroria.Kernel
{
    /// <summary>
    /// The keys of the commands sent to the services on ServiceMediator.CommandMediator.
    /// </summary>
    public static class ServiceCommands
    {
        public const string DialogPrompt = "Intuit.Dalvevik.Quaroria.Kernel.ServiceCommands.DialogPrompt";
        public const string OpenTaxReturnDocument = "Intuit.Dalvevik.Quaroria.Kernel.ServiceCommands.OpenTaxReturnDocument";
        public const string SaveCurrentTaxReturn = "Intuit.Dalvevik.Quaroria.Kernel.ServiceCommands.SaveCurrentTaxReturn";
        public const string CloseCurrentTaxReturn = "Intuit.Dalvevik.Quaroria.Kernel.ServiceCommands.CloseCurrentTaxReturn";
    }

    /// <summary>
    /// The keys of the events that the services raise on ServiceMediator.EventMediator.
    /// </summary>
    public static class ServiceEvents
    {
        public const string Progress = "Intuit.Dalvevik.Quaroria.Kernel.ServiceEvents.Progress";
        public const string TaxReturnSaved = "Intuit.Dalvevik.Quaroria.Kernel.ServiceEvents.TaxReturnSaved";
    }
}

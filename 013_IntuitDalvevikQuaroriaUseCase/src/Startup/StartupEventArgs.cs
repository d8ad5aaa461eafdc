using System;

namespace Intuit.Dalvevik.Quaroria.UseCase.Startup
{
    /// <summary>
    /// startup event args
    /// </summary>
    public class StartupEventArgs : EventArgs
    {

    }
}

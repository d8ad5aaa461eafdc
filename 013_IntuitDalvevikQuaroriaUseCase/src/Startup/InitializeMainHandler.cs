/*
 * Declares the handler signature that receives a lifecycle controller and startup event arguments.
 */
namespace Intuit.Dalvevik.Quaroria.UseCase.Startup
{
    public delegate void InitializeMainHandler(LifeCycleUseCaseController sender, StartupEventArgs context);
}

/*
 * Logging contract with six severity levels, each taking any object; Logger forwards every call to
 * one instance of it.
 */
namespace Intuit.Dalvevik.ServiceBusWindows.Logging
{
    public interface ILogger
    {
        void Debug(object message);
        void Error(object message);
        void Fatal(object message);
        void Info(object message);
        void Trace(object message);
        void Warn(object message);
    }
}

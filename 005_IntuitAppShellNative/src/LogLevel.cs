/*
 * Log severities numbered from 1, so FATAL is 1 and DEBUG 5.
 */
namespace Intuit.AppShell.Native
{
    public enum LogLevel {
        FATAL = 1,
        ERROR,
        WARN,
        LOG,
        DEBUG
    }
}

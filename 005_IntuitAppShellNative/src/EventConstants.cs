/*
 * Keys looked up in a converted incoming message; messageNative reads category, command, context
 * and payload through them.
 */
namespace Intuit.AppShell.Native
{
    public class EventConstants
    {
        public const string data = "data";
        public const string action = "action";
        public const string category = "category";
        public const string payload = "payload";
        public const string command = "command";
        public const string context = "context";
    }
}

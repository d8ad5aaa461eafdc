/*
 * Sender details copied from a message's context dictionary by exact property name.
 */
namespace Intuit.AppShell.Native.ResponseModel
{
    public class MessageContext
    {
        public string pluginId { get; set; }

        public string widgetId { get; set; }

        public string widgetVersion { get; set; }
    }
}

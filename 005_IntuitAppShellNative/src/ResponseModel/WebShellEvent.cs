/*
 * Payload for webShellEvent messages; data keeps whatever converted value it receives.
 */
using System.Dynamic;

namespace Intuit.AppShell.Native.ResponseModel
{
    public class WebShellEvent : BaseEventPayload
    {
        public string name { get; set; }
        public object data { get; set; }
    }
}

/*
 * Typed form of one incoming message handed to the delegate's handlers; category, command and
 * messageContext stay null when the message lacks them.
 */
using Intuit.AppShell.Native.WindowsAppShell;
using System.Dynamic;

namespace Intuit.AppShell.Native.ResponseModel
{
    public class SandBoxResponse
    {
        public string category { get; set; }
        
        public string command { get; set; }

        public BaseEventPayload payload { get; set; }

        public MessageContext messageContext { get; set; }
        
        public string typeName { get; set; }
    }
}

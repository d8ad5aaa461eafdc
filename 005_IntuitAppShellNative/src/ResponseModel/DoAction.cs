/*
 * Payload for actions messages; action and data come from same-named keys of the message payload.
 */
using Intuit.AppShell.Native.ResponseModel;
using System.Collections.Generic;
using System.Dynamic;

namespace Intuit.AppShell.Native.ResponseModel
{
    public class DoAction : BaseEventPayload
    { 
        public string action { get; set; }

        public Dictionary<string, object> data { get; set; }
    }
}

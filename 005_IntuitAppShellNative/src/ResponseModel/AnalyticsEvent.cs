/*
 * Payload for analytics messages, filled by getObjectformDict; nested objects arrive as
 * Dictionary<string,object>.
 */
using Intuit.AppShell.Native.ResponseModel;
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace Intuit.AppShell.Native.ResponseModel
{
    public class AnalyticsEvent : BaseEventPayload
    {
        public string eventName { get; set; }

        public Dictionary<string,Object> eventData { get; set; }
    }
}

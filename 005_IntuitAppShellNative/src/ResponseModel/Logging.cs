/*
 * Payload for logging messages, filled from same-named payload keys; level must arrive as an int,
 * or SetValue throws.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace Intuit.AppShell.Native.ResponseModel
{
    public class Logging : BaseEventPayload
    {
        public int level { get; set; }
        public string levelName { get; set; }
        public string message { get; set; }
        public Dictionary<string,Object> props { get; set; }
    }
}

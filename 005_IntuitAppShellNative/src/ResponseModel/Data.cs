/*
 * Payload for data messages, holding the flattened string values from populateDataList.
 */
using System.Collections.Generic;
using System.Dynamic;

namespace Intuit.AppShell.Native.ResponseModel
{
    public class Data : BaseEventPayload
    {
        public List<string> dataList { get; set; }
    }
}

/*
 * Holds request headers as a dictionary of string names to string values.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.ServiceBusWindows
{
    class WebHeader
    {
        public Dictionary<string, string> headers { get; set; }
    }
}

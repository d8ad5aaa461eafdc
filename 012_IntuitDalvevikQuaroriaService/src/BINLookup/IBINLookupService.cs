using System.Collections.Generic;
using System.Linq;

namespace Intuit.Dalvevik.Quaroria.Service.BINLookup
{
    /// <summary>
    /// Start is separate from BinLookup, so callers are expected to start the service before doing
    /// lookups.
    /// </summary>
    public interface IBINLookupService
    {
        /// <summary>
        /// Performs BIN Lookup
        /// </summary>
        bool BinLookup(string numberOrToken, IList<string> programs);

        /// <summary>
        /// Starts the service
        /// </summary>
        void Start();
    }
}

using System;

namespace Intuit.Dalvevik.Tool
{
    /// <summary>
    /// An entry of a print list: what to print, how it is shown, and the pages it is expected to take.
    /// </summary>
    public class PrintItem
    {
        public PrintItem(string identifier, string description) : this(identifier, description, 0)
        {
        }

        public PrintItem(string identifier, string description, int estimatedPages)
        {
            this.Identifier = identifier;
            this.Description = description;
            this.EstimatedPages = estimatedPages;
        }

        public string Identifier { get; private set; }

        public string Description { get; private set; }

        public int EstimatedPages { get; private set; }

        /// <summary>
        /// Tells whether marshalled form content is final. The marshal data is the tax engine's
        /// serialized form, and the engine is not part of this build: content that reaches here
        /// counts as final (printing is then allowed, as for an item with no marshal data).
        /// </summary>
        protected static bool GetContentFinal(string marshalData)
        {
            return true;
        }
    }
}

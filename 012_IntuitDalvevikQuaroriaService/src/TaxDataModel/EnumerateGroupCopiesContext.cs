namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    /// <summary>
    /// Provides a mechanism to enumerate all the group copies found with the specified tax return project.
    /// </summary>
    public class EnumerateGroupCopiesContext : TaxReturnProjectContext
    {
        /// <summary>
        /// Flag to indicate whether to return a hierarchal collection of group "owned" by other group.
        /// </summary>
        private bool myHierarchal;

        /// <summary>
        /// Creates a new instance of EnumerateGroupCopiesContext object.
        /// </summary>
        /// <param name="taxReturnProject">
        /// The tax return project instance associated with this context.
        /// </param>
        public EnumerateGroupCopiesContext(TaxReturnProject taxReturnProject) : base(taxReturnProject)
        {
        }

        /// <summary>
        /// Creates a new instance of EnumerateGroupCopiesContext object.
        /// </summary>
        /// <param name="runtimeId">
        /// The run-time object id for the tax return project instance associated with this context.
        /// This value must be specified by the caller.  A null reference value or an empty string
        /// is not allowed.  The run-time id is required to uniquely identify the run-time client that
        /// initiates a service invocation.
        /// </param>
        /// <param name="taxReturnProjectId">
        /// The id for the tax return project instance associated with this context.
        /// This value must be specified by the caller.  A null reference value or an empty string
        /// is not allowed.
        /// </param>
        public EnumerateGroupCopiesContext(string runtimeId, string taxReturnProjectId)
            : base(runtimeId, taxReturnProjectId)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether to return a hierarchal collection of group
        /// "owned" by other group.
        /// </summary>
        public bool Hierarchal
        {
            // Neither constructor assigns the field, so a new context starts with this false and
            // asks for a non-hierarchal collection unless the caller sets it.
            get
            {
                return myHierarchal;
            }

            set
            {
                // The value is only stored here and nothing in this class reads it. Its effect
                // depends on whichever code receives the context.
                myHierarchal = value;
            }
        }
    }
}

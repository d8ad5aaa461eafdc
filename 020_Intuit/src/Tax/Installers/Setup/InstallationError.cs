namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Defines Installation errors that will be recorded during installation.
    /// </summary>
    public class InstallationError
    {
        /// <summary>
        /// The error code recorded
        /// </summary>
        private uint? m_errorCode;

        /// <summary>
        /// The error description
        /// </summary>
        private string m_errorDescription;

        /// <summary>
        /// The details pertaining to error
        /// </summary>
        private string m_errorDetails;

        /// <summary>
        /// The error solution URL.
        /// </summary>
        private string m_errorSolutionURL;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationError"/> class.
        /// </summary>
        /// <param name="code">The error code.</param>
        /// <param name="description">The error description.</param>
        /// <param name="details">The error detailed.</param>
        /// <param name="solutionurl">The error solution URL.</param>
        public InstallationError(uint code, string description, string details, string solutionurl)
        {
            // Description and solution URL are set only here. Code and details can be replaced
            // later through their setters.
            this.m_errorCode = code;
            this.m_errorDescription = description;
            this.m_errorDetails = details;
            this.m_errorSolutionURL = solutionurl;
        }

        /// <summary>
        /// Gets or sets the code of the installation error.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        public uint ErrorCode
        {
            // Reads 0 if no code is held. The only constructor and the setter both assign one.
            get { return m_errorCode.HasValue ? m_errorCode.Value : (uint)0; }
            set { this.m_errorCode = value; }
        }

        /// <summary>
        /// Gets or sets the installationerror details.
        /// </summary>
        /// <value>
        /// The error details.
        /// </value>
        public string ErrorDetails
        {
            // Details are the only text field that can change after construction.
            get { return m_errorDetails; }
            set { this.m_errorDetails = value; }
        }

        /// <summary>
        /// Gets the error description.
        /// </summary>
        /// <value>
        /// The error description.
        /// </value>
        public string ErrorDescription
        {
            get { return m_errorDescription; }
        }

        /// <summary>
        /// Gets the error solution URL.
        /// </summary>
        /// <value>
        /// The error solution URL.
        /// </value>
        public string ErrorSolutionURL
        {
            get { return m_errorSolutionURL; }
        }

    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    /// <summary>
    /// Contains all information needed to authenticate a persisted tax return
    /// </summary>
    public class AuthenticationContext
    {
        /// <summary>
        /// FileName starts as an empty string and Credentials starts as a fresh, empty credentials
        /// object, so neither is null until a caller assigns null. ResultCode starts as OK, the
        /// first member of the enum.
        /// </summary>
        private AuthenticationResultCode myResultCode;
        private string myFileName = string.Empty;
        private AuthenticationCredentialsData myCredentials = new AuthenticationCredentialsData();

        /// <summary>
        /// Constructor
        /// </summary>
        public AuthenticationContext() {}

        /// <summary>
        /// Gets or sets the tax return file name
        /// </summary>
        public string FileName
        {
            get
            { 
                return myFileName;
            }
            set 
            { 
                myFileName = value; 
            }
        }

        /// <summary>
        /// Gets or sets the authentication credentials
        /// </summary>
        public AuthenticationCredentialsData Credentials
        {
            get
            {
                return myCredentials;
            }
            set
            {
                myCredentials = value;
            }
        }

        /// <summary>
        /// Gets or sets the authentication result code
        /// </summary>
        public AuthenticationResultCode ResultCode
        {
            get
            {
                return myResultCode;
            }
            set
            {
                myResultCode = value;
            }
        }
    }
}

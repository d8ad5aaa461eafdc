namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    using Intuit.Dalvevik.Quaroria.Persistence;

    /// <summary>
    /// Checks the password of a tax container file (another return, e.g. last year's to transfer).
    /// </summary>
    public class FileProtectionService : IFileProtectionService
    {
        private static readonly FileProtectionService instance = new FileProtectionService();

        public static FileProtectionService Instance
        {
            get { return instance; }
        }

        /// <summary>The credentials that opened the last protected file.</summary>
        public AuthenticationCredentialsData Credentials { get; set; }

        /// <summary>
        /// OK for a file without a password, or with the one given; CredentialsRequired when it
        /// has one and none is given; InvalidPassword when the one given is wrong; Unknown when the
        /// file is not a container.
        /// </summary>
        public AuthenticationResultCode Authenticate(string fileName, AuthenticationCredentialsData credentials)
        {
            SecurityData security;
            using (ZipContainer container = new ZipContainer())
            {
                try
                {
                    container.OpenContainerAndPrepareManifest(fileName);
                }
                catch (PersistenceException)
                {
                    return AuthenticationResultCode.Unknown;
                }

                security = container.SecurityData;
                container.CloseContainer();
                if (security == null)
                {
                    return AuthenticationResultCode.OK;
                }

                if (credentials == null || string.IsNullOrEmpty(credentials.Password))
                {
                    return AuthenticationResultCode.CredentialsRequired;
                }

                if (!TaxContainerAuthenticationManager.Instance.SetDocumentKey(container, security, credentials.Password))
                {
                    return AuthenticationResultCode.InvalidPassword;
                }
            }

            this.Credentials = credentials;
            return AuthenticationResultCode.OK;
        }

        public void RemoveCredentials()
        {
            this.Credentials = null;
        }
    }
}

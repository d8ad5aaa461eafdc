using System.Linq;

namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    /// <summary>
    /// Interface for the file protection service
    /// Used for authenticating a tax return
    /// </summary>
    public interface IFileProtectionService
    {
        /// <summary>
        /// Gets or sets authentication credentials
        /// </summary>
        AuthenticationCredentialsData Credentials
        {
            // The credentials held here stay in memory until RemoveCredentials is called.
            get;
            set;
        }

        /// <summary>
        /// Authenticates a file using given credentials
        /// </summary>
        /// <param name="fileName">File name to authenticate</param>
        /// <param name="credentials">Authentication credentials</param>
        /// <returns>An authentication result</returns>
        AuthenticationResultCode Authenticate(string fileName, AuthenticationCredentialsData credentials);

        /// <summary>
        /// Removes authentication credential from memory
        /// </summary>
        void RemoveCredentials();
    }
}

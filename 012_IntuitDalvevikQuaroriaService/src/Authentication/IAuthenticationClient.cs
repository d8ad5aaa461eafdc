using System;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    /// <summary>
    /// A client is not bound to a scope at construction. Initialize supplies it, and after that the
    /// remaining members take no scope argument.
    /// </summary>
    public interface IAuthenticationClient
    {
        // initialize client
        bool Initialize(ScopeType scopeType);

        // sign-in asynchronously with username and password, token requested for specific expiration
        Task<SignInResult> SignInAsync(string username, string password, ScopeType scopeType, int expirationInSeconds);

        // sign-in with web authenticate response encoded as uri
        Task<SignInResult> SignInWithWebAuthResponseAsync(Uri oAuthResponseUri);

        // sign-out async
        void SignOut(Action signoutCompleted);

        // gets a value indicating whether user is signed in
        bool IsUserSignedIn();

        string GetTicket();

        // gets the authentication header to include in http request
        string GetAuthHeader();

        // get id of authenticated user
        string GetUserId();

        // get remaining authenticated time
        TimeSpan GetRemainingTime();

        Uri CreateWebSignInRequest(Uri baseUri, Uri redirectUri, NameValueCollection extraParams);

        /// <summary>
        /// This follows the Try pattern: the bool result says whether expirationTime holds a usable
        /// value.
        /// </summary>
        bool GetTicketExpirationTime(out System.DateTime expirationTime);

        /// <summary>
        /// Gets the primary email address of the user who is logged into the service
        /// </summary>
        /// <returns>The users primary email address</returns>
        string GetUserPrimaryEmail();
    }

    /// <summary>
    /// Each call to Create is expected to return a client that Initialize then binds to a single
    /// scope.
    /// </summary>
    public interface IAuthenticationClientFactory
    {
        IAuthenticationClient Create();
    }
}

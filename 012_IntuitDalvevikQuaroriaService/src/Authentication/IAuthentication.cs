using System;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    /// <summary>
    /// Every operation except the obsolete GetCurrentUserId overload works per ScopeType, so one
    /// user can hold sign-ins for several scopes at once.
    /// </summary>
    public interface IAuthentication
    {
        // sign-in asynchronously with username and password, request access for scope
        Task<SignInResult> SignInAsync(string username, string password, ScopeType accessScopeType);

        // sign-in with web authenticate response encoded as uri, obtain access for scope
        Task<SignInResult> SignInWithWebAuthResponseAsync(Uri oAuthResponseUri, ScopeType accessScopeType);

        // sign-out
        void SignOut(ScopeType scopeType, Action signoutCompleted=null);

        // gets a value indicating whether user is signed in
        bool IsUserSignedIn(ScopeType scopeType);

        // gets the authentication header to include in http request
        string GetAuthHeader(ScopeType accessScopeType);

        // get id of authenticated user
        [Obsolete("GetCurrentUserId() is deprecated, please use GetCurrentUserId(ScopeType accessScopeType) instead.")]
        String GetCurrentUserId();

        //get  user id  for scope
        String GetCurrentUserId(ScopeType accessScopeType);

        // get remaining authenticated time
        String GetRemainingTime(ScopeType accessScopeType);

        // set authentication client factory
        void SetAuthClientFactory(IAuthenticationClientFactory factory);

        /// <summary>
        /// Builds the request URI for web sign-in. Its response is then passed to
        /// SignInWithWebAuthResponseAsync for the same scope.
        /// </summary>
        Uri CreateWebSignInRequest(Uri baseUri, Uri redirectUri, ScopeType accessScopeType, NameValueCollection extraParams);

        /// <summary>
        /// The username is optional and defaults to an empty string.
        /// </summary>
        bool ShowSignInDialog(ScopeType scopeType, string username = "");

        /// <summary>
        /// Gets the user's primary email address for the user logged into the CFP STS service
        /// </summary>
        /// <param name="accessScopeType">The access scope type</param>
        /// <returns>The users primary email</returns>
        string GetCurrentUserPrimaryEmail(ScopeType accessScopeType);
    }
}

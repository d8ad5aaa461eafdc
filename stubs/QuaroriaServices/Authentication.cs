// Stand-in for the sign-in service (the account server can't be had): nobody is ever signed in, and a sign-in fails.
namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Intuit.Dalvevik.Quaroria.Service.Authentication;

    public class AuthenticationImpl : IAuthentication
    {
        public Task<SignInResult> SignInAsync(string username, string password, ScopeType accessScopeType) { return Task.FromResult(default(SignInResult)); }

        public Task<SignInResult> SignInWithWebAuthResponseAsync(Uri oAuthResponseUri, ScopeType accessScopeType) { return Task.FromResult(default(SignInResult)); }

        public void SignOut(ScopeType scopeType, Action signoutCompleted=null) { }

        public bool IsUserSignedIn(ScopeType scopeType) { return false; }

        public string GetAuthHeader(ScopeType accessScopeType) { return string.Empty; }

        public String GetCurrentUserId() { return string.Empty; }

        public String GetCurrentUserId(ScopeType accessScopeType) { return string.Empty; }

        public String GetRemainingTime(ScopeType accessScopeType) { return string.Empty; }

        public void SetAuthClientFactory(IAuthenticationClientFactory factory) { }

        public Uri CreateWebSignInRequest(Uri baseUri, Uri redirectUri, ScopeType accessScopeType, NameValueCollection extraParams) { return default(Uri); }

        public bool ShowSignInDialog(ScopeType scopeType, string username = "") { return false; }

        public string GetCurrentUserPrimaryEmail(ScopeType accessScopeType) { return string.Empty; }
    }
}

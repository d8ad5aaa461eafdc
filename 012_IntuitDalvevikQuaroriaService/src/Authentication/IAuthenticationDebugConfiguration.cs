/*
 * Debug hooks per scope that read the ticket, or override, reset or read the token expiry, each
 * returning a bool status.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    public interface IAuthenticationDebugConfiguration
    {
        string GetTicket(ScopeType scopeType);

        bool OverrideTokenExpirationTime(ScopeType scope, int expiration);

        bool ResetTokenExpirationTime(ScopeType scope);

        bool GetTokenExpirationTime(ScopeType scope, out System.DateTime expirationTime);
    }
}

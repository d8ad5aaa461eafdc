/*
 * Result codes for file authentication; an unset ResultCode field is OK.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    public enum AuthenticationResultCode
    {
        OK,
        CredentialsRequired,
        InvalidPassword,
        InvalidSecurityAnswer,
        Unknown
    }
}

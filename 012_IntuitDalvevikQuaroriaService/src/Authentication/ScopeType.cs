/*
 * Token scopes and token expiry times; the two CFP expiry values are in seconds.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Authentication
{
    public enum ScopeType
    {
        CfpShortLived,
        CfpLongLived,
        IUS,
        IDO,
        None,
    }
    public enum TOKEN_EXPIRY_TIME_TYPE
    {
        IUS_TOKEN_EXPIRY_TIME = 15552000,
        /// <summary>
        /// 60 × 60 × 24 × 90 = 7,776,000 seconds.
        /// </summary>
        CFP_LONG_LIVE_TOKEN_EXPIRY_TIME = 60 /*seconds*/ * 60 /*mins*/ * 24 /*hours*/ * 90 /*days*/,
        /// <summary>
        /// 60 × 5 = 300 seconds.
        /// </summary>
        CFP_SHORT_LIVE_TOKEN_EXPIRY_TIME = 60 /*seconds*/ *  5 /*mins*/,
    }
}

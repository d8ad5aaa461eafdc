/*
 * Holds the string constants for registration submission: result keys, header prefixes that
 * callers finish by appending a value, fixed error messages, the endpoint configuration key,
 * environment names with their app tokens, and default request values.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Registration
{
    public class RegistrationConst
    {
        public const string RegistrationSuccessfulKey = @"Intuit.Dalvevik.Quaroria.Service.Registration.RegistrationSuccessful";
        public const string badRequestKey = "Intuit.Dalvevik.Quaroria.Service.Registration.BadRequest";
        public const string serverUnavailable = "Intuit.Dalvevik.Quaroria.Service.Registration.serverUnavailable";
        public const string nullAccessToken = "Access Token is null";
        /// <summary>
        /// Each prefix ends where its value goes, so "abc" appended here gives
        /// "Authorization:bearer abc".
        /// </summary>
        public const string bearerHeaderParameter = "Authorization:bearer ";
        public const string intuitOfferingId = "intuit_offeringId:";
        public const string intuitTid = "intuit_tid:";
        /// <summary>
        /// Unlike the other intuit_ prefixes, this one already holds its value and is used as is.
        /// </summary>
        public const string intuitLocale = "intuit_locale:en_US";
        public const string RegistrationURLKey = "Endpoint.OnLineReg";
        /// <summary>
        /// The message repeats RegistrationURLKey's text, so changing one without the other makes
        /// them disagree.
        /// </summary>
        public const string MissingURLError = @"RegistrationService::Submit - Missing endpoint in UrlConfig: Endpoint.OnLineReg";
        public const string serverUnavailableError = @"Registration submission returned error status, Server not available";
        public const string networkConnectivityError = @"Registration error: No network connectivity.";
        public const string authHeaderBasic = "Authorization:Basic ";
        public const string postBodyForBearerToken = "grant_type=client_credentials";
        public const string serverEnvironment = @"Intuit.Dalvevik.Quaroria.Service.Authentication.ServerEnvironment";
        /// <summary>
        /// The two names differ in capitalization, so a case-sensitive comparison must match each
        /// exactly.
        /// </summary>
        public const string prodEnvironment = "Prod";
        public const string preProdEnvironment = "preprod";
        public const string appTokenForpreProdEnvironment = "PREPROD_APP_TOKEN_PLACEHOLDER";
        public const string appTokenForProdEnvironment = "PROD_APP_TOKEN_PLACEHOLDER";
        public const string country = "US";
        public const string phoneType = "WORK";
        public const string jsonEncodingforgZip = "gzip";
        public const string jsonEncodingforgZipDeflate = "gzip,deflate";
        public const string EISCorrelationId = "eis_correlation_id";

    }
}

using Intuit.Jalrato.Map.Features.Reporter;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    /// <summary>
    /// The problem reporter: the product that a problem report describes and the error code that it carries.
    /// </summary>
    public class Reporter
    {
        public static string ProductName { get; private set; }
        public static string ProductVersion { get; private set; }
        public static int? ErrorCode { get; private set; }

        /// <summary>
        /// Sets the product and the error of the next report (ApiLogger calls it for an error that reports its own code).
        /// </summary>
        public static void InitializeProductInfo(string productName, string version, IReportErrorOverride error)
        {
            ProductName = productName;
            ProductVersion = version;
            ErrorCode = error == null ? null : error.ErrorCode;
        }
    }
}

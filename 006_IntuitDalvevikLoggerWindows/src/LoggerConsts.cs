using System;

namespace Intuit.Dalvevik.LoggerWindows
{
    /// <summary>
    /// Key names for the dictionary passed to Initialize. Each key reaches the native component
    /// unchanged through SetProperties, so renaming a value changes what the native side receives.
    /// </summary>
    public class LoggerConsts
    {
        /// <summary>
        /// Product key for dictionary
        /// </summary>
        public const String PRODUCT_KEY = "Product";

        /// <summary>
        /// SKU key for dictionary
        /// </summary>
        public const String SKU_KEY = "SKU";

        /// <summary>
        /// Platform key for dictionary
        /// </summary>
        public const String PLATFORM_KEY = "Platform";

        /// <summary>
        /// MTaxYear key for dictionary
        /// </summary>
        public const String TAX_YEAR_KEY = "TaxYear";

        /// <summary>
        /// Machine id key for dictionary
        /// </summary>
        public const String MACHINE_ID_KEY = "MachineID";

        /// <summary>
        /// Application version key for dictionary
        /// </summary>
        public const String APPLICATION_VERSION_KEY = "ApplicationVersion";
    }
}

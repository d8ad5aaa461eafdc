namespace Intuit.Dalvevik.Quaroria.Kernel.Config
{
    /// <summary>
    /// The names of the application's configurations (Intuit.Dalvevik.Map.ConfigManager reads each
    /// from "name.xml").
    /// </summary>
    public static class ConfigConst
    {
        /// <summary>The application's settings, shipped with it.</summary>
        public const string WntaConfiguration = "WntaConfiguration";

        /// <summary>The user's preferences, written back as they change.</summary>
        public const string WntaPreferences = "WntaPreferences";

        /// <summary>The product's settings for the calculation engine.</summary>
        public const string ProductConfiguration = "ProductConfiguration";

        /// <summary>The product's attributes (edition, features on or off).</summary>
        public const string ProductAttributes = "ProductAttributes";

        /// <summary>The product's web addresses.</summary>
        public const string ProductUrlConfiguration = "ProductUrlConfiguration";
    }
}

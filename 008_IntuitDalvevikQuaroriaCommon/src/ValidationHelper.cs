using System.Text.RegularExpressions;

namespace Intuit.Dalvevik.Quaroria.Common
{
    /// <summary>
    /// Each pattern is built once and shared. Regex.IsMatch throws ArgumentNullException on null
    /// text, so callers must pass a string.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// The numberregex
        /// </summary>
        private static readonly Regex numberRegex = new Regex("^[0-9]+$");
        /// <summary>
        /// The alphanumericregex
        /// </summary>
        private static readonly Regex alphanumericRegex = new Regex("^[a-zA-Z0-9]*$");
        /// <summary>
        /// The emailregex
        /// </summary>
        private static readonly Regex emailRegex = new Regex(@"^(([^<>()[\]\\.,;:\s@]+(\.[^<>()[\]\\.,;:\s@]+)*)|("".+""))@((\[?[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\]?)|(([a-zA-Z0-9]+[\-]?[a-zA-Z0-9]+\.)+[a-zA-Z]{2,}))$");

        /// <summary>
        /// Determines whether [is number text] [the specified text].
        /// </summary>
        /// <param name="text">The text.</param>
        public static bool IsNumberText(string text)
        {
            return numberRegex.IsMatch(text);
        }

        /// <summary>
        /// Determines whether [is alpha numeric text] [the specified text].
        /// </summary>
        /// <param name="text">The text.</param>
        public static bool IsAlphaNumericText(string text)
        {
            // The pattern uses * rather than +, so an empty string returns true. Only ASCII
            // letters and digits pass.
            return alphanumericRegex.IsMatch(text);
        }

        /// <summary>
        /// Determines whether [is valid email address] [the specified text].
        /// </summary>
        /// <param name="text">The text.</param>
        public static bool IsValidEmailAddress(string text)
        {
            // The domain must be a dotted IPv4 form, with or without brackets, or ASCII labels
            // ending in a top-level part of two or more letters.
            return emailRegex.IsMatch(text);
        }
    }
}

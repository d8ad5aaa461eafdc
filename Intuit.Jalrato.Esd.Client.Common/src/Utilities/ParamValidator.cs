/*
 * Static guards that return quietly on valid input and otherwise throw, so callers run them before
 * touching an argument; the string check reuses the null check.
 */
using System;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    /// <summary>
    /// Argument checks: each throws an ArgumentException (or a subclass) naming the argument.
    /// </summary>
    public static class ParamValidator
    {
        public static void CheckIsNotNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void CheckIsNotNullOrEmptyString(string value, string name)
        {
            CheckIsNotNull(value, name);
            // CheckIsNotNull has already run, so Length is safe; only length 0 is refused, and " "
            // passes.
            if (value.Length == 0)
            {
                throw new ArgumentException("The value must not be empty.", name);
            }
        }

        /// <summary>
        /// The value must be a GUID in braces, e.g. {0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0}.
        /// </summary>
        public static void CheckIsGuidFormatB(string value, string name)
        {
            Guid guid;
            // Format "B" accepts only the 38-character braced form, so an unbraced GUID or null
            // fails here.
            if (!Guid.TryParseExact(value, "B", out guid))
            {
                throw new ArgumentException("'" + value + "' is not a GUID in the form {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}.", name);
            }
        }

        public static void CheckIsValidEnum(Enum value, string name)
        {
            // Only named members count, so a cast value such as (AskUserToCheckFrequency)3 throws.
            if (!Enum.IsDefined(value.GetType(), value))
            {
                throw new ArgumentOutOfRangeException(name, value, "Not a value of " + value.GetType().Name + ".");
            }
        }
    }
}

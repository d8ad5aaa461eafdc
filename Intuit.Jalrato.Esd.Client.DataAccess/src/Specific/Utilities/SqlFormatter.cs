using System;
using System.Globalization;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Specific.Utilities
{
    /// <summary>
    /// Writes values as SQL literals for the accessors' statements. Dates are stored in UTC as
    /// "yyyy-MM-dd HH:mm:ss.fff", so they sort and compare as text; readers convert them back
    /// with ToLocalTime.
    /// </summary>
    public static class SqlFormatter
    {
        public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";

        private const string NULL = "NULL";

        public static string FormatString(string value)
        {
            return value == null ? NULL : "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// An enum or other value, by its name (ToString).
        /// </summary>
        public static string FormatString(object value)
        {
            return value == null ? NULL : FormatString(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Null is written as the empty string (the ParentName of an application's row).
        /// </summary>
        public static string FormatNonNullableString(string value)
        {
            return FormatString(value ?? "");
        }

        public static string FormatBoolean(bool value)
        {
            return value ? "1" : "0";
        }

        public static string FormatNullableBoolean(bool? value)
        {
            return value.HasValue ? FormatBoolean(value.Value) : NULL;
        }

        public static string FormatDateTime(DateTime value)
        {
            return "'" + value.ToUniversalTime().ToString(DATE_TIME_FORMAT, CultureInfo.InvariantCulture) + "'";
        }

        public static string FormatNullableDateTime(DateTime? value)
        {
            return value.HasValue ? FormatDateTime(value.Value) : NULL;
        }

        public static string FormatNullableInt(int? value)
        {
            return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : NULL;
        }

        public static string FormatNullableFloat(float? value)
        {
            return value.HasValue ? value.Value.ToString("R", CultureInfo.InvariantCulture) : NULL;
        }

        public static string FormatUri(Uri value)
        {
            return value == null ? NULL : FormatString(value.OriginalString);
        }
    }
}

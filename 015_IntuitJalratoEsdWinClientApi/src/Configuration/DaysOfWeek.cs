using System;

namespace Intuit.Jalrato.Esd.WinClient.Api.Configuration
{
    /// <summary>
    ///   Specifies one or more days of the week.
    /// </summary>
    [Flags]
    public enum DaysOfWeek
    {
        /// <summary>
        /// Flag values can be combined. InstallSchedule parses each day by its name, so renaming a
        /// member breaks that lookup.
        /// </summary>
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }
}

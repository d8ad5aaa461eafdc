using System;
using System.IO;

namespace Intuit.Jalrato.Esd.WinClient.Application
{
    /// <summary>
    /// How the workers' runs start: on their timers, or (Manual) only through OverrideManager's marker files.
    /// </summary>
    internal enum OverrideMode
    {
        None,
        Manual
    }

    /// <summary>
    /// The override of the workers' schedule, from the service's configuration file: Intuit.Esd.OverrideMode
    /// ("Manual") and Intuit.Esd.OverrideDirectory (the folder of the marker files; else the temporary folder).
    /// </summary>
    internal class OverrideSettings
    {
        internal static readonly OverrideSettings Instance = new OverrideSettings();

        private OverrideSettings()
        {
            string mode = System.Configuration.ConfigurationManager.AppSettings["Intuit.Esd.OverrideMode"];
            Mode = string.IsNullOrEmpty(mode) ? OverrideMode.None : (OverrideMode)Enum.Parse(typeof(OverrideMode), mode, true);
        }

        internal OverrideMode Mode { get; private set; }

        internal static string OverrideDirectory
        {
            get { return System.Configuration.ConfigurationManager.AppSettings["Intuit.Esd.OverrideDirectory"] ?? Path.GetTempPath(); }
        }
    }
}

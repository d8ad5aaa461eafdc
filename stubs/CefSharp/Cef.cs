// Stand-in for CefSharp (the embedded Chromium browser), which no registry here serves: it keeps
// the settings and session that part 013's start and shutdown hand it; no browser runs.
namespace CefSharp
{
    using System.Collections.Generic;

    public enum LogSeverity
    {
        Default,
        Verbose,
        Info,
        Warning,
        Error,
        Disable = 99,
    }

    /// <summary>
    /// The browser engine's settings.
    /// </summary>
    public class CefSettings
    {
        public CefSettings()
        {
            this.CefCommandLineArgs = new Dictionary<string, string>();
        }

        public IDictionary<string, string> CefCommandLineArgs { get; private set; }

        public string CachePath { get; set; }

        public string LocalesDirPath { get; set; }

        public string ResourcesDirPath { get; set; }

        public bool PersistSessionCookies { get; set; }

        public bool PersistUserPreferences { get; set; }

        public bool WindowlessRenderingEnabled { get; set; }

        public int RemoteDebuggingPort { get; set; }

        public LogSeverity LogSeverity { get; set; }

        public void SetOffScreenRenderingBestPerformanceArgs()
        {
            this.CefCommandLineArgs["disable-gpu-compositing"] = "1";
        }

        public void DisableGpuAcceleration()
        {
            this.CefCommandLineArgs["disable-gpu"] = "1";
        }
    }

    /// <summary>
    /// The session's cookies.
    /// </summary>
    public class CookieManager
    {
        private readonly Dictionary<string, string> cookies = new Dictionary<string, string>();

        /// <summary>
        /// Deletes the cookies of the address (all when empty) with the name (all when empty).
        /// </summary>
        public bool DeleteCookies(string url, string name)
        {
            this.cookies.Clear();
            return true;
        }
    }

    /// <summary>
    /// The browser engine of the process: initialized once, shut down once.
    /// </summary>
    public static class Cef
    {
        private static readonly CookieManager cookieManager = new CookieManager();

        public static bool IsInitialized { get; private set; }

        public static CefSettings Settings { get; private set; }

        public static bool Initialize(CefSettings settings)
        {
            Settings = settings;
            IsInitialized = true;
            return true;
        }

        public static CookieManager GetGlobalCookieManager()
        {
            return cookieManager;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }
    }
}

using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Diagnostics;

namespace Intuit.Analytics.Client.Internal.Helper
{
    /// <summary>
    /// ProductName/Version ProcessName/Version
    /// .Net/Version OsType/Version (Os displayed version)
    /// </summary>
    public class HttpUserAgent
    {
        /// <summary>
        /// The lazy-initialized, singleton instance.
        /// </summary>
        private static readonly HttpUserAgent sHttpUserAgent = new HttpUserAgent();

        public static HttpUserAgent Instance
        {
            get { return HttpUserAgent.sHttpUserAgent; }
        }

        private HttpUserAgent()
        {
            this.Text = GenerateUserAgentText();
        }

        /// <summary>
        /// Gets the User-Agent HTTP header value that conforms with the W3C's specification. En.wikipedia.org/wiki/User_agent#format
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Builds the header once per process at first use of Instance. The OS part is the
        /// spaceless caption, then OSVersion.Version, then the VersionString with the version
        /// number stripped, in parentheses.
        /// </summary>
        private static string GenerateUserAgentText()
        {
            var assembly = Assembly.GetExecutingAssembly();
            var executingAssemblyName = assembly.GetName();
            var currentProcess = Process.GetCurrentProcess();

            // Remove whitespace from all values, W3C recommends no whitespace.
            string productName = Regex.Replace(executingAssemblyName.Name, @"\s+", "");
            // MainModule can throw for processes that cannot read their own module information. An
            // exception here would make the type initializer fail.
            string processName = Regex.Replace(Process.GetCurrentProcess().MainModule.ModuleName, @"\s+", "");

            // This triggers a WMI query through EnvironmentInfo the first time it runs.
            string osType = Regex.Replace(EnvironmentInfo.Instance.WindowsDisplayName, @"\s+", "");
            
            //ProductName/Version ProcessName/Version .Net/Version OsType/Version	(Os displayed version)
            string userAgentText =
                $"{productName}" +
                $"/{executingAssemblyName.Version} " +
                $"{processName}" +
                $"/{currentProcess.MainModule.FileVersionInfo.FileVersion} " +
                $".Net" +
                $"/{System.Environment.Version} "+
                $"{osType}" +
                $"/{Environment.OSVersion.Version} {"("}{Environment.OSVersion.VersionString.Replace(Environment.OSVersion.Version.ToString(),"").Trim()}{")"}";

            return userAgentText;
        }
    }
}

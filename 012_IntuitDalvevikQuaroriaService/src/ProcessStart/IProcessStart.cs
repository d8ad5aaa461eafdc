namespace Intuit.Dalvevik.Quaroria.Service.ProcessStart
{
    using System.Diagnostics;

    /// <summary>
    /// StartProcess invokes the system for launching external processes.
    /// <example>
    /// IProcessStart processStart = ProcessContext.Get(ProcessIdConstants.User).Container.Resolve &lt;IProcessStart&gt;();
    /// processStart.StartAtUrl("http://www.google.com");
    /// </example>
    /// </summary>
    public interface IProcessStart
    {
        /// <summary>
        /// <para>Opens a given URL in the default browser.</para>
        /// <para>WARNING: This may launch the desktop browser outside of an EXE releated 
        /// that may be embedding QUARORIA BHO only features associated to the current
        /// browser(i.e. Excel Import session).
        /// </para>
        /// </summary>
        /// <param name="url">URL to open</param>
        void StartAtUrl(string url);

        /// <summary>
        /// Launchs a new process.
        /// Recommend using a blocking call to WaitForExit() to avoid leaving processes running in the background.
        /// </summary>
        /// <param name="theProcess">New process to invoke.</param>
        void StartProcess(ProcessStartInfo theProcess);
    }
}

/*
 * Lets an outside process trigger and observe a background pass through marker files in the
 * override directory. A one-second repeating timer, enabled only in manual override mode, polls
 * for a "<name>_Start.tmp" file; when found it deletes the file and raises StartProcessing. After
 * the pass, FinishProcessing writes "<name>_Finished.tmp" with SUCCESS or FAIL plus the error
 * details, again only in manual mode. Both marker files are deleted on construction so stale ones
 * from an earlier run are not acted on.
 */
using System;
using System.IO;
using System.Reflection;
using System.Timers;
using Intuit.Jalrato.Esd.WinClient.Api.Internal.Logging;
using Intuit.Jalrato.Esd.Core.Portable.Logging;

namespace Intuit.Jalrato.Esd.WinClient.Application
{
    class OverrideManager
    {
        private static ApiLogger mLog = ApiLogger.GetInstance(MethodBase.GetCurrentMethod().DeclaringType);

        #region Member Variables
        private string mStartFileName;
        private string mFinishFileName;
        /// <summary>
        /// Polls once per second; AutoReset is set to true so polling continues until Stop.
        /// </summary>
        private Timer mBackgroundTimer = new Timer(1000);
        #endregion
        #region Events
        internal event EventHandler<EventArgs> StartProcessing;
        #endregion
        #region Constructors

        /// <summary>
        /// The name keeps each caller's marker files apart, e.g. a name of "Checker" yields
        /// Checker_Start.tmp and Checker_Finished.tmp.
        /// </summary>
        internal OverrideManager(string name)
        {
            string dir = OverrideSettings.OverrideDirectory;

            mStartFileName = Path.Combine(dir, name + "_Start.tmp");
            if (File.Exists(mStartFileName))
            {
                File.Delete(mStartFileName);
            }
            
            mFinishFileName = Path.Combine(dir, name + "_Finished.tmp");
            if (File.Exists(mFinishFileName))
            {
                File.Delete(mFinishFileName);
            }

            mBackgroundTimer.AutoReset = true;
            mBackgroundTimer.Elapsed += new ElapsedEventHandler(mBackgroundTimer_Elapsed);
        }
        #endregion
        #region Private Methods

        void mBackgroundTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The start file is deleted before the event fires, so one file triggers one pass even
            // though polling continues.
            if (File.Exists(mStartFileName))
            {
                File.Delete(mStartFileName);
                FireStartProcessingEvent();
            }
        }

        private void FireStartProcessingEvent()
        {
            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            EventHandler<EventArgs> handler = StartProcessing;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
        #endregion
        #region Internal Methods
        internal void Start()
        {
            // Outside manual mode the polling stays off, so a start file is ignored.
            mBackgroundTimer.Enabled = OverrideSettings.Instance.Mode == OverrideMode.Manual;
        }

        internal void Stop()
        {
            mBackgroundTimer.Enabled = false;
        }

        internal void FinishProcessing(Exception ex)
        {
            try
            {
                // Outside manual mode no finish file is written, matching the polling being off.
                if (OverrideSettings.Instance.Mode != OverrideMode.Manual)
                {
                    return;
                }
                else if (ex != null)
                {
                    // The first line is FAIL, followed by the exception message and stack trace
                    // joined by a dash.
                    File.WriteAllText(mFinishFileName, "FAIL\r\n" + ex.Message + "-" + ex.StackTrace);
                }
                else
                {
                    File.WriteAllText(mFinishFileName, "SUCCESS");
                }
            }
            catch (Exception ee)
            {
                // A write failure is only logged, so reporting never throws back into the caller's
                // pass.
                mLog.Error("Error writing " + mFinishFileName, ee);
            }
        }
        #endregion
    }
}

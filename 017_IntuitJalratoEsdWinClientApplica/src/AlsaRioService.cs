/*
 * Windows service that hands its start and stop requests to an UpdateServiceWorker created at each
 * start. Errors from either step are written to the log and not rethrown, so the service control
 * manager sees start and stop as succeeding even when the worker fails.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;

namespace Intuit.Jalrato.Esd.WinClient.Application.UpdateService
{
    public class AlsaRioService : ServiceBase
    {
        private UpdateServiceWorker mUpdateServiceWorker;

        // Required designer variable.
        private IContainer components = null;


        /// <summary>
        /// Constructor
        /// </summary>
        public AlsaRioService()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                // A new worker is built on every start. Its Start catches its own errors, so this
                // catch mostly covers failures in the constructor or in the logging setup.
                mUpdateServiceWorker = new UpdateServiceWorker(this);
                mUpdateServiceWorker.Start();
            }
            catch (Exception ex)
            {
                Logger.LogError("Failed to start AlsaRio Service v4", ex);
            }
        }

        protected override void OnStop()
        {
            try
            {
                // The field is still null if OnStart never ran or failed before the worker was
                // constructed.
                if (mUpdateServiceWorker != null)
                {
                    mUpdateServiceWorker.Stop();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Failed to stop AlsaRio Service v4", ex);
            }
        }

        /// <summary>
        /// Disposes the service
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method sets up the service.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ServiceName = "AlsaRio Service";
        }
    }
}

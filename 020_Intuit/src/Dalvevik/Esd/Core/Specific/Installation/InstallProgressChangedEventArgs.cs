/*
 * Abstract base for install progress event data. Most members are plain settable values.
 * ProgressPercentage either returns a value that was set explicitly or asks the subclass for a
 * forward percentage through CalculateForwardPercentage, and flips that figure when Direction is
 * Backward.
 */
using System;

namespace Intuit.Jalrato.Esd.Core.Specific.Installation
{
    public abstract class InstallProgressChangedEventArgs : EventArgs
    {
        private string mDescription;
        private bool mAllowCancelation;
        /// <summary>
        /// Defaults to Forward, the enum's first member, until it is set.
        /// </summary>
        private ProgressDirection mDirection;
        private int? mProgressPercentage;
        private TimeSpan? mEstimatedTimeRemaining;
        private bool mInitializing;
        private bool mWaitingForInstallerService;

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public bool AllowCancelation
        {
            get { return mAllowCancelation; }
            set { mAllowCancelation = value; }
        }

        public ProgressDirection Direction
        {
            get { return mDirection; }
            set { mDirection = value; }
        }

        public int ProgressPercentage
        {
            get
            {
                // Only an explicit set overrides the computed value, and it cannot be cleared
                // again because the setter takes a plain int.
                if (!mProgressPercentage.HasValue)
                {
                    if (mDirection == ProgressDirection.Forward)
                    {
                        return this.CalculateForwardPercentage();
                    }
                    else
                    {
                        // Backward progress counts down, so a forward figure of 30 is reported as
                        // 70. The result is not clamped, so it stays within 0-100 only if the
                        // subclass keeps its own figure there.
                        return 100 - this.CalculateForwardPercentage();
                    }
                }

                return mProgressPercentage.Value;
            }
            set { mProgressPercentage = value; }
        }

        public TimeSpan? EstimatedTimeRemaining
        {
            get { return mEstimatedTimeRemaining; }
            set { mEstimatedTimeRemaining = value; }
        }

        public bool Initializing
        {
            get { return mInitializing; }
            set { mInitializing = value; }
        }

        /// <summary>
        /// True while another installation holds the installer service and this one waits.
        /// </summary>
        public bool WaitingForInstallerService
        {
            get { return mWaitingForInstallerService; }
            set { mWaitingForInstallerService = value; }
        }

        protected abstract int CalculateForwardPercentage();

        protected InstallProgressChangedEventArgs()
        {
        }

        public enum ProgressDirection
        {
            Forward,
            Backward
        }
    }
}

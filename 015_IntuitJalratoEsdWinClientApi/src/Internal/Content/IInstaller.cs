/*
 * Internal contract for installing a delivery package's content: it reports whether administrator
 * rights or a restart are needed, offers an optional time estimate, and installs while reporting
 * cancellation through an out flag.
 */
using System;
using System.Windows.Forms;

using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Content
{
    /// <summary>
    ///   Installs the content of a delivery package.
    /// </summary>
    internal interface IInstaller
    {
        bool IsAdministratorRequiredToInstall { get; }

        RequiresComputerRestart DetermineRequiresComputerRestart { get; }

        TimeSpan? CalculateTimeEstimate();

        bool AllowCancelation { get; set; }

        void Install(bool userSolicited, IWin32Window ownerWindow, out bool userCanceled);
    }
}

/*
 * Public view of an update's installer: license-agreement handling through accept and decline
 * calls, release notes, the restart requirement and a time estimate, plus events for install
 * progress and completion.
 */
using System;

namespace Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced
{
    /// <summary>
    ///   Describes the installer of an update.
    /// </summary>
    public interface IInstallerInfo
    {
        bool HasEndUserLicenseAgreement { get; }

        Uri EndUserLicenseAgreement { get; }

        void AcceptEndUserLicenseAgreement();

        void DeclineEndUserLicenseAgreement();

        bool IsEndUserLicenseAgreementDeclined { get; }

        Uri ReleaseNotes { get; }

        RequiresComputerRestart RequiresComputerRestart { get; }

        TimeSpan EstimatedInstallTime { get; }

        event EventHandler<InstallProgressChangedEventArgs> ProgressChanged;

        event EventHandler<InstallCompletedEventArgs> InstallCompleted;
    }
}

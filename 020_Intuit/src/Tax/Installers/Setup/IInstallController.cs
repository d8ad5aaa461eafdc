/*
 * These contracts connect the installer's parts. The controller and the screen owner both extend
 * the install-variable dictionary, so screens read and write the same variables through their
 * owner. IInstallProcessOwner is what a screen implements to start or cancel package work and to
 * receive MSI progress, files-in-use and finished callbacks, which it can pass on to its owner.
 * The remaining types name the run mode, message box kinds, a handled window message, and Windows
 * Installer error numbers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.Core.Specific.Installation;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Whether the installer installs the product or maintains (repairs, removes) an installed one.
    /// </summary>
    public enum ApplicationMode
    {
        Install,
        Uninstall
    }

    /// <summary>
    /// The install variables of a run, by name.
    /// </summary>
    public interface IInstallerDataDictionary
    {
        bool isInstallVariableDefined(string key);

        /// <summary>
        /// The return type is the base InstallVariable whatever T is, so callers cast the result,
        /// as MsiInstallRollbackScreen does with RuntimeVariable.
        /// </summary>
        InstallVariable getInstallVariableForKey<T>(string key) where T : InstallVariable;

        void setInstallVariableForKey(string key, InstallVariable var);

        List<T> getVariablesOfType<T>() where T : InstallVariable;
    }

    /// <summary>
    /// One screen of the installer.
    /// </summary>
    public interface IInstallerScreen
    {
        string ScreenName { get; }
    }

    /// <summary>
    /// What runs the package installs and hears of their progress.
    /// </summary>
    public interface IInstallProcessOwner
    {
        void startInstallProcess();

        void startUninstallProcess();

        void cancelInstallProcess();

        bool checkIfAllMSIsInstalled();

        void installProgressChanged(object sender, MsiProgressChangedEventArgs e);

        void installFilesInUseDetected(object sender, FilesInUseDetectedEventArgs e);

        void installProcessFinished(object sender, EventArgs e);
    }

    /// <summary>
    /// The application's controller, as its user interface sees it.
    /// </summary>
    public interface IInstallController : IInstallerDataDictionary
    {
        void ExitApplication();

        void cancelInstallProcess();

        bool checkIfAllMSIsInstalled();

        string getAlternateScreenFromOwner(string original);

        ApplicationMode getMode();

        void installProcessFinished(object sender, EventArgs e);

        bool isOkToQuitApplication();

        int itemsInstalled();

        void startInstallProcess();

        void startUninstallProcess();
    }

    /// <summary>
    /// What owns the screens: the user interface controller.
    /// </summary>
    public interface IInstallerScreenOwner : IInstallerDataDictionary
    {
        bool ForceClose { get; set; }

        InstallerParentForm ParentWindow { get; }

        void cancelInstallProcess();

        bool checkIfAllMSIsInstalled();

        void displayErrorMessage(string error, string caption);

        void displayHelpTopicForScreen(IInstallerScreen sender, string screenName);

        void displayImpendingComputerShutdownMessage();

        void displayInfoWindowText(string title, string text);

        void displayInstallerScreen(IInstallerScreen sender, string screenName, bool comeback);

        void exitUI(bool force);

        void formCloseButton_Clicked(object sender, FormClosingEventArgs e);

        void formClosingButton_Clicked(object sender, FormClosingEventArgs e);

        string getAlternateScreenFromOwner(string original);

        void installProcessFinished(object sender, EventArgs e);

        void startInstallProcess();

        void startUninstallProcess();
    }

    /// <summary>
    /// The kinds of message box the installer distinguishes.
    /// </summary>
    public enum MessageBoxType
    {
        ERROR,
        WARNING,
        REBOOT
    }

    /// <summary>
    /// Window messages the installer's window answers.
    /// </summary>
    public static class WindowProc
    {
        /// <summary>
        /// Windows sends this message to ask whether the session may end at logoff or shutdown.
        /// </summary>
        public const int WM_QUERYENDSESSION = 0x0011;
    }

    /// <summary>
    /// Windows Installer error numbers, as InstallationErrorsController names them.
    /// </summary>
    public enum ErrorCodeConstants : uint
    {
        ErrorReadingFile = 1101,
        AccessDenied = 1303,
        FileInUse = 1306,
        NotEnoughDiskSpace = 1307,
        ErrorWritingToFile = 1310,
        CanNotCreateFolder1312 = 1312,
        CanNotWriteToFolder1315 = 1315,
        CanNotCreateFolder1317 = 1317,
        PathTooLong = 1320,
        InstallerRunOutOfPrivileges = 1321,
        FolderHasInvalidCharacter = 1324,
        DiskremovedError = 1327,
        UnableToApplyUpdate = 1328,
        InvalidSignature = 1330,
        CouldntCreateKey = 1401,
        RegCouldntWriteValueToKey = 1406,
        AnotherInstallInProgress = 1500,
        Windows_InstallerNotAccessible = 1601,
        Fatal_Error_During_Installing = 1603,
        ActionNotImplemented = 1605,
        AnotherInstallAlreadyInProgress = 1618,
        ServiceParticipateIsDisable = 1631,
        AnotherVersionInstalled = 1638,
        WiNotAccesible = 1719,
        AntiVirusLocksFile = 2203,
        UnableFindWi = 2318,
        Fail = 32767,
        UnexpectedError = 65535
    }
}

-- The store of one application's data folder, written from the statements of the client's
-- data accessors. Column types name what readers get back: BIT bool, INT int, INTEGER and
-- BIGINT long, DATETIME DateTime (UTC text "yyyy-MM-dd HH:mm:ss.fff"), NVARCHAR/NTEXT string.

CREATE TABLE DeliveryTarget (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Domain NVARCHAR NOT NULL,
    ParentName NVARCHAR NOT NULL DEFAULT '',
    Name NVARCHAR NOT NULL,
    DisplayName NVARCHAR,
    ShortDisplayName NVARCHAR,
    Version NVARCHAR NOT NULL,
    RegistrationDateTime DATETIME NOT NULL,
    AuthorPhase BIT NOT NULL DEFAULT 0,
    TestPhase BIT NOT NULL DEFAULT 0,
    VerifiedPhase BIT NOT NULL DEFAULT 0,
    LivePhase BIT NOT NULL DEFAULT 1,
    LastServerCheck DATETIME,
    Unregistered BIT NOT NULL DEFAULT 0
);

CREATE TABLE Application (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    DeliveryTargetId BIGINT NOT NULL REFERENCES DeliveryTarget (Id) ON DELETE CASCADE,
    ApplicationId NVARCHAR NOT NULL,
    SharedDownloadsFeatureEnabled BIT NOT NULL DEFAULT 0,
    SharedDownloadsServer BIT NOT NULL DEFAULT 0,
    SharedDownloadsClient BIT NOT NULL DEFAULT 0,
    LastCheckForUpdatesReminder DATETIME,
    LastUsedDateTime DATETIME,
    InactiveIfNotUsedDays INT NOT NULL DEFAULT 0,
    InternetConnectionMethod NVARCHAR,
    InstallLoggingMode NVARCHAR,
    ServerLoggingMode NVARCHAR,
    AutomaticUpdateSetting NVARCHAR,
    TimeOfDay NVARCHAR,
    Monday BIT NOT NULL DEFAULT 0,
    Tuesday BIT NOT NULL DEFAULT 0,
    Wednesday BIT NOT NULL DEFAULT 0,
    Thursday BIT NOT NULL DEFAULT 0,
    Friday BIT NOT NULL DEFAULT 0,
    Saturday BIT NOT NULL DEFAULT 0,
    Sunday BIT NOT NULL DEFAULT 0,
    MessageServer NVARCHAR,
    MetricsServer NVARCHAR,
    PermitDiagnosticDataUpload BIT NOT NULL DEFAULT 0,
    RemindMeLaterDate DATETIME,
    IsMetricsSender BIT,
    IsSendingEnabled BIT NOT NULL DEFAULT 1,
    SendAllFailures BIT NOT NULL DEFAULT 0,
    SamplePercent INT NOT NULL DEFAULT 100
);
CREATE INDEX IX_Application_ApplicationId ON Application (ApplicationId);

CREATE TABLE Component (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    DeliveryTargetId BIGINT NOT NULL REFERENCES DeliveryTarget (Id) ON DELETE CASCADE,
    ApplicationId NVARCHAR NOT NULL,
    ComponentId NVARCHAR NOT NULL,
    Enabled BIT NOT NULL DEFAULT 1,
    AutomaticUpdateSetting NVARCHAR
);

CREATE TABLE UXSettings (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ApplicationId BIGINT NOT NULL REFERENCES Application (Id) ON DELETE CASCADE,
    AppIconLocation NVARCHAR,
    Theme NVARCHAR,
    BackgroundColor NVARCHAR,
    BackgroundImageLocation NVARCHAR,
    BackgroundImageLayout NVARCHAR,
    BannerImageLocation NVARCHAR,
    BaseFlatStyle NVARCHAR,
    BaseFontFamilyName NVARCHAR,
    BaseFontSizeInPoints FLOAT,
    ForegroundColor NVARCHAR,
    RecommendedAutomaticUpdateSetting NVARCHAR,
    UpdateWebsiteUri NVARCHAR,
    UpdatesByMailSupported BIT NOT NULL DEFAULT 0,
    PrivacyStatementUri NVARCHAR,
    CustomerSupportWebsiteUri NVARCHAR,
    CustomerSupportPhoneNumber NVARCHAR,
    UpdatesByMailPhoneNumber NVARCHAR,
    SupportedAutomaticUpdateSettings NVARCHAR,
    HighlightColor NVARCHAR,
    MaxDaysBetweenServerChecks INT
);

CREATE TABLE ReporterSettings (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ApplicationId BIGINT NOT NULL REFERENCES Application (Id) ON DELETE CASCADE,
    ProblemReporterDestination NVARCHAR,
    ProblemReporterAlternateDestination NVARCHAR,
    DiagnosticsReporterDestination NVARCHAR,
    DiagnosticsReporterAlternateDestination NVARCHAR,
    ProductName NVARCHAR,
    Version NVARCHAR
);

-- One row: the store's state.
CREATE TABLE State (
    CheckingForUpdates BIT NOT NULL DEFAULT 0,
    ClientVersion NVARCHAR
);
INSERT INTO State (CheckingForUpdates) VALUES (0);

CREATE TABLE DeliveryPackage (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    UniqueId NVARCHAR NOT NULL UNIQUE,
    DeliveryTargetId BIGINT NOT NULL,
    DeliveryPackageType NVARCHAR NOT NULL,
    Domain NVARCHAR,
    InternalName NVARCHAR NOT NULL,
    MajorVersion INT NOT NULL,
    MinorVersion INT NOT NULL,
    ValidFromDateTime DATETIME,
    ValidToDateTime DATETIME,
    Xml NTEXT NOT NULL,
    Enabled BIT NOT NULL DEFAULT 1,
    EndUserLicenseAgreementDeclined BIT NOT NULL DEFAULT 0
);

CREATE TABLE NotificationPackageUsage (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    DeliveryPackageId BIGINT NOT NULL,
    UserName NVARCHAR,
    UserFullName NVARCHAR,
    UserUniqueId NVARCHAR,
    LastReadDateTime DATETIME,
    WasRead BIT NOT NULL DEFAULT 1
);

CREATE TABLE UpdatePackageUsage (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    DeliveryPackageId BIGINT NOT NULL,
    Hidden BIT NOT NULL DEFAULT 0
);

CREATE TABLE DownloadJob (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    DeliveryPackageId BIGINT NOT NULL,
    JobId NVARCHAR NOT NULL,
    StartDateTime DATETIME NOT NULL,
    FinishDateTime DATETIME
);

CREATE TABLE ActivityLog (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    DateTime DATETIME NOT NULL,
    ActivityType NVARCHAR NOT NULL,
    StartDateTime DATETIME,
    EndDateTime DATETIME,
    ResultCode INT,
    ErrorMessage NTEXT,
    ErrorDetails NTEXT,
    SerializedError NTEXT,
    ClientAssemblyVersion NVARCHAR,
    ClientFileVersion NVARCHAR,
    AutomaticUpdateSetting NVARCHAR,
    InstallScheduleDaysOfWeek NVARCHAR,
    InstallScheduleTimeOfDay NVARCHAR,
    OSVersion NVARCHAR,
    OSServicePack NVARCHAR,
    UserSolicited BIT NOT NULL DEFAULT 0,
    MetricsStatus NVARCHAR NOT NULL,
    ApplicationId NVARCHAR,
    DeliveryTargetParentName NVARCHAR,
    DeliveryTargetName NVARCHAR,
    DeliveryTargetDomain NVARCHAR,
    DeliveryTargetVersion NVARCHAR,
    SharedDownloadsClient BIT NOT NULL DEFAULT 0,
    SharedDownloadsServer BIT NOT NULL DEFAULT 0,
    SharedDownloadsFeatureEnabled BIT NOT NULL DEFAULT 0,
    IsMetricsSender BIT
);

CREATE TABLE InstallActivityLog (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ActivityLogId BIGINT NOT NULL REFERENCES ActivityLog (Id) ON DELETE CASCADE,
    DeliveryPackageId BIGINT,
    RequiredRestartType NVARCHAR,
    AcknowledgedByUser BIT NOT NULL DEFAULT 0,
    FallbackMode BIT NOT NULL DEFAULT 0,
    FallbackTrigger INT
);

CREATE TABLE DownloadActivityLog (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ActivityLogId BIGINT NOT NULL REFERENCES ActivityLog (Id) ON DELETE CASCADE,
    DeliveryPackageId BIGINT,
    BytesTransferred BIGINT,
    FailedFileUrl NTEXT,
    FailedFileLocalname NVARCHAR
);

CREATE TABLE RegistrationActivityLog (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    ActivityLogId BIGINT NOT NULL REFERENCES ActivityLog (Id) ON DELETE CASCADE,
    OSEdition NVARCHAR,
    OSArchitecture NVARCHAR,
    Locale NVARCHAR,
    ProcessorType NVARCHAR,
    ProcessorCount INT,
    PhysicalRamInMB BIGINT,
    DiskSpaceInGB BIGINT,
    NetworkSpeedInBytesPerSecond BIGINT,
    ScreenResolution NVARCHAR,
    WindowsExperienceIndex REAL
);

-- The machine's store in the client's data folder: named settings and the applications that
-- are shared downloads clients or servers.

CREATE TABLE Settings (
    Name NVARCHAR PRIMARY KEY,
    Value NVARCHAR
);
INSERT INTO Settings (Name, Value) VALUES ('InstallCount', '0');
INSERT INTO Settings (Name, Value) VALUES ('InstallRate_BytesPerSec', '0');
INSERT INTO Settings (Name, Value) VALUES ('SharedDownloadsServerUdpPort', '9501');
INSERT INTO Settings (Name, Value) VALUES ('SharedDownloadsTimeToLive', '1');
INSERT INTO Settings (Name, Value) VALUES ('SharedDownloadsUdpGroupAddress', '239.255.95.1');

CREATE TABLE SharedDownloadsClient (
    ApplicationId NVARCHAR PRIMARY KEY
);

CREATE TABLE SharedDownloadsServer (
    ApplicationId NVARCHAR PRIMARY KEY
);

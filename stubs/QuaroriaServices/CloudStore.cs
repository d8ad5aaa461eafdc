// Stand-in for the cloud store of returns (its server can't be had): backup to the cloud is off, and the store holds nothing.
namespace Intuit.Dalvevik.Quaroria.Service.CloudStore
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;
    using Intuit.Dalvevik.Quaroria.Service.Authentication;

    public class CloudStoreService : ICloudStoreService
    {
        public bool CanRestoreTaxReturn() { return false; }

        public Task RestoreTaxReturnAsync() { return Task.CompletedTask; }

        public bool CanBackupTaxReturn() { return false; }

        public Task BackupTaxReturnAsync(BackupMode backupMode) { return Task.CompletedTask; }

        public Task BackupTaxReturnAsync() { return Task.CompletedTask; }

        public void UnlinkCloudBackup(string localTaxReturnFile) { }

        public bool IsBackupToCloudEnabled() { return false; }

        public DateTime GetLastBackupDateTime(string localTaxReturnFilePath) { return default(DateTime); }

        public Task<ICollection<TaxReturnInfo>> LoadTaxReturnsListAsync() { return Task.FromResult(default(ICollection<TaxReturnInfo>)); }
    }
}

// Stand-in for the synchronisation of returns with the online store (its server can't be had): nothing is synchronised.
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class TaxReturnSyncService : ITaxReturnSync
    {
        public Task<IList<TaxReturnInfo>> ListTaxReturnsAsync() { return Task.FromResult(default(IList<TaxReturnInfo>)); }

        public Task<TaxReturnDocument> OpenTaxReturnAsync(string taxReturnKey) { return Task.FromResult(default(TaxReturnDocument)); }

        public Task<TaxReturnDocument> GetTaxReturnAsync(string taxReturnKey) { return Task.FromResult(default(TaxReturnDocument)); }

        public Task<TaxReturnInfo> SaveTaxReturnAsync(TaxReturnDocument taxReturnDoc) { return Task.FromResult(default(TaxReturnInfo)); }

        public Task<TaxReturnInfo> SaveCurrentTaxReturnAsync() { return Task.FromResult(default(TaxReturnInfo)); }

        public Task<bool> DeleteTaxReturnAsync(TaxReturnInfo taxReturnInfo) { return Task.FromResult(default(bool)); }

        public Task<bool> SyncWithCloudCopyAsync(TaxReturnProject taxReturnProject) { return Task.FromResult(default(bool)); }

        public bool HasCloudCopy(TaxReturnProject taxReturnProject) { return false; }

        public string GetCloudBackupID(TaxReturnProject taxReturnProject) { return string.Empty; }

        public string GetLocalCopyID(TaxReturnInfo taxReturnInfo) { return string.Empty; }

        public void UnlinkCloudBackup(string localTaxReturnFile) { }

        public DateTime GetLastBackupDateTime(string localTaxReturnFilePath) { return default(DateTime); }
    }
}

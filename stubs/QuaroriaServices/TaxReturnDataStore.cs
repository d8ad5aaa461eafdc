// Stand-in for the online store of returns (its server can't be had): it holds no return.
namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class TaxReturnDataStoreService : ITaxReturnDataStore
    {
        public Task<ListTaxReturnsResponse> ListTaxReturnsAsync() { return Task.FromResult(default(ListTaxReturnsResponse)); }

        public Task<GetTaxReturnResponse> GetTaxReturnAsync(string taxReturnKey) { return Task.FromResult(default(GetTaxReturnResponse)); }

        public Task<TaxReturnInfo> CreateTaxReturnAsync(TaxReturnDocument taxReturnDocument) { return Task.FromResult(default(TaxReturnInfo)); }

        public Task<SaveTaxReturnResponse> SaveTaxReturnAsync(TaxReturnDocument taxReturnDocument, string skipVersion) { return Task.FromResult(default(SaveTaxReturnResponse)); }

        public Task<bool> DeleteTaxReturnAsync(string taxReturnKey) { return Task.FromResult(default(bool)); }
    }
}

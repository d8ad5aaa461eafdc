/*
 * Lists tax data source entries, looks one up by form, field, copy and element given as strings,
 * and opens the interview for an entry.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    public interface ITaxDataService
    {
        ICollection<TaxDataItem> TaxDataSourceList { get; }
        TaxDataItem GetDataSourceInfo(string formName, string fieldName, string copyNum, string elementindex, bool isMultipleCopyForm, bool isHeaderRequest);
        void GoToInterview(TaxDataItem taxDataEntry);
    }
}

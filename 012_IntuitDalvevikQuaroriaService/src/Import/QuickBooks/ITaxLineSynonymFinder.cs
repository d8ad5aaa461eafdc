/*
 * Holds a synonyms file path, loads synonyms, and looks up tax lines per formset by account,
 * account type or tax line id. CanLoadSynonyms lets a caller test before calling LoadSynonyms.
 */
using System.Collections.Generic;

namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    public interface ITaxLineSynonymFinder
    {
        string SynonymsFilePath { get; set; }
        bool CanLoadSynonyms();
        bool LoadSynonyms();
        List<TaxLine> GetAllTaxLines(string formsetID);
        List<TaxLine> GetSynonymTaxLines(Account account, string formsetID);
        List<TaxLine> GetAllSynonymTaxLines(QBAccountType accountType, string formsetID);
        TaxLine GetTaxLine(int taxLineID, QBAccountType accountType, string formsetID);
    }
}

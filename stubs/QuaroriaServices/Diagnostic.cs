// Stand-in for the upload of diagnostic files (the support server can't be had): nothing is sent.
namespace Intuit.Dalvevik.Quaroria.Service.Reporter
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Intuit.Dalvevik.Quaroria.Service.TaxDataModel;

    public class DiagnosticService : IDiagnosticService
    {
        public void showDialogForDiagnosticFeature(PersistTaxReturnProjectContext context) { }

        public string sendDiagnosticFilesToQuickBase(PersistTaxReturnProjectContext context, bool alsoSaveSanitizedFile) { return string.Empty; }

        public int QBAddUsingFileContents(byte[] taxFileContents, byte[] logFileContents) { return default(int); }
    }
}

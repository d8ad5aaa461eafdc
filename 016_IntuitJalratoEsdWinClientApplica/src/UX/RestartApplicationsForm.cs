/*
 * Shows a fixed message, a list box with one line per installed update as produced by Describe,
 * and a single OK button.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Tells that the applications must be restarted to use the installed updates.
    /// </summary>
    public class RestartApplicationsForm : BaseForm
    {
        private readonly ListBox mList;

        public RestartApplicationsForm()
        {
            Message = "Restart the applications to use these updates:";
            mList = AddContent(new ListBox());
            AddButton("OK", DialogResult.OK);
        }

        public Collection<UpdatePackage> InstalledUpdates
        {
            // Each set appends to the list rather than replacing it, so setting the property twice
            // shows both collections.
            set { mList.Items.AddRange(value.Select(Describe).ToArray()); }
        }
    }
}

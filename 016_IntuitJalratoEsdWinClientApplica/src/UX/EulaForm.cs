/*
 * Shows a package's license text read-only and records the user's answer on that same package
 * through the Accept and Decline click handlers. The UpdatePackage setter has to be called before
 * either button can be clicked, because both handlers call methods on the stored package.
 */
using System.Windows.Forms;
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Application.UX
{
    /// <summary>
    /// Shows an update's license agreement: Accept closes with OK, Decline with Cancel; the answer
    /// is kept with the package.
    /// </summary>
    public class EulaForm : BaseForm
    {
        private readonly TextBox mText;
        private UpdatePackage mUpdatePackage;

        public EulaForm()
        {
            mText = AddContent(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical });
            // The answer is stored by the package's own Decline or Accept method. The dialog
            // result only tells the caller which button was pressed.
            AddButton("Decline", DialogResult.Cancel).Click += (sender, e) => mUpdatePackage.DeclineEndUserLicenseAgreement();
            AddButton("Accept", DialogResult.OK).Click += (sender, e) => mUpdatePackage.AcceptEndUserLicenseAgreement();
        }

        protected override string Caption
        {
            get { return "License Agreement"; }
        }

        public UpdatePackage UpdatePackage
        {
            set
            {
                mUpdatePackage = value;
                Message = "Please read the license agreement of " + value.DisplayTitle + ".";
                mText.Text = TextOf(value.EndUserLicenseAgreement);
            }
        }
    }
}

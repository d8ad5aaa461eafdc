/*
 * Confirmation screen shown before installing: the header names the first MSI package's
 * description, Back is hidden, and Next goes to the owner's alternate screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;


namespace Intuit.Tax.Installers.Setup
{
    public partial class StateConfirmScreen : InstallerScreen
    {
        public StateConfirmScreen(IInstallerScreenOwner owner, string name, string prev, string next)
            : base(owner, name, prev, next)
        {
            InitializeComponent();
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            List<MsiPackageVariable> foundVariables = ((IInstallerDataDictionary)Owner).getVariablesOfType<MsiPackageVariable>();
            // With a null or empty list, the designer text "Click Next to install" stays; a
            // description X gives "Click Next to install X.".
            if (null != foundVariables && foundVariables.Count > 0)
            {
                MsiPackageVariable overlayPackage = foundVariables[0];
                m_stateConfirmHeaderLabel.Text = @"Click Next to install " + overlayPackage.Description + @".";
            }
        }
        protected override void nextButton_Click(object sender, System.EventArgs e)
        {
            // This replaces the base navigation: the owner maps NextScreenName to the screen that
            // is then displayed.
            Owner.displayInstallerScreen(this, Owner.getAlternateScreenFromOwner(NextScreenName), false);
        }
    }
}

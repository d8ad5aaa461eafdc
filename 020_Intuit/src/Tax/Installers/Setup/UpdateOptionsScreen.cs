/*
 * Presents a three-choice update mode list and keeps a detail label in step with the choice.
 * Picking an entry sets the shared ApplicationUtils.UpdateType. When the owner's PRODUCTCLASS
 * install variable is BIZ, it also replaces the owner's ConnectionPref install variable. Only the
 * manual choice wires the detail label's link, which opens a web page after a network check that
 * can first ask the user to connect.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace Intuit.Tax.Installers.Setup
{
    public partial class UpdateOptionsScreen : InstallerScreen
    {
        #region Constructors
        public UpdateOptionsScreen(IInstallerScreenOwner owner, string name, string prev, string next) : base(owner, name, prev, next)
        {
            InitializeComponent();
            // DropDownList bars typed text, so SelectedIndex can only point at one of the three
            // designer items, which the switch below maps one to one.
            m_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // Enter in the open list closes it on the choice, as Windows' list takes it; Mono's
            // would hand it to the form's AcceptButton.
            m_comboBox.PreviewKeyDown += (sender, e) => e.IsInputKey |= e.KeyCode == Keys.Enter && m_comboBox.DroppedDown;

        }
        /// <summary>
        /// Fired by the intro label's link; it logs the click and asks the owner to show an info
        /// window with a fixed title and message.
        /// </summary>
        private void aboutUpdates_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("About Programs Link clicked");
            Owner.displayInfoWindowText("About Updates", "The Updater sends anonymous system information to help us make updating easier for you. You can turn off this feature in your TurboTax preferences after installation.");
        }

        #endregion

        #region Event Handling & Delegates

        protected override void nextButton_Click(object sender, EventArgs e)
        {
            base.nextButton_Click(sender, e);
        }

        protected override void backButton_Click(object sender, EventArgs e)
        {
            base.backButton_Click(sender, e);
        }

        /// <summary>
        /// Attached to SizeChanged in InitializeComponent; with an empty body, only the controls'
        /// anchors move them when the screen resizes.
        /// </summary>
        private void ResizeAndRepositionContents(object sender, EventArgs e)
        {

        }

        #endregion

        #region Helpers
        #endregion

        
        /// <summary>
        /// Each case rewrites the detail text and sets the process-wide update type. For BIZ
        /// products only, it swaps ConnectionPref for a new IniVariable with the same file and
        /// section, whose value is the choice's index as text: Automatic gives "0", Ask me first
        /// "1", the manual option "2".
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
                ComboBox typebox = (ComboBox)sender;
                RuntimeVariable productClass = Owner.getInstallVariableForKey<RuntimeVariable>("PRODUCTCLASS") as RuntimeVariable;
                switch (typebox.SelectedIndex)
                {
                    case 0:
                        // An empty link area turns the whole label back into plain text, undoing
                        // the link set by the manual case.
                        m_autoDnldDetails.LinkArea = new LinkArea(0, 0);
                        m_autoDnldDetails.Text = "Download updates without interrupting you, even when you’re not using TurboTax.(Recommended)";
                        ApplicationUtils.UpdateType = ApplicationUtils.UPDATE_TYPE.Automatic;
                        if (productClass.Value.ToString() == "BIZ") {
                            IniVariable connectPref = Owner.getInstallVariableForKey<IniVariable>("ConnectionPref") as IniVariable;
                            Owner.setInstallVariableForKey("ConnectionPref", new IniVariable("ConnectionPref", "0", connectPref.IniFile, connectPref.Section));
                        }

                        break;
                    case 1:
                        m_autoDnldDetails.LinkArea = new LinkArea(0, 0);
                        m_autoDnldDetails.Text = "Prompt you to check for updates at launch. You choose when to download.";
                        ApplicationUtils.UpdateType = ApplicationUtils.UPDATE_TYPE.AskFirst;
                        if (productClass.Value.ToString() == "BIZ")
                        {
                            IniVariable connectPref = Owner.getInstallVariableForKey<IniVariable>("ConnectionPref") as IniVariable;
                            Owner.setInstallVariableForKey("ConnectionPref", new IniVariable("ConnectionPref", "1", connectPref.IniFile, connectPref.Section));
                        }
                        break;
                    case 2:
                        m_autoDnldDetails.Text ="To get updates on your own, you'll need to manually download and store them on an external storage device, such as a Flash drive. Learn More";
                        m_autoDnldDetails.LinkArea = new LinkArea(130, 139);
                        // Removing before adding leaves exactly one handler however often the
                        // manual entry is chosen, since delegates built from the same instance
                        // method compare equal.
                        m_autoDnldDetails.LinkClicked -= new LinkLabelLinkClickedEventHandler(m_autoDnldDetails_LinkClicked);
                        m_autoDnldDetails.LinkClicked += new LinkLabelLinkClickedEventHandler(m_autoDnldDetails_LinkClicked);
                        ApplicationUtils.UpdateType = ApplicationUtils.UPDATE_TYPE.Manual;
                        if (productClass.Value.ToString() == "BIZ")
                        {
                            IniVariable connectPref = Owner.getInstallVariableForKey<IniVariable>("ConnectionPref") as IniVariable;
                            Owner.setInstallVariableForKey("ConnectionPref", new IniVariable("ConnectionPref", "2", connectPref.IniFile, connectPref.Section));
                        }
                        break;

                }
        }

        /// <summary>
        /// The page opens only when CheckInternetConnection returns true. A failure to start the
        /// default browser is logged rather than thrown, and a declined connection prompt is only
        /// logged.
        /// </summary>
        private void m_autoDnldDetails_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            bool resp = CheckInternetConnection();
            if(resp)
            {
                try
                {
                    System.Diagnostics.Process.Start("https://support.example/redirect/manual-update-2012-win");
                }
                catch (Exception ex)
                {
                    ApplicationUtils.WriteLiteLog(String.Format("Failed to open url using default browser with error {0}", ex));
                }
            }
            else
            {
                ApplicationUtils.WriteLiteLog("CheckInternetConnection function faield");
            }
            
        }

        /// <summary>
        /// Returns true at once when any network interface is up. Otherwise it shows a modal
        /// OK/Cancel prompt: Cancel yields false, while OK yields true without testing the network
        /// again.
        /// </summary>
        private bool CheckInternetConnection()
        {
            bool internet = true;
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                DialogResult dr = MessageBox.Show(this, "Please connect to Internet, then click OK.", "Internet Connection Required", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                if (dr == DialogResult.Cancel)
                {
                    return !internet;
                }
            }
            return internet;

        }
}
}

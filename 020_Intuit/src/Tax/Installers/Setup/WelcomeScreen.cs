/*
 * Builds the opening installer screen and picks its picture and caption from install variables
 * held by the owner. ADDFEATURE selects a state-style layout; without it, TTAPPHOME and EASYSTART
 * choose among product pictures. The Back button is hidden here. On Next, ADDFEATURE, the owner's
 * alternate-screen lookup and a running-application check decide whether to go to the normal next
 * screen, an alternate one, or TTAppDetectedScreen. Two tagged controls on the parent window are
 * shown or hidden when the screen is added and when Next is pressed.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Intuit.Tax.Installers.Setup
{
    public partial class WelcomeScreen : InstallerScreen
    {
        #region Constructors
        public WelcomeScreen(IInstallerScreenOwner owner, string name, string prev, string next) : base(owner, name, prev, next)
        {
            InitializeComponent();

            // The state label may grow to the panel width less one sixth and to a sixth of the
            // panel height, both by integer division. A 600 by 300 panel gives 600 - 100 = 500
            // wide and 50 high, and AutoSize wraps the text inside that box.
            int WidthOfpictureBox = Convert.ToInt32(m_screenContentPanel.Size.Width - ((m_screenContentPanel.Size.Width) / 6));
            int heightOfPictureBox = Convert.ToInt32(m_screenContentPanel.Size.Height / 6);

            m_stateWelcomTextLabel.MaximumSize = new System.Drawing.Size(WidthOfpictureBox, heightOfPictureBox);

                      

            // Default picture; it stays when no branch below replaces it, for example when
            // TTAPPHOME is missing or names none of the listed products.
            this.m_flavorPictureBox.BackgroundImage = Properties.Resources.DeluxeFlavor;
            showControlWithTag(m_buttonAreaBackground, "Back", false);
            m_welcomeTextLabel.Visible = false;
            // Centers the hidden welcome label across the screen: a 700-wide screen and a 403-wide
            // label give 0.5 * 297 = 148.5, which Convert.ToInt32 rounds to the even 148.
            float position = 0.5F;
            int newXpos = Convert.ToInt32(position * (this.Bounds.Width - m_welcomeTextLabel.Bounds.Width));
            m_welcomeTextLabel.Location = new System.Drawing.Point(newXpos, m_welcomeTextLabel.Location.Y);


            // Any ADDFEATURE value shows the state picture and label. "2" also swaps in update
            // wording and indents the label by an eighth of the panel width, while other values
            // indent by a sixth, e.g. 80 versus 106 for a 640-wide panel at X 0.
            RuntimeVariable addfeature = Owner.getInstallVariableForKey<RuntimeVariable>("ADDFEATURE") as RuntimeVariable;
            if (addfeature != null)
            {
                if (addfeature.Value.ToString() == "2")
                {

                    m_flavorPictureBox.Visible = true;
                    m_stateWelcomTextLabel.Visible = true;
                    int stateWelcomPosition = Convert.ToInt32(m_screenContentPanel.Location.X + (m_screenContentPanel.Size.Width/8));
                    m_stateWelcomTextLabel.Location = new System.Drawing.Point(stateWelcomPosition, m_stateWelcomTextLabel.Location.Y);

                    this.m_stateWelcomTextLabel.Text = "This application will update your TurboTax 2018 program. We recommend that you save your tax forms and close your TurboTax 2018 program before running this updater.";
                    this.m_flavorPictureBox.BackgroundImage = Properties.Resources.StateFlavor;
                }
                else
                {
                    m_flavorPictureBox.Visible = true;
                    m_stateWelcomTextLabel.Visible = true;
                    int stateWelcomPosition = Convert.ToInt32(m_screenContentPanel.Location.X + (m_screenContentPanel.Size.Width / 6));
                    m_stateWelcomTextLabel.Location = new System.Drawing.Point(stateWelcomPosition, m_stateWelcomTextLabel.Location.Y);
                    this.m_flavorPictureBox.BackgroundImage = Properties.Resources.StateFlavor;
                }
                
            }
            else
            {
                MsiInstallVariable ttAppHomeVRbl = Owner.getInstallVariableForKey<MsiInstallVariable>("TTAPPHOME") as MsiInstallVariable;
                RuntimeVariable easyStart = Owner.getInstallVariableForKey<RuntimeVariable>("EASYSTART") as RuntimeVariable;

                if (ttAppHomeVRbl != null)
                {
                    string productName = ttAppHomeVRbl.Value.ToString();
                                       
                   
                    // The branch order decides ties. EASYSTART containing "1" wins over the
                    // product name, and a name containing both "Home" and "Business" gets the
                    // home-and-business picture because Home is tested first. Matching is
                    // case-sensitive.
                    if(easyStart!=null && easyStart.Value.ToString().Contains("1"))
                    {
                        this.m_flavorPictureBox.BackgroundImage = Properties.Resources.EasyStartFlavor;
                    }
                    
                    else if (productName.Contains("Basic"))
                    {
                        this.m_flavorPictureBox.BackgroundImage = Properties.Resources.BasicFlavor;
                    }
                    else if (productName.Contains("Home"))
                    {
                        this.m_flavorPictureBox.BackgroundImage = Properties.Resources.HomeAndBizFlavor;
                    }
                    else if (productName.Contains("Business"))
                    {
                        this.m_flavorPictureBox.BackgroundImage = Properties.Resources.BusinessFlavor;
                    }
                    else if (productName.Contains("Premier"))
                    {
                        this.m_flavorPictureBox.BackgroundImage = Properties.Resources.PremierFlavor;
                    }

                }
            }

            
        }
        #endregion
        #region Event Handling & Delegates
        /// <summary>
        /// Both tagged parent-window controls are made visible before routing. Without ADDFEATURE,
        /// or with "0", the base step runs. If the owner supplies an alternate next screen, it is
        /// shown with this screen as previous. If not, "1" tests IsAssociatedTurboTaxRunning and
        /// "2" tests IsATurboTaxRunning; a hit shows TTAppDetectedScreen with null as previous, and
        /// any other value runs the base step.
        /// </summary>
        protected override void nextButton_Click(object sender, EventArgs e)
        {
            Control tempTickCountTextLabel = this.Owner.ParentWindow.getControlWithTag("Tick Count Text Label");
            if (tempTickCountTextLabel != null)
            {
                tempTickCountTextLabel.Visible = true;
            }
            tempTickCountTextLabel = this.Owner.ParentWindow.getControlWithTag("TurboTax Logo Icon");
            if (tempTickCountTextLabel != null)
            {
                tempTickCountTextLabel.Visible = true;
            }
            RuntimeVariable addfeature = Owner.getInstallVariableForKey<RuntimeVariable>("ADDFEATURE") as RuntimeVariable;
            if (addfeature == null)
            {
                base.nextButton_Click(sender, e);
            }
            else
            {

                if (addfeature.Value.ToString() != "0")
                {

                    String nextScreen = this.Owner.getAlternateScreenFromOwner(NextScreenName);
                    if (nextScreen == NextScreenName)
                    {
                        if(addfeature.Value.ToString() == "1")
                        {
                            if(ApplicationUtils.IsAssociatedTurboTaxRunning())
                            {
                                Owner.displayInstallerScreen(null, "TTAppDetectedScreen", false);
                            }
                            else
                                base.nextButton_Click(sender, e);
                        }
                        else  if (addfeature.Value.ToString() == "2")
                        {
                             if(ApplicationUtils.IsATurboTaxRunning())
                             {
                                 Owner.displayInstallerScreen(null, "TTAppDetectedScreen", false);
                            }
                            else
                                base.nextButton_Click(sender, e);
                        }
                        else
                            base.nextButton_Click(sender, e);                          

                    }
                    else
                    {
                        Owner.displayInstallerScreen(this, nextScreen, false);
                    }
                }
                else
                {
                    base.nextButton_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Case-sensitive substring test over every running process name, returning at the first
        /// hit; an empty name matches as soon as any process exists.
        /// </summary>
        public bool IsProcessOpen(string name)
        {
            //here we're going to get a list of all running processes on
            //the computer
            foreach (Process clsProcess in Process.GetProcesses())
            {
                //now check to see if the process we're looking for is running
                if (clsProcess.ProcessName.Contains(name))
                {
                    //process found so return true
                    return true;
                }
            }
            //process not found, return false
            return false;
        }
        /// <summary>
        /// Unlike nextButton_Click, which shows both tagged controls, this shows the tick-count
        /// label and hides the logo icon once the base has attached the screen.
        /// </summary>
        public override void screenAddedToForm(Form owner)
        {
            base.screenAddedToForm(owner);
            Control tempTickCountTextLabel = this.Owner.ParentWindow.getControlWithTag("Tick Count Text Label");
            if (tempTickCountTextLabel != null)
            {
                tempTickCountTextLabel.Visible = true;
            }
            tempTickCountTextLabel = this.Owner.ParentWindow.getControlWithTag("TurboTax Logo Icon");
            if (tempTickCountTextLabel != null)
            {
                tempTickCountTextLabel.Visible = false;
            }
        }
        #endregion
    }
}

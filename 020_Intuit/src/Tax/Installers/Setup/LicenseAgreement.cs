/*
 * Shows the license text, loaded from an RTF file, in a read-only rich text box, and lets the user
 * zoom it, save it as RTF, print it or accept it. The constructor loads the default license file,
 * hides the shared Next button and routes the I Agree button to the base class's next-button
 * handler. Printing is split across two print-document events: BeginPrint resets a character
 * offset, and each PrintPage call prints from that offset and moves it forward until the whole
 * text has been printed. On resize, the print button is moved so it sits just right of the save
 * button.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms.Design;
using System.Diagnostics;
using System.Windows.Forms;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// This form displays the License Agreement.
    /// </summary>
    /// 
    public partial class LicenseAgreement : InstallerScreen
    {
        #region Private Members
        /// <summary>
        /// Character index where the next printed page starts; BeginPrint sets it to 0 and
        /// PrintPage moves it forward.
        /// </summary>
        private int m_printRange; // print range
        /// <summary>
        /// Path most recently assigned through LicenseAgreementFile; it is kept even when that file
        /// failed to load.
        /// </summary>
        private string m_licenseFilePath;
        #endregion

        #region Public LicenseAgreement

        /// <summary>
        /// Create a new instance of LicenseAgreementScreen
        /// </summary>
        /// 
        public LicenseAgreement()
            : this(null, null, null, null) { }

        /// <summary>
        /// Create a new instance of LicenseAgreementScreen
        /// </summary>
        /// 
        /// <param name="owner">InstallerScreen owner</param>
        /// <param name="name">This InstallerScreen's name (optional)</param>
        /// <param name="prev">Previour InstallerScreen's Name (optional)</param>
        /// <param name="next">Next InstallerScreen's Name (optional)</param>
        /// 
        public LicenseAgreement
            (
            IInstallerScreenOwner owner,
            string name,
            string prev,
            string next
            )
            :
                base(owner, name, prev, next)
        {
            // Must run first, because the license loading and zoom calls below use the text view
            // and buttons it creates.
            InitializeComponent();

            //  Set default license file
            string licenseFilePath = ApplicationUtils.getRuntimeItemPath("license.rtf");
            // When no path comes back, nothing is loaded: the text view keeps the empty text the
            // designer gave it, and LicenseAgreementFile stays null.
            if (licenseFilePath != null)
            {
                LicenseAgreementFile = licenseFilePath;
            }

            // Hides the button tagged "Next" in the button area, so I Agree is the only way
            // forward.
            this.showControlWithTag(m_buttonAreaBackground, "Next", false);

            // Accepting goes through the same handler as Next, so this screen advances just as
            // other screens do.
            m_acceptButton.Click += new EventHandler(nextButton_Click);

            // Makes I Agree the screen's default control.
            m_defaultControl = m_acceptButton;

            //  Set zoom level to 1
            licenseZoomLevel_Click(m_levelOne, EventArgs.Empty);
        }

        #endregion

        #region Public LicenseFile

        /// <summary>
        /// Set the file to be used for the License Agreement
        /// </summary>
        /// 

        public string LicenseAgreementFile
        {
            get
            {
                return m_licenseFilePath;
            }
            set
            {
                // The path is stored before the load is tried, so the getter returns it even if
                // loading fails.
                m_licenseFilePath = value;
                // A missing or unreadable file is only logged, so the constructor and other
                // callers carry on without an exception.
                try
                {
                    //  
                    //  Load the License Agreement from an rtf file
                    //  
                    m_slaTextView.LoadFile(m_licenseFilePath, RichTextBoxStreamType.RichText);
                }
                catch (Exception e)
                {
                    ApplicationUtils.WriteLiteLog(String.Format("Failed to load license agreement file {0} {1}", m_licenseFilePath, e));
                }
            }
        }

        #endregion

        #region OverRidden Methods

        #region Printing

        /// <summary>
        /// Used by the print document to initialize Printing
        /// </summary>
        /// 
        private void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // Without this reset, a second print job would start at the offset where the previous
            // job ended and print nothing.
            m_printRange = 0;
        }

        /// <summary>
        /// Prints the License Agreement
        /// </summary>
        /// 
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Print draws text from m_printRange onward on this page, and its result becomes the
            // next start. For example, with 5000 characters, a first page that fits up to 2100
            // returns 2100, which is less than 5000, so another page is requested. When a later
            // call returns 5000, printing stops.
            try
            {
                //  Print the text
                m_printRange = m_slaTextView.Print(m_printRange, m_slaTextView.TextLength, e);

                //  Check for more printing
                if (m_printRange < m_slaTextView.TextLength)
                {
                    e.HasMorePages = true;
                }
                else
                {
                    e.HasMorePages = false;
                }
            }
            catch (Exception ex)
            {
                // HasMorePages is not set on this path, so it keeps its default of false and the
                // job ends after this page.
                ApplicationUtils.WriteLiteLog(String.Format("Failed to print license agreement file {0}", ex));

                //  Inform the user
                string msg = "Could not print License Agreement. Reason: " + ex.Message;
                Owner.displayErrorMessage(msg, "Print Error");
            }
        }

        /// <summary>
        /// Print button pressed
        /// </summary>
        /// 
        private void printButtonClicked(object sender, EventArgs e)
        {
            // Printing starts only if the user confirms the print dialog.
            try
            {
                //  Display the print dialog
                if (m_printDialog.ShowDialog() == DialogResult.OK)
                {
                    //  Print the selected file
                    m_printDocument.Print();
                }
                // Repaints the hosting form after the modal dialog closes.
                this.FindForm().Refresh();
            }
            catch (InvalidPrinterException ex)
            {
                // This specific printer error must be caught before the general Exception handler
                // below, and it gets its own friendlier message.
                ApplicationUtils.WriteLiteLog(String.Format("Failed to print license agreement file {0}", ex));

                //  Inform the user
                string msg = "There seems to be a problem with your printer. Could not print License Agreement";
                Owner.displayErrorMessage(msg, "Print Error");
            }
            catch (Exception ex)
            {
                // Any other error shows the exception's own message to the user.
                ApplicationUtils.WriteLiteLog(String.Format("Failed to print license agreement file {0}", ex));

                //  Inform the user
                Owner.displayErrorMessage(ex.Message, "Print Error");
            }
        }

        #endregion

        #region SaveAs

        /// <summary>
        /// Save button pressed
        /// </summary>
        /// 
        private void saveButtonClicked(object sender, EventArgs e)
        {
            //  Display
            if (m_saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                //  Save the License Agreement to a new file
                m_slaTextView.SaveFile(m_saveFileDialog.FileName, RichTextBoxStreamType.RichText);
            }
            // Runs whether or not the user saved, to repaint the form after the dialog.
            this.FindForm().Refresh();
        }

        #endregion

        #region licenseFileLink

        /// <summary>
        /// Open up the 3rd party embedded license agreement.
        /// </summary>
        /// 
        private void licenseFileLinkClicked(object sender, LinkClickedEventArgs e)
        {
            // The clicked link text is traced, then handed as is to launchExecutable as the item
            // to open.
            Trace.WriteLine(e.LinkText);
            try
            {
                ApplicationUtils.launchExecutable(e.LinkText, null, false, true, true);
            }
            catch (Exception ex)
            {
                // A failed launch is only logged; the user is not told.
                ApplicationUtils.WriteLiteLog(ex.ToString());
            }
        }

        #endregion

        #region Accept Button
        /// <summary>
        /// Any key event passed here moves forward as Next does, whatever key was pressed.
        /// </summary>
        protected virtual void acceptButton_KeyDown(object sender, KeyEventArgs e)
        {
            nextButton_Click(sender, e);
        }

        #endregion

        #region Zoom
        /// <summary>
        /// Chooses the zoom level from the sender's Tag, which the designer sets to "Zoom One",
        /// "Zoom Two" or "Zoom Three". It sets ZoomFactor to 1, 2 or 3 and shows the chosen
        /// button's pressed image as its normal image, so it looks held down. A sender that is not
        /// a Control, or has no string Tag, changes nothing. An unknown string Tag skips the switch
        /// but still refreshes.
        /// </summary>
        private void licenseZoomLevel_Click(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                string tagValue = control.Tag as string;
                if (tagValue != null)
                {
                    switch (tagValue)
                    {
                        case "Zoom One":
                            {
                                m_slaTextView.ZoomFactor = 1f;
                                m_levelOne.ImageNormal = Intuit.Tax.Installers.Setup.Properties.Resources.ZoomOneDown;
                                m_levelTwo.ImageNormal = Intuit.Tax.Installers.Setup.Properties.Resources.ZoomTwoUp;
                                m_levelThree.ImageNormal = Intuit.Tax.Installers.Setup.Properties.Resources.ZoomThreeUp;
                            }
                            break;
                        case "Zoom Two":
                            {
                                m_slaTextView.ZoomFactor = 2f;
                                m_levelOne.ImageNormal = Intuit.Tax.Installers.Setup.Properties.Resources.ZoomOneUp;
                                m_levelTwo.ImageNormal = Intuit.Tax.Installers.Setup.Properties.Resources.ZoomTwoDown;
                                m_levelThree.ImageNormal = Intuit.Tax.Installers.Setup.Properties.Resources.ZoomThreeUp;
                            }
                            break;
                        case "Zoom Three":
                            {
                                m_slaTextView.ZoomFactor = 3f;
                                m_levelOne.ImageNormal = Intuit.Tax.Installers.Setup.Properties.Resources.ZoomOneUp;
                                m_levelTwo.ImageNormal = Intuit.Tax.Installers.Setup.Properties.Resources.ZoomTwoUp;
                                m_levelThree.ImageNormal = Intuit.Tax.Installers.Setup.Properties.Resources.ZoomThreeDown;
                             }
                            break;
                    }
                    // Forces the swapped images and the new zoom to repaint right away.
                    m_levelOne.Refresh();
                    m_levelTwo.Refresh();
                    m_levelThree.Refresh();
                    m_slaTextView.Refresh();
                }
            }
        }
        #endregion

        #endregion

        #region Form Handlers

        /// <summary>
        /// Keeps the print button 10 pixels right of the save button. For example, a save button at
        /// (153, 18) that is 81 wide puts the print button at (244, 18). The checked block throws
        /// OverflowException if the sum overflows.
        /// </summary>
        private void ResizeAndRepositionItems(Object sender, EventArgs e)
        {
            Point savePoint = m_saveButton.Location;
            m_printButton.Location = new Point(checked(savePoint.X + m_saveButton.Bounds.Width + 10), savePoint.Y);
        }
        #endregion




    }
}

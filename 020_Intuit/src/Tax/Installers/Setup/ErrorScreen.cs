using System.Drawing;

namespace Intuit.Tax.Installers.Setup
{
	/// <summary>
	/// Summary description for ErrorScreen.
	/// </summary>
	public class ErrorScreen : InstallerScreen
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Hides Next, Back and Help; Cancel is not touched here.
		/// </summary>
		public ErrorScreen(IInstallerScreenOwner owner, string name, string prev, string next) : base(owner, name, prev, next)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Hide the navigation buttons
			showControlWithTag(m_buttonAreaBackground, "Next", false);
			showControlWithTag(m_buttonAreaBackground, "Back", false);
			showControlWithTag(m_buttonAreaBackground, "Help", false);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When called from a finalizer (disposing false), managed members such as components
			// must not be touched.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Base disposal runs in both cases, after components.
			base.Dispose( disposing );
		}

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			m_buttonAreaBackground.SuspendLayout();
			this.SuspendLayout();

			this.Name = "ErrorScreen";

			this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

			m_buttonAreaBackground.ResumeLayout(false);
			m_buttonAreaBackground.PerformLayout();
			ResumeLayout(false);

		}
		#endregion

	}
}

using System;
using System.Windows.Forms;

namespace Intuit.Jalrato.Esd.WinClient.Application.Updater
{
	/// <summary>
	/// The updater's window while it runs in the background after "-command startup": it is never
	/// shown, and keeps the message loop alive until the program exits or restarts.
	/// </summary>
	internal class MainForm : Form
	{
		public MainForm()
		{
			this.Text = "AlsaRior";
			this.ShowInTaskbar = false;
		}

		protected override void SetVisibleCore(bool value)
		{
			if (!this.IsHandleCreated)
			{
				this.CreateHandle();
				Program.MinimizeMemoryFootprint();
			}
			base.SetVisibleCore(false);
		}
	}
}

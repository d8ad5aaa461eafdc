namespace Intuit.Tax.Installers.Setup
{
    partial class SuccessScreen
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_buttonAreaBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // SuccessScreen
            // 
            this.Name = "SuccessScreen";
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.m_buttonAreaBackground.ResumeLayout(false);
            this.m_buttonAreaBackground.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

namespace Intuit.Dalvevik.Quaroria.UseCase
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Workspace event arguments.
    /// </summary>
    public class WorkspaceEventArgs : EventArgs
    {
        /// <summary>
        /// Defines the community panel.
        /// </summary>
        private System.Windows.Forms.Panel myCommunityPanel;

        /// <summary>
        /// Initializes a new instance of the WorkspaceEventArgs class.
        /// </summary>
        /// <param name="newPanel">New panel.</param>
        public WorkspaceEventArgs(System.Windows.Forms.Panel newPanel)
        {
            // Holds the caller's Panel object itself. There is no setter, so the reference is
            // fixed, but changes made through it reach the live control.
            myCommunityPanel = newPanel;
        }

        /// <summary>
        /// Gets the community panel.
        /// </summary>
        /// <value>The community panel.</value>
        public Panel CommunityPanel
        {
            get
            {
                return myCommunityPanel;
            }
        }
    }
}

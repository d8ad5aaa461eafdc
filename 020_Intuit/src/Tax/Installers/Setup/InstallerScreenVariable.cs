using System;

namespace Intuit.Tax.Installers.Setup
{

    /// <summary>
    /// Data for a screen that is shown to the user in each step of the installation
    /// </summary>
    public class InstallerScreenVariable : InstallVariable , ICloneable
    {
        // Previous screen to be shown - after going back
        private string m_prevScreen;

        // Next screen to be shows when user presses continue
        private string m_nextScreen;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="prev">The previous.</param>
        /// <param name="next">The next.</param>
        public InstallerScreenVariable(string name, string prev, string next)
            : base(name, name)
        {
            // The screen name is passed as both Name and Value, so Value holds the screen name
            // unless it is set later. Previous and next screen names are stored as given, null
            // included.
            m_prevScreen = prev;
            m_nextScreen = next;
        }

        /// <summary>
        /// Gets Previous screen to be shown - after going back.
        /// </summary>
        public string PrevScreenName
        {
            get { return m_prevScreen; }
        }

        /// <summary>
        /// Gets Next screen to be shows when user presses continue
        /// </summary>
        public string NextScreenName
        {
            get { return m_nextScreen; }
        }

        /// <summary>
        /// Initializes a new instance of the InstallerScreenVariable class. 
        /// Constructor
        /// </summary>
        /// <param name="right">The right.</param>
        private InstallerScreenVariable(InstallerScreenVariable right)
            : base(right)
        {
            // Runs after the base copy. The navigation links are plain strings, so the copy points
            // to the same screens.
            m_prevScreen = right.PrevScreenName;
            m_nextScreen = right.NextScreenName;
        }

        /// <summary>
        /// This method is the implementation of the <see cref="T:System.ICloneable"/> interface.
        /// </summary>
        /// <returns>
        /// A new InstallerScreenVariable that is a clone of the current instance.
        /// </returns>
        public override object Clone()
        {
            // Overrides the base Clone so the copy stays an InstallerScreenVariable with the same
            // previous and next screens.
            InstallerScreenVariable var = new InstallerScreenVariable(this);
            return var;
        }
    }
}

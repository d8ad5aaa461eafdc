using System;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Message Window Event Arguments class is a derived class of EventArgs. Instances of this class will contain the event specific 
    /// data. The Message Window Event Arguments object can be broadcasted to all listeners that are subscribe to the event ErrorWindowDialog
    /// </summary>
    class WindowDialogEventArgs : EventArgs
    {        
        /// <summary>
        /// Field that tracks the Message Window Dialog instance.
        /// </summary>
        private ClickForSolutionErrorMessageBox MyMessageWindow;
        
        /// <summary>
        /// WindowDialogEventArgs constructor
        /// </summary>
        /// <param name="InputMessageWindow"></param>
        public WindowDialogEventArgs(ClickForSolutionErrorMessageBox InputMessageWindow)
        {
            // A null window is stored as given. The MessageWindow setter can later replace it, so
            // a listener may see a different window than the one passed here.
            this.MyMessageWindow = InputMessageWindow;
        }

        /// <summary>
        /// Accessor for Message Window
        /// </summary>
        public ClickForSolutionErrorMessageBox MessageWindow
        {
            set
            {
                MyMessageWindow = value;
            }
            get
            {
                return MyMessageWindow;
            }
        }
    }
}

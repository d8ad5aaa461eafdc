/*
 * Defines a static help notification key and the event arguments that go with it. The arguments
 * carry a help type, a screen id, and flags for popup display and forms mode.
 */
using System;

namespace Intuit.Dalvevik.Quaroria.Service.Help
{
    public class DisplayHelp
    {
        /// <summary>
        /// Empty constructor; the class has no instance state, only the static key.
        /// </summary>
        public DisplayHelp(){}
        /// <summary>
        /// This is static readonly rather than const, so callers read the value at run time instead
        /// of compiling it in.
        /// </summary>
        public static readonly string DisplayHelpNotification = "Intuit.Dalvevik.Quaroria.Service.Interview.Help.DisplayHelpNotification";
    }

    #region DisplayHelpEventArgs Class

    public class DisplayHelpEventArgs : EventArgs
    {
        private HelpType myHelpType;
        private string myScreenId;
        private bool myPopupHelp;
        private bool isFormsMode;

        public DisplayHelpEventArgs()
        {
        	// A bool field already starts as false, so this assignment only makes that default
        	// explicit.
        	PopupHelp = false;
        }

        public HelpType Type
        {
            get { return myHelpType; }
            set { myHelpType = value; }
        }

        public string ScreenId
        {
            get { return myScreenId; }
            set { myScreenId = value; }
        }

        /// <summary>
        /// Get Set PopupHelp value 
        /// </summary>
        public bool PopupHelp
        {
            get { return myPopupHelp; }
            set { myPopupHelp = value; }
        }
    	
        public bool IsFormsMode
        {
            get { return isFormsMode; }
            set { isFormsMode = value; }
        }
    }
    #endregion
}

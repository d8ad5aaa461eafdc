namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Constant class for using generic step action
    /// </summary>
    public abstract class GenericStepConst
    {
        /// <summary>
        /// Constant for generic step notification.
        /// </summary>
        public static readonly string GenericStepNotification = "Intuit.Dalvevik.Quaroria.Service.Interview.GenericStepNotification";

        /// <summary>
        /// Constant value for the generic step action of BIN lookup request
        /// </summary>
        public static readonly string GenericStepBINLookup = "BINLookupRequest";
    }


    /// <summary>
    /// Event args to pass string values to generic step's action. This design is to accomodate specific generic step action's future expansion
    /// </summary>
    public class GenericStepEventArgs : System.EventArgs
    {
        /// <summary>
        /// Generic step action name
        /// </summary>
        private string myAction;

        /// <summary>
        /// Key value pairs send as a part of this event args for generic step action
        /// </summary>
        private System.Collections.Generic.IList<string> myKeyValueList;

        /// <summary>
        /// Property for my action
        /// </summary>
        public string Action
        {
            // No check is made on the action name; handlers compare it against values such as
            // GenericStepBINLookup.
            get { return myAction; }
            set { myAction = value; }
        }

        /// <summary>
        /// Property for my key value list
        /// </summary>
        public System.Collections.Generic.IList<string> KeyValueList
        {
            // The list is stored by reference and is null until set, so handlers must check for
            // null before reading pairs.
            get { return myKeyValueList; }
            set { myKeyValueList = value; }
        }
    }
}

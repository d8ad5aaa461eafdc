using System;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    // MUST BE MAINTAINED CURRENTLY TO HOLD SAME VALUES AS IN 2015 AND EARLIER! Values drive sequence logic.
    /// <summary>
    /// Enum for Easy Step result codes. Result codes are returned from an action transaction in an easy step.
    /// </summary>
    public enum EasyStepResultCodeType
    {
        /// <summary>
        /// Numbers are persisted and drive sequence logic, so keep existing values. Buttons follow
        /// Button n = 1006 + n, so Button8 is 1014 and Button15 is 1021. Gaps in the numbering are
        /// intentional.
        /// </summary>
        None = 0,
        Unknown = 1001, 
        True = 1002, 
        False = 1003, 
        Back = 1004,
        Done = 1005,   //This also happens to be the basic definition of "Done" for easy steps. 
        Enter = 1006,
        Button1 = 1007,
        Button2 = 1008,
        Button3 = 1009,
        Button4 = 1010,
        Button8 = 1014,
        Button9 = 1015,
        Button10 = 1016,
        Button15 = 1021,
        DoneWithSequence = 1044,
        McuiDeleteButton = 2001

    }
}

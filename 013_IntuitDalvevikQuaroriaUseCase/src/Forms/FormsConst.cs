namespace Intuit.Dalvevik.Quaroria.UseCase.Forms
{
    /// <summary>
    /// This class contains all the commands that the Forms use case handles. 
    /// </summary>
    public class FormsConst
    {
        /// <summary>
        /// Creates an instance of FormsConst
        /// </summary>
        public FormsConst()
        {
        }        
    }
}

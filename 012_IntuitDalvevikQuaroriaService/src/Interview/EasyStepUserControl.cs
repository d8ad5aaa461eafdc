using System.Windows.Forms;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Base for screens built at run time, giving them a slot for the easy step results.
    /// </summary>
    public class EasyStepUserControl : UserControl
    {
        /// <summary>
        /// To allow dynamically generated EasyStep to access easy step results
        /// </summary>
        public IEasyStepResults EasyStepResults { get; set; }
    }
}

using System.Drawing;

namespace Intuit.Dalvevik.Quaroria.Service.Interview
{
    /// <summary>
    /// Collection of all the assets necessary for the interview display
    /// </summary>
    public class InterviewAssets
    {
        /// <summary>
        /// Interview main section background image
        /// </summary>
        public Image MainBackground { get; set; }

        /// <summary>
        /// Interview clicked main section off image
        /// </summary>
        public Image MainOffClicked { get; set; }

        /// <summary>
        /// Interview hover main section off image
        /// </summary>
        public Image MainOffHover { get; set; }

        /// <summary>
        /// Interview main section off image
        /// </summary>
        public Image MainOff { get; set; }

        /// <summary>
        /// Interview clicked main section on image
        /// </summary>
        public Image MainOnClicked { get; set; }

        /// <summary>
        /// Interview hover main section on iamge
        /// </summary>
        public Image MainOnHover { get; set; }

        /// <summary>
        /// Interview main section on image
        /// </summary>
        public Image MainOn { get; set; }

        /// <summary>
        /// Interview sub section background image
        /// </summary>
        public Image SubBackground { get; set; }

        /// <summary>
        /// Interview clicked sub section off image
        /// </summary>
        public Image SubOffClicked { get; set; }

        /// <summary>
        /// Interview hover sub section off image
        /// </summary>
        public Image SubOffHover { get; set; }

        /// <summary>
        /// Interview sub section off image
        /// </summary>
        public Image SubOff { get; set; }
        
        /// <summary>
        /// Interview clicked sub section on image
        /// </summary>
        public Image SubOnClicked { get; set; }

        /// <summary>
        /// Interview hover sub section on image
        /// </summary>
        public Image SubOnHover { get; set; }

        /// <summary>
        /// Interview sub section on image
        /// </summary>
        public Image SubOn { get; set; }

        /// <summary>
        /// Interview bottom panel background image
        /// </summary>
        public Image BottomPanelBackground { get; set; }
    }
}

namespace Intuit.Dalvevik.Quaroria.UseCase.Help
{
    /// <summary>
    /// Category and HelpSection 
    /// Create an enum <code>Category</code> to allow better readability in 
    /// the codes and to allow enhancement. This replaces passing hardcoded
    /// strings around.  
    /// 
    /// This number code is in synch with the implementation of QUARORIA UC
    /// command mediator, and Help or Online Help Publishung Platform IA_3_19_12-131767	NTUO    
    /// 
    /// <para>    HelpTopAndCategory page anchors for all of Category and section pages</para>
    /// <para>    &lt;a name="otherhelp"&gt;&lt;/a&gt;</para>
    /// <para>    &lt;a name="configfile"&gt;&lt;/a&gt;</para>
    /// <para>    &lt;a name="copyandpaste"&gt;&lt;/a&gt;</para>
    /// <para>    &lt;a name="elevation"&gt;&lt;/a&gt;</para>
    /// <para>    &lt;a name="elster"&gt;&lt;/a&gt;</para>
    /// <para>    &lt;a name="europe"&gt;&lt;/a&gt;</para>
    /// <para>    &lt;a name="extrabackup"&gt;&lt;/a&gt;</para>
    /// <para>    &lt;a name="faq"&gt;&lt;/a&gt;</para>
    /// <para>    &lt;a name="filing"&gt;&lt;/a&gt;</para>
    /// <para>    &lt;a name="payment"&gt;&lt;/a&gt;</para>
    /// <para>    &lt;a name="serviceandsupport"&gt;&lt;/a&gt;</para>
    /// </summary>
    public class HelpConst
    {
        #region HelpControl
        /// <summary>
        /// ServiceAndSupport matches the serviceandsupport anchor listed above. Keep these values
        /// in step with the help pages, since they are compared and linked as written.
        /// </summary>
        public const string MoreAboutThisScreen = "moreaboutthisscreen";
        public const string IrsPublications = "irspubs";
        public const string TurboTaxTips = "turbotaxtips";
        public const string Troubleshooting = "troubleshooting";
        public const string ServiceAndSupport = "serviceandsupport";
        /// <summary>
        /// Unlike the lowercase keys above, this value holds capitals and a space. Match it exactly
        /// as written.
        /// </summary>
        public const string AboutTurboTax = "About TurboTax";
        #endregion

        #region HelpFileConstants used in Help Menu Commands
        /// <summary>
        /// TransferDifferentComputerHelpURL Help URL
        /// </summary>
        public const string TransferDifferentComputerHelpURL = "401-transfer-different-computer";
        #endregion
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    public enum TopicListFilterResults
    {
        /// <summary>
        /// <para>No particular error status</para>
        /// <para>default value for normal processing</para>
        /// </summary>
        kTPFL_Normal,
        /// <summary>
        /// <para>The section is done, treat it as such</para>
        /// <para>(gets a special status)</para>
        /// </summary>
        kTPFL_Done,
        /// <summary>
        /// <para>Do not show the section!</para>
        /// </summary>
        kTPFL_Exclude,
    }
}

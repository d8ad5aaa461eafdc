namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    /// <summary>
    /// Visitor to visit each variation of the location element.
    /// </summary>
    public interface INavigationLocationVisitor
    {
        /// <summary>
        /// Gets called when we see an interview location
        /// </summary>
        /// <param name="navArgs">An interview location</param>
        /// <returns>Returns if goto operation was successful</returns>
        bool visit(InterviewNavigationEventArgs navArgs);

        /// <summary>
        /// Gets called when we see an EZStep location
        /// </summary>
        /// <param name="ezNavArgs">A EZStep location</param>
        /// <returns>Returns if goto operation was successful</returns>
        bool visit(EZStepNavigationEventArgs ezNavArgs);

        /// <summary>
        /// Gets called when we see an ExplicitTag location
        /// </summary>
        /// <param name="explicitTagArgs">An ExplicitTag location</param>
        /// <returns>Returns if goto operation was successful</returns>
        bool visit(ExplicitNavigationEventArgs explicitTagArgs);
    }
}

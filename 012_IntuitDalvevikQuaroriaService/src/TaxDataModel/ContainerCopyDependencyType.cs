namespace Intuit.Dalvevik.Quaroria.Service.TaxDataModel
{
    /// <summary>
    /// Enumerated type containing all of the valid HelpFaqItem.DependencyType's.
    /// </summary>
    public enum ContainerCopyDependencyType
    {
        /// <summary>
        /// Despite the summary, these values are the dependency types for container copies.
        /// </summary>
        Resolved,
        ResolvedRemaining,
        Associated,
        AssociatedSingleCopy,
        Parent,
        MultipleCopy,
    }
}

namespace Intuit.Dalvevik.Quaroria.UseCase
{
    /// <summary>
    /// Defines the interface for defining the live community tag for
    /// user controls and forms.
    /// </summary>
    public interface IUserControlNavigation
    {
        /// <summary>
        /// Gets the live community tag.
        /// </summary>
        string LiveCommunityTag { get; }
    }
}

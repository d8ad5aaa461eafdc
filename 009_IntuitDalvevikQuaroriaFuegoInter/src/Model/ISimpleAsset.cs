namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    /// <summary>
    /// Base of all assets: id, type, accessibility text and parent path.
    /// </summary>
    public interface ISimpleAsset
    {
        string Id { get; set; }

        string Type { get; set; }

        string Accessibility { get; set; }

        /// <summary>
        /// This field stores asset Stack infromation which floow fields to create a path.
        /// Type of this field is stack to keep asset track and it's parent
        /// </summary>
        string ParentAssetStack { get; set; }
    }
}

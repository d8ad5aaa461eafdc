namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    /// <summary>
    /// Distinction values with a separator shown between them.
    /// </summary>
    public interface IDistinctionAsset : ISimpleAsset
    {
        dynamic Values { get; set; }

        ISeparator Separator { get; set; }
    }
}

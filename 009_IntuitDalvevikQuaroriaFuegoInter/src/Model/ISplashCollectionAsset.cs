/*
 * Holds dynamic values plus a splash image wrapper; Applicability restates the IApplicabilityAsset
 * member.
 */
namespace Intuit.Dalvevik.Quaroria.Fuego.Interfaces.Model
{
    public interface ISplashCollectionAsset : ISimpleAsset, IApplicabilityAsset
    {
        dynamic Values { get; set; }

        ISplashAsset Splash { get; set; }

        string Applicability { get; set; }
    }
}

/*
 * An abstract internal subtype of UpdatePackage that adds no members.
 */
using Intuit.Jalrato.Esd.WinClient.Api.Updates.Advanced;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.Content
{
    internal abstract class CustomInstallerUpdatePackage : UpdatePackage
    {
    }
}

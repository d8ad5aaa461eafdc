using Intuit.Jalrato.Esd.Core.Portable.Definitions;
using Intuit.Jalrato.Esd.WinClient.Api.Content;

namespace Intuit.Jalrato.Esd.WinClient.Api.Internal.DataConversion.Builders
{
    /// <summary>
    ///   Builds a delivery package from its stored data.
    /// </summary>
    internal interface IDeliveryPackageBuilder
    {
        /// <summary>
        /// Converts stored package data into the API's DeliveryPackage type.
        /// </summary>
        DeliveryPackage Build(DeliveryPackageData data);
    }
}

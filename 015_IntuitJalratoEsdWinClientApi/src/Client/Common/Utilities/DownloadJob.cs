using System;
using Intuit.Jalrato.Esd.WinClient.Api.Content;

namespace Intuit.Jalrato.Esd.Client.Common.Utilities
{
    /// <summary>
    /// A download job of a delivery package as the client's store records it.
    /// </summary>
    internal class DownloadJob
    {
        public DeliveryPackage DeliveryPackage { get; set; }
        public string JobId { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime FinishDateTime { get; set; }
    }
}

using System.Runtime.Serialization;

namespace Intuit.Analytics.Client.Internal.BusinessObjects
{
    /// <summary>
    /// A session as the client stored it (InsertOrRetrieveSession takes its JSON); the members
    /// are the client's, and they pass through to the upload unchanged.
    /// </summary>
    [DataContract]
    public class SessionInternal : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }
}

namespace Intuit.Analytics.Client.Internal.BusinessObjects
{
    /// <summary>
    /// An upload batch: the JSON to send and the ids of the events it holds, to delete or mark
    /// after the upload.
    /// </summary>
    public class PayloadAndEvent
    {
        public string payload { get; set; }

        public int[] eventIds { get; set; }
    }
}

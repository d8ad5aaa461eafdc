/*
 * Declares the cache's work: insert or look up an application and a session, insert events, take
 * one outbound batch, then delete or mark that batch's event ids with an HTTP status.
 */
using Intuit.Analytics.Client.Internal.BusinessObjects;

namespace Intuit.Analytics.Client.Internal.Database
{
    /// <summary>
    /// The local event cache (DBHelper.Instance()).
    /// </summary>
    public interface IDBHelper
    {
        int InsertOrRetrieveApplication(Application application);

        int InsertOrRetrieveSession(string value);

        int InsertEvent(EventTable eventTable);

        PayloadAndEvent GetOutboundJSONData();

        void DeleteEvents(int[] eventIds);

        void MarkErrorEvents(int[] eventIds, int httpStatus);

        void PrintDBContents();
    }
}

/*
 * Kind of QuickBooks connector; each IQBConnector reports its own kind through ConnectorType.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import.QuickBooks
{
    public enum ConnectorType
    {
        QBSDKConnector,
        QBOnlineSDKConnector,
        IPPSDKConnector,
        QBTestConnector
    }
}

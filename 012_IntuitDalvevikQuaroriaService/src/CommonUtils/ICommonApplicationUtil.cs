/*
 * Contracts for checking whether a domain resolves and for generating a unique system ID, both
 * reporting status as integers.
 */
namespace Intuit.Dalvevik.Quaroria.Service.CommonUtils
{
    public interface IDNSResolverCheck
    {
        int IsDomainDNSResolvable(string domainToResolve);
    }
    public interface IUniqueSystemIDGenerator
    {
        string GetUniqueSystemID();
        int ErrorCode { get; }
    }
}

/*
 * Print log levels, with Error first and therefore the default value.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    public enum PrintLogType
    {
        Error,
        Normal
    }
}

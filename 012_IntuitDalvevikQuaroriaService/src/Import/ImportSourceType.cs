/*
 * Bit flags for import sources that can be combined with the | operator; for example, Bank |
 * Payroll is 0x5. All is 0xFFFF and covers every bit defined here.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Import
{
    public enum ImportSourceType
    {
        None = 0x0,
        All = 0xFFFF,
        Bank = 0x1,
        Brokerage = 0x2,
        Payroll = 0x4,
        Accounting = 0x8,
        Lender = 0x10,
        DeductionManager = 0x20,
        PDF = 0x40,
        Mint = 0x80
    }
}

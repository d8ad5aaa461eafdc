/*
 * Tells whether posted web transaction data is Text or XML.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Outline
{
    public enum WebDataType
    {
        Text,
        XML
    }
}

namespace Intuit.Dalvevik.Quaroria.Service.Print
{
    // Print data types named by IPdfPrintService and not held in this part.

    public class K1PacketEntry
    {
    }

    public class PrintListContainer
    {
    }
}

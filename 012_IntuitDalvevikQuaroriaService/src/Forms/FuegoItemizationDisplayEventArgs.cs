/*
 * Itemization display arguments with one extra TkeBinding string added.
 */
namespace Intuit.Dalvevik.Quaroria.Service.Forms
{
    public class FuegoItemizationDisplayEventArgs : ItemizationDisplayEventArgs
    {
        public string TkeBinding { get; set; }
    }
}

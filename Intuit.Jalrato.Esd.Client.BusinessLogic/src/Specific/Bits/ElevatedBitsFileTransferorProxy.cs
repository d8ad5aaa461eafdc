namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Bits
{
    /// <summary>
    /// Background transfers through Windows BITS, run by the elevated update service. BITS is a
    /// Windows service: it is not available here, so downloads run in the foreground over HTTP.
    /// </summary>
    public class ElevatedBitsFileTransferorProxy
    {
        public bool Available
        {
            get { return false; }
        }
    }
}

using System;

namespace Intuit.Jalrato.Esd.Client.BusinessLogic.Specific.Exceptions
{
    /// <summary>
    /// A download that ended in a state the client cannot explain (e.g. its job or files are gone).
    /// </summary>
    [Serializable]
    public class UnknownDownloadException : Exception
    {
        public UnknownDownloadException(string message)
            : base(message)
        {
        }
    }
}

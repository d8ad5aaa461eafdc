using System;
using System.Net;

namespace Intuit.Jalrato.Esd.Core.Specific.Net
{
    /// <summary>
    /// A failed HTTP exchange; HttpStatusCode is set when the server answered.
    /// </summary>
    [Serializable]
    public class HttpException : Exception
    {
        public HttpException(string message, HttpStatusCode? httpStatusCode = null, Exception inner = null)
            : base(message, inner)
        {
            HttpStatusCode = httpStatusCode;
        }

        public HttpStatusCode? HttpStatusCode { get; private set; }
    }

    /// <summary>
    /// The body was shorter or longer than the Content-Length header said.
    /// </summary>
    [Serializable]
    public class ContentLengthMismatchException : HttpException
    {
        public ContentLengthMismatchException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The server answered with content of another kind than the request asked for.
    /// </summary>
    [Serializable]
    public class UnexpectedContentException : HttpException
    {
        public UnexpectedContentException(string message)
            : base(message)
        {
        }
    }
}

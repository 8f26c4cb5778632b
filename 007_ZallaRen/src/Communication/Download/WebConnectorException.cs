using System;
using System.Net;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// The server answered a request with an error status; the message is the server's error text.
    /// </summary>
    public class WebConnectorException : Exception
    {
        public WebConnectorException(HttpStatusCode statusCode, string message)
            : base(message)
        {
            StatusCode = statusCode;
        }

        public WebConnectorException(HttpStatusCode statusCode, string message, Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}

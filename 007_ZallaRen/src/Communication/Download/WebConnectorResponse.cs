/*
 * Wraps an HttpResponseMessage after Create has decided how to read it. Success and 304 answers
 * keep the body as an open stream. Other statuses read the whole body into ErrorText, falling back
 * to the reason phrase when it is empty, and get an empty stream. The session header and
 * Last-Modified are taken once in the constructor, and disposing closes the stream and the message
 * together.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// A server response read through HttpClient: an error response has its body read as the error
    /// text, a success response hands out its body as a stream.
    /// </summary>
    internal sealed class WebConnectorResponse : IWebConnectorResponse
    {
        /// <summary>
        /// Used both to send the session on requests and to read it from responses.
        /// </summary>
        public const string SessionHeader = "SessionId";

        private readonly HttpResponseMessage m_response;
        private readonly Stream m_stream;

        private WebConnectorResponse(HttpResponseMessage response, Stream stream, string errorText, string certThumbprint)
        {
            m_response = response;
            m_stream = stream;
            ErrorText = errorText;
            CertThumbprint = certThumbprint;
            // Only the first value of the session header is used; no header gives null.
            SessionId = response.Headers.TryGetValues(SessionHeader, out var values) ? values.FirstOrDefault() : null;
            // Last-Modified is converted to local time; no header gives null.
            LastModified = response.Content.Headers.LastModified?.LocalDateTime;
        }

        public static async System.Threading.Tasks.Task<WebConnectorResponse> Create(HttpResponseMessage response, string certThumbprint, System.Threading.CancellationToken cancellationToken)
        {
            if (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.NotModified)
            {
                var stream = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
                return new WebConnectorResponse(response, stream, null, certThumbprint);
            }

            var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            // Stream.Null keeps ResponseStream non-null for error answers.
            return new WebConnectorResponse(response, Stream.Null, string.IsNullOrEmpty(text) ? response.ReasonPhrase : text, certThumbprint);
        }

        public HttpStatusCode StatusCode => m_response.StatusCode;

        public string ErrorText { get; }

        public string SessionId { get; }

        public DateTime? LastModified { get; }

        public string CertThumbprint { get; }

        public Stream ResponseStream() => m_stream;

        public void Dispose()
        {
            m_stream.Dispose();
            m_response.Dispose();
        }
    }
}

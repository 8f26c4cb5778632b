using System.Net;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// JSON and XML calls and calls without an answer over a connector; an error status from the server
    /// becomes a <see cref="WebConnectorException"/>.
    /// </summary>
    public static class WebConnectorExtensions
    {
        /// <summary>
        /// The answer read as T; default when the server answers No Content.
        /// </summary>
        public static async Task<T> DownloadJsonAsync<T>(this IWebConnector webConnector, string pathAndQuery, JsonRequestData requestData = null, CancellationToken cancellationToken = default)
        {
            requestData ??= JsonRequestData.Get();
            using var response = await webConnector.DownloadJsonAsync(pathAndQuery, requestData, cancellationToken).ConfigureAwait(false);
            ThrowOnError(response);
            if (response.StatusCode == HttpStatusCode.NoContent)
            {
                return default;
            }

            return await JsonSerializer.DeserializeAsync<T>(response.ResponseStream(), requestData.Options ?? JsonSerializerOptions.Web, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The response itself, error or not; the caller disposes it.
        /// </summary>
        public static Task<IWebConnectorResponse> DownloadJsonAsync(this IWebConnector webConnector, string pathAndQuery, JsonRequestData requestData, CancellationToken cancellationToken)
        {
            return webConnector.DownloadAsync(pathAndQuery, requestData, cancellationToken);
        }

        /// <summary>
        /// The response of a request answered with XML; an error status throws. The caller
        /// disposes it.
        /// </summary>
        public static async Task<IWebConnectorResponse> DownloadXmlAsync(this IWebConnector webConnector, string pathAndQuery, XmlRequestData requestData = null, CancellationToken cancellationToken = default)
        {
            var response = await webConnector.DownloadAsync(pathAndQuery, requestData ?? XmlRequestData.Get(), cancellationToken).ConfigureAwait(false);
            try
            {
                ThrowOnError(response);
            }
            catch
            {
                response.Dispose();
                throw;
            }
            return response;
        }

        public static async Task CallWithoutResponse(this IWebConnector webConnector, string pathAndQuery, RequestData requestData, CancellationToken cancellationToken = default)
        {
            using var response = await webConnector.DownloadAsync(pathAndQuery, requestData, cancellationToken).ConfigureAwait(false);
            ThrowOnError(response);
        }

        internal static void ThrowOnError(IWebConnectorResponse response)
        {
            if ((int)response.StatusCode >= 400)
            {
                throw new WebConnectorException(response.StatusCode, response.ErrorText);
            }
        }
    }
}

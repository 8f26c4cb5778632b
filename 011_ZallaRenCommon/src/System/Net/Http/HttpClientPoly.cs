using System.Threading;
using System.Threading.Tasks;

namespace System.Net.Http;

/// <summary>
/// Provides polyfills for the HTTP methods for <see cref="HttpClient"/>.
/// </summary>
public static class HttpClientPoly
{
    /// <summary>
    /// Send a GET request to the specified URI as an asynchronous operation and return the response
    /// body as a string.
    /// </summary>
    /// <param name="client"> The HTTP client. </param>
    /// <param name="requestUri">
    /// The URI the request is sent to.
    /// </param>
    /// <param name="cancellationToken"> The cancellation token. </param>
    /// <returns>
    /// A task object representing the asynchronous operation.
    /// </returns>
    public static Task<string> GetStringAsync(
        this HttpClient client, Uri requestUri, CancellationToken cancellationToken) =>
        client.GetStringAsync(requestUri);
}

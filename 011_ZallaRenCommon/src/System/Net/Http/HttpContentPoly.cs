using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace System.Net.Http;

/// <summary>
/// Provides asynchronous reader extensions for <see cref="HttpContent"/>.
/// </summary>
public static class HttpContentPoly
{
    /// <summary>
    /// Serialize the HTTP content and return a stream that represents the content as an
    /// asynchronous operation.
    /// </summary>
    /// <param name="content"> The HTTP content. </param>
    /// <param name="cancellationToken"> The cancellation token. </param>
    /// <returns>
    /// The task object representing the asynchronous operation.
    /// </returns>
    public static Task<Stream> ReadAsStreamAsync(this HttpContent content, CancellationToken cancellationToken) =>
        content.ReadAsStreamAsync();

    /// <summary>
    /// Serialize the HTTP content to a string as an asynchronous operation.
    /// </summary>
    /// <param name="content"> The HTTP content. </param>
    /// <param name="cancellationToken"> The cancellation token. </param>
    /// <returns>
    /// The task object representing the asynchronous operation.
    /// </returns>
    public static Task<string> ReadAsStringAsync(this HttpContent content, CancellationToken cancellationToken) =>
        content.ReadAsStringAsync();
}

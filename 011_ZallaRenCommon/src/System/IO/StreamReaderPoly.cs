using System.Threading;
using System.Threading.Tasks;

namespace System.IO;

/// <summary>
/// Provides polyfills for the <see cref="StreamReader"/> class.
/// </summary>
public static class StreamReaderPoly
{
    /// <summary>
    /// Reads all characters of this instance.
    /// </summary>
    /// <param name="reader"> The stream reader. </param>
    /// <param name="cancellationToken"> The cancellation token. </param>
    /// <returns>
    /// A new string containing the text.
    /// </returns>
    public static Task<string> ReadToEndAsync(this StreamReader reader, CancellationToken cancellationToken) =>
        reader.ReadToEndAsync();

    /// <summary>
    /// Reads a line of characters from this instance.
    /// </summary>
    /// <param name="reader"> The stream reader. </param>
    /// <param name="cancellationToken"> The cancellation token. </param>
    /// <returns>
    /// The next line from the input stream, or null if all characters have been read.
    /// </returns>
    public static Task<string> ReadLineAsync(this StreamReader reader, CancellationToken cancellationToken) =>
        reader.ReadLineAsync();
}

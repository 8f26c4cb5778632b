using System.Threading;
using System.Threading.Tasks;

namespace System.IO;

/// <summary>
/// Provides polyfills for the <see cref="TextReader"/> class.
/// </summary>
public static class TextReaderPoly
{
    /// <summary>
    /// Reads all characters of this instance.
    /// </summary>
    /// <param name="reader"> The text reader. </param>
    /// <param name="cancellationToken"> The cancellation token. </param>
    /// <returns>
    /// A new string containing the text.
    /// </returns>
    public static Task<string> ReadToEndAsync(this TextReader reader, CancellationToken cancellationToken) =>
        reader.ReadToEndAsync();
}

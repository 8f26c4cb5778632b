namespace System.IO;

/// <summary>
/// Provides polyfills for the <see cref="Stream"/> class.
/// </summary>
/// <seealso cref="Stream"/>
public static class StreamPoly
{
    /// <summary>
    /// Reads exactly the requested number of bytes from the <see cref="Stream"/> and advances the
    /// position within the stream by that number of bytes.
    /// </summary>
    /// <remarks>
    /// The method reads data into buffer starting at the offset parameter. It blocks until count
    /// bytes are read; if the stream ends first, an <see cref="EndOfStreamException"/> is thrown.
    /// </remarks>
    /// <param name="stream"> The stream to read data from. </param>
    /// <param name="buffer"> The buffer to write the data into. </param>
    /// <param name="offset"> The offset in the buffer at which to begin writing. </param>
    /// <param name="count"> The number of bytes to read. </param>
    public static void ReadExactly(this Stream stream, byte[] buffer, int offset, int count)
    {
        int totalBytesRead = 0;
        // Read may return fewer bytes than asked, so it loops until count bytes arrive. A count of
        // 0 performs no read at all.
        while (totalBytesRead < count)
        {
            // The offset moves past the bytes already stored. Example: count 10 with reads of 4
            // then 6 fills offset..offset+9.
            int bytesRead = stream.Read(buffer, offset + totalBytesRead, count - totalBytesRead);
            if (bytesRead == 0)
            {
                // The stream ended early. Bytes read so far stay in the buffer, and the stream
                // position has already moved past them.
                throw new EndOfStreamException();
            }

            totalBytesRead += bytesRead;
        }
    }
}

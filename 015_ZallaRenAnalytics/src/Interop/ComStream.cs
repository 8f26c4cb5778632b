/*
 * Adapts a COM IStream to a .NET Stream by forwarding each call to it, and it passes the counts
 * and positions that IStream returns through small unmanaged buffers. Read and Write copy through
 * a temporary array when the offset is not zero, because IStream always works from the start of
 * the array it is given. Once disposed, the COM object is released, the Can properties turn false
 * and every other member throws ObjectDisposedException through Inner.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using IStream = System.Runtime.InteropServices.ComTypes.IStream;

namespace ZallaRen.Analytics.Interop
{
  /// <summary>
  /// A <see cref="Stream"/> over a COM stream (the content stream of an OLE document's storage), so
  /// that XML readers and writers can use it; disposing releases the COM stream.
  /// </summary>
  public sealed class ComStream : Stream
  {
    private IStream? m_stream;

    public ComStream(IStream stream)
    {
      m_stream = stream ?? throw new ArgumentNullException(nameof(stream));
    }

    private IStream Inner => m_stream ?? throw new ObjectDisposedException(nameof(ComStream));

    public override bool CanRead => m_stream != null;
    public override bool CanSeek => m_stream != null;
    public override bool CanWrite => m_stream != null;

    public override long Length
    {
      get
      {
        // STATFLAG_NONAME asks Stat not to return the name, so no name string is allocated that
        // would then need freeing.
        Inner.Stat(out var statistics, 1 /* STATFLAG_NONAME */);
        return statistics.cbSize;
      }
    }

    public override long Position
    {
      get => Seek(0, SeekOrigin.Current);
      set => Seek(value, SeekOrigin.Begin);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      // Example: offset 10 with count 100 reads into a new 100-byte array, then copies only the
      // bytes actually read to buffer[10] onward.
      var target = offset == 0 ? buffer : new byte[count];
      var countRead = Marshal.AllocHGlobal(sizeof(int));
      try
      {
        Inner.Read(target, count, countRead);
        var read = Marshal.ReadInt32(countRead);
        if (offset != 0)
          Array.Copy(target, 0, buffer, offset, read);
        return read;
      }
      finally
      {
        Marshal.FreeHGlobal(countRead);
      }
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      var source = buffer;
      if (offset != 0)
      {
        source = new byte[count];
        Array.Copy(buffer, offset, source, 0, count);
      }
      Inner.Write(source, count, IntPtr.Zero);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
      var position = Marshal.AllocHGlobal(sizeof(long));
      try
      {
        // The cast works because SeekOrigin's Begin, Current and End are 0, 1 and 2, the same
        // values as STREAM_SEEK_SET, STREAM_SEEK_CUR and STREAM_SEEK_END.
        Inner.Seek(offset, (int)origin, position);
        return Marshal.ReadInt64(position);
      }
      finally
      {
        Marshal.FreeHGlobal(position);
      }
    }

    public override void SetLength(long value) => Inner.SetSize(value);

    public override void Flush() => Inner.Commit(0 /* STGC_DEFAULT */);

    protected override void Dispose(bool disposing)
    {
      if (m_stream != null)
      {
        Marshal.ReleaseComObject(m_stream);
        // Clearing the field makes a second Dispose skip the release.
        m_stream = null;
      }
      base.Dispose(disposing);
    }
  }
}

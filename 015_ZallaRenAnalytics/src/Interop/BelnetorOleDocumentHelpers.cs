/*
 * Builds the OLE pieces an embedded document needs: structured storage, its class and format
 * header, the "Contents" stream, the object loader, and the two clipboard entries that describe
 * and carry the object. A typical path is CreateMemoryStorage, then WriteFormatHeader and
 * CreateContentStream to fill it. The storage is then handed to ConstructEmbeddedClipboardFormat,
 * or to LoadOleObject to bring it back as an object. The two clipboard format ids are registered
 * once, when the type is first used, and shared by every call.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Runtime.InteropServices;
using ZallaRen.Analytics.Interop.ComTypes;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Interop
{
  /// <summary>
  /// Supplies helper methods for creation of COM objects needed in COM Server implementation.
  /// </summary>
  [PublicAPI]
  public static class BelnetorOleDocumentHelpers
  {
    #region public constants - enum replacements

    public const string DocumentGuidText = "A1B30165-E7A3-4E11-8939-516603293A5C";
    public const string OleDocObjectDescription = "Quanovel Document";

    #endregion public constants - enum replacements

    #region private constants

    private const string ClipboardFormatString = "Garderen.garderen";

    private const string EmbeddedObjectClipboardFormatString = "Embedded Object";
    private const string ObjectDescriptorClipboardFormatString = "Object Descriptor";
    
    #endregion private constants

    /// <summary>
    /// RegisterClipboardFormat returns the same id for the same name within a session, so this
    /// value matches what other OLE applications use for this format.
    /// </summary>
    public static ClipFormat EmbedObjectClipboardFormat { get; } = RegisterClipboardFormat(EmbeddedObjectClipboardFormatString);

    public static ClipFormat ObjectDescriptorClipboardFormat { get; } = RegisterClipboardFormat(ObjectDescriptorClipboardFormatString);

    /// <summary>
    /// Writes the CLSID parsed from DocumentGuidText and a registered clipboard format plus user
    /// type name into the storage, so an OLE reader can tell which class owns the data.
    /// </summary>
    public static void WriteFormatHeader(IStorage storage)
    {
      var dataClsid = new Guid(DocumentGuidText);

      NativeMethods.WriteClassStg(storage, dataClsid);
      NativeMethods.WriteFmtUserTypeStg(storage, (ushort) NativeMethods.RegisterClipboardFormat(ClipboardFormatString), OleDocObjectDescription);
    }

    public static ClipFormat RegisterClipboardFormat(string format)
    {
      var result = (ClipFormat)NativeMethods.RegisterClipboardFormat(format);

      return result;
    }

    /// <summary>
    /// STGM.Create replaces any existing "Contents" stream, so calling this twice on one storage
    /// discards the earlier content.
    /// </summary>
    public static System.Runtime.InteropServices.ComTypes.IStream CreateContentStream(IStorage storage)
    {
      System.Runtime.InteropServices.ComTypes.IStream tempStream;
      storage.CreateStream("Contents", STGM.ReadWrite | STGM.ShareExclusive | STGM.Create, 0, 0, out tempStream);

      return tempStream;
    }

    public static System.Runtime.InteropServices.ComTypes.IStream OpenContentStream(IStorage storage)
    {
      System.Runtime.InteropServices.ComTypes.IStream tempStream;
      // Read access is the zero STGM value, so this opens "Contents" for reading only; the out
      // stream comes from the storage call as is.
      storage.OpenStream("Contents", IntPtr.Zero, STGM.ShareExclusive, 0, out tempStream);

      return tempStream;
    }

    public static IStorage CreateMemoryStorage()
    {
      // A zero handle asks for a new global memory block, and true frees that block when the lock
      // bytes object is finally released.
      var lockBytes = NativeMethods.CreateILockBytesOnHGlobal(new HandleRef(null, IntPtr.Zero), true);
      const STGM stgm = STGM.ReadWrite | STGM.ShareExclusive | STGM.Create | STGM.Direct;
      var storage = NativeMethods.StgCreateDocfileOnILockBytes(lockBytes, (int) stgm, 0);
      // The new storage holds its own reference to the lock bytes, so releasing the managed
      // wrapper here does not discard the memory behind the storage.
      Marshal.ReleaseComObject(lockBytes);

      return storage;
    }

    public static IOleObject LoadOleObject(IStorage storage, IOleClientSite clientSite = null)
    {
      var iid = typeof(IOleObject).GUID;
      object tempObject;
      // ThrowExceptionForHR turns any failing HRESULT into an exception, so the cast below only
      // runs on a successful load; clientSite may stay null.
      Marshal.ThrowExceptionForHR(NativeMethods.OleLoad(storage, ref iid, clientSite, out tempObject));

      return (IOleObject) tempObject;
    }

    /// <summary>
    /// Lays out one global memory block as an OBJECTDESCRIPTOR followed by two null-terminated
    /// UTF-16 strings, and returns it with a matching FORMATETC. The block is not freed here; it
    /// leaves through medium.
    /// </summary>
    public static void CreateSourceDescriptionClipboardFormat(Guid clsid, string objectDescription, Size extent, int oleMisc, out FORMATETC formatEtc, out STGMEDIUM medium)
    {
      var objDesc = new NativeMethods.OBJECTDESCRIPTOR
                      {
                        clsid = clsid, 
                        dwDrawAspect = DVASPECT.DVASPECT_CONTENT, 
                        sizelcx = (int) extent.Width, 
                        sizelcy = (int) extent.Height, 
                        pointlx = 0, 
                        pointly = 0, 
                        dwStatus = oleMisc
                      };

      // Each string takes two bytes per character plus a two-byte terminator, so a description of
      // "Doc" takes (3+1)*2 = 8 bytes.
      var iLenSrcString = (objectDescription.Length + 1) * 2;
      var iLenUserString = ("Quanovel".Length + 1) * 2;

      var iObjDescSize = Marshal.SizeOf(typeof(NativeMethods.OBJECTDESCRIPTOR));
      objDesc.dwFullUserTypeName = iObjDescSize;
      // The offsets are measured from the start of the block. With a struct size S and "Doc", the
      // type name starts at S and the source string starts at S+8.
      objDesc.dwSrcOfCopy = iObjDescSize + iLenSrcString;

      var iMemSize = iObjDescSize + iLenSrcString + iLenUserString;
      objDesc.cbSize = iMemSize;

      var buf = new byte[iMemSize];

      var oEncDefault = System.Text.Encoding.Unicode;
      // Only Length*2 bytes are copied into the zero-filled buffer, so the terminator bytes stay
      // zero.
      Array.Copy(oEncDefault.GetBytes(objectDescription), 0, buf, objDesc.dwFullUserTypeName, objectDescription.Length * 2);
      Array.Copy(oEncDefault.GetBytes("Quanovel"), 0, buf, objDesc.dwSrcOfCopy, "Quanovel".Length * 2);

      var objDescMemPtr = Marshal.AllocHGlobal(iMemSize);
      Marshal.Copy(buf, 0, objDescMemPtr, iMemSize);
      // The struct is written after the byte copy so it overwrites the zeroed head of the buffer;
      // in the other order the copy would wipe the struct.
      Marshal.StructureToPtr(objDesc, objDescMemPtr, false);

      medium = new STGMEDIUM {tymed = TYMED.TYMED_HGLOBAL, unionmember = objDescMemPtr};
      formatEtc = new FORMATETC
                  {
                    cfFormat = (short) ObjectDescriptorClipboardFormat, 
                    ptd = IntPtr.Zero, 
                    dwAspect = DVASPECT.DVASPECT_CONTENT, 
                    lindex = - 1, 
                    tymed = TYMED.TYMED_HGLOBAL
                  };
    }

    public static void ConstructEmbeddedClipboardFormat(IStorage storage, out FORMATETC formatEtc, out STGMEDIUM medium)
    {
      // GetIUnknownForObject adds a COM reference that travels inside medium, and nothing here
      // releases it.
      var storagePtr = Marshal.GetIUnknownForObject(storage);
      medium = new STGMEDIUM{tymed = TYMED.TYMED_ISTORAGE, unionmember = storagePtr};
      formatEtc = new FORMATETC
                  {
                    cfFormat = (short) EmbedObjectClipboardFormat,
                    ptd = IntPtr.Zero,
                    dwAspect = DVASPECT.DVASPECT_CONTENT,
                    lindex = - 1,
                    tymed = TYMED.TYMED_ISTORAGE
                  };
    }
  }
}

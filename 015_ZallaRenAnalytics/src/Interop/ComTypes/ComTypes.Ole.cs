using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ZallaRen.Analytics.Interop.ComTypes
{
    #region Enum: STGM

    /// <summary>
    /// The access modes of a structured storage or stream (objbase.h); flags that may be combined.
    /// </summary>
    [Flags]
    public enum STGM
    {
        Direct = 0x00000000,
        ReadWrite = 0x00000002,
        ShareExclusive = 0x00000010,
        Create = 0x00001000,
    }
    #endregion

    #region Interface: IStorage

    /// <summary>
    /// A structured storage: a compound file with streams and storages inside (objidl.h). This is an
    /// IUnknown-based COM interface, so the members follow the order of its vtable; only its first
    /// members, the ones called, are declared.
    /// </summary>
    [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStorage
    {
        void CreateStream([MarshalAs(UnmanagedType.LPWStr)] string name, STGM mode, int reserved1, int reserved2, out IStream stream);

        void OpenStream([MarshalAs(UnmanagedType.LPWStr)] string name, IntPtr reserved1, STGM mode, int reserved2, out IStream stream);
    }
    #endregion

    #region Interface: ILockBytes

    /// <summary>
    /// The byte array under a structured storage (objidl.h), here one in global memory. It is only
    /// handed on, so none of its members is declared.
    /// </summary>
    [ComImport, Guid("0000000A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILockBytes
    {
    }
    #endregion

    #region Enums: ObjectVerb, OleCloseOption

    /// <summary>
    /// The standard verbs that IOleObject.DoVerb takes (OLEIVERB_*, oleidl.h).
    /// </summary>
    public enum ObjectVerb
    {
        Primary = 0,
        Show = -1,
        Open = -2,
        Hide = -3,
    }

    /// <summary>
    /// Whether IOleObject.Close saves the object first (OLECLOSE_*, oleidl.h).
    /// </summary>
    public enum OleCloseOption
    {
        SaveIfDirty = 0,
        NoSave = 1,
        PromptSave = 2,
    }
    #endregion

    #region Class: OleRect

    /// <summary>
    /// A rectangle (RECT) that IOleObject.DoVerb takes by reference.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public sealed class OleRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public OleRect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
    #endregion

    #region Interface: IOleClientSite

    /// <summary>
    /// The container's side of an embedded OLE object (oleidl.h).
    /// </summary>
    [ComImport, Guid("00000118-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleClientSite
    {
        void SaveObject();

        void GetMoniker(uint assign, uint whichMoniker, [MarshalAs(UnmanagedType.Interface)] ref object mk);

        void GetContainer([MarshalAs(UnmanagedType.Interface)] ref object container);

        void ShowObject();

        void OnShowWindow([MarshalAs(UnmanagedType.Bool)] bool show);

        void RequestNewObjectLayout();
    }
    #endregion

    #region Interface: IOleObject

    /// <summary>
    /// An embedded OLE object (oleidl.h). The members return their HRESULT, in the order of the
    /// vtable, up to the last one called (Unadvise).
    /// </summary>
    [ComImport, Guid("00000112-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleObject
    {
        [PreserveSig]
        int SetClientSite(IOleClientSite clientSite);

        [PreserveSig]
        int GetClientSite(out IOleClientSite clientSite);

        [PreserveSig]
        int SetHostNames([MarshalAs(UnmanagedType.LPWStr)] string containerApp, [MarshalAs(UnmanagedType.LPWStr)] string containerObject);

        [PreserveSig]
        int Close(int saveOption);

        [PreserveSig]
        int SetMoniker(int whichMoniker, IMoniker moniker);

        [PreserveSig]
        int GetMoniker(int assign, int whichMoniker, out IMoniker moniker);

        [PreserveSig]
        int InitFromData(IDataObject dataObject, [MarshalAs(UnmanagedType.Bool)] bool creation, int reserved);

        [PreserveSig]
        int GetClipboardData(int reserved, out IDataObject dataObject);

        [PreserveSig]
        int DoVerb(int verb, IntPtr message, IOleClientSite activeSite, int index, IntPtr parentWindow, [In] OleRect positionRectangle);

        [PreserveSig]
        int EnumVerbs(out IntPtr enumOleVerb);

        [PreserveSig]
        int Update();

        [PreserveSig]
        int IsUpToDate();

        [PreserveSig]
        int GetUserClassID(out Guid classId);

        [PreserveSig]
        int GetUserType(int formOfType, out IntPtr userType);

        [PreserveSig]
        int SetExtent(int drawAspect, IntPtr size);

        [PreserveSig]
        int GetExtent(int drawAspect, IntPtr size);

        [PreserveSig]
        int Advise(IAdviseSink adviseSink, out int connection);

        [PreserveSig]
        int Unadvise(int connection);
    }
    #endregion
    #region Interface: IPersistStorage

    /// <summary>
    /// An object that saves itself into a structured storage (objidl.h), in the order of the
    /// vtable (IPersist's GetClassID first), up to the last one called (Save).
    /// </summary>
    [ComImport, Guid("0000010A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPersistStorage
    {
        void GetClassID(out Guid classId);

        [PreserveSig]
        int IsDirty();

        void InitNew(IStorage storage);

        void Load(IStorage storage);

        void Save(IStorage storage, [MarshalAs(UnmanagedType.Bool)] bool fRemember);
    }
    #endregion
}

/*
 * Declares the Windows entry points used to build and load OLE objects. They register a clipboard
 * format, create a compound file in memory on an HGlobal, stamp it with a class id and user type,
 * and load an object from it. The layout of the clipboard's object descriptor is declared here
 * too.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using ZallaRen.Analytics.Interop.ComTypes;

namespace ZallaRen.Analytics.Interop
{
    /// <summary>
    /// P/Invoke method wrappers for the OLE and clipboard functions of Windows.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Describes an object on the clipboard (CF_OBJECTDESCRIPTOR, oleidl.h); the two names
        /// follow it in the same block, at the offsets given.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct OBJECTDESCRIPTOR
        {
            public int cbSize;
            public Guid clsid;
            public DVASPECT dwDrawAspect;
            public int sizelcx;
            public int sizelcy;
            public int pointlx;
            public int pointly;
            public int dwStatus;
            /// <summary>
            /// This and the next field are byte offsets from the start of the descriptor block, not
            /// pointers.
            /// </summary>
            public int dwFullUserTypeName;
            public int dwSrcOfCopy;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint RegisterClipboardFormat(string format);

        /// <summary>
        /// PreserveSig = false turns a failing HRESULT into an exception, so these calls return
        /// nothing or hand back the created interface as their result.
        /// </summary>
        [DllImport("ole32.dll", PreserveSig = false)]
        public static extern void WriteClassStg(IStorage storage, [In, MarshalAs(UnmanagedType.LPStruct)] Guid clsid);

        [DllImport("ole32.dll", PreserveSig = false)]
        public static extern void WriteFmtUserTypeStg(IStorage storage, ushort clipFormat, [MarshalAs(UnmanagedType.LPWStr)] string userType);

        [DllImport("ole32.dll", PreserveSig = false)]
        public static extern ILockBytes CreateILockBytesOnHGlobal(HandleRef global, [MarshalAs(UnmanagedType.Bool)] bool deleteOnRelease);

        [DllImport("ole32.dll", PreserveSig = false)]
        public static extern IStorage StgCreateDocfileOnILockBytes(ILockBytes lockBytes, int mode, int reserved);

        /// <summary>
        /// OleLoad keeps its HRESULT as the return value, so the caller must check it.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int OleLoad(IStorage storage, ref Guid iid, IOleClientSite clientSite, [MarshalAs(UnmanagedType.IUnknown)] out object obj);
    }
}

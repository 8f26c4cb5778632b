/*
 * Wraps a COM moniker, either parsed from a display name or loaded from a stream, and exposes its
 * display name, its component monikers and a rendering of the linked object as an enhanced
 * metafile. Each operation creates its own bind context or temporary storage and releases it in a
 * finally block. GetMetafile creates a temporary compound file, creates an OLE link to the moniker
 * inside it with a cached rendering in enhanced-metafile format, and fetches that data through the
 * link's IDataObject. The wrapper owns one moniker reference, which only Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using ZallaRen.Analytics.Interop;
using ZallaRen.Analytics.Interop.ComTypes;

namespace ZallaRen.Analytics.Providers.Excel
{
    public sealed class Moniker : IDisposable
    {
        /// <summary>
        /// Standard clipboard format number for enhanced metafiles, used as cfFormat when
        /// requesting the rendering.
        /// </summary>
        private const short CfEnhmetafile = 14;

        private System.Runtime.InteropServices.ComTypes.IMoniker m_moniker;

        public Moniker(string displayName)
        {
            var ctx = CreateBindCtx();
            try {
                // If parsing fails, MkParseDisplayName releases any partly built moniker and
                // rethrows, while this finally still releases the bind context.
                m_moniker = MkParseDisplayName(ctx, displayName);
            }
            finally {
                Marshal.ReleaseComObject(ctx);
            }
        }

        public Moniker(Stream stream)
        {
            var iid = typeof(System.Runtime.InteropServices.ComTypes.IMoniker).GUID;
            object obj;
            // The wrapper adapts the .NET stream to COM IStream so OleLoadFromStream can read the
            // saved moniker's class and data from it.
            Marshal.ThrowExceptionForHR(
                NativeMethods.OleLoadFromStream(
                    new ComIStreamWrapper(stream), ref iid, out obj));
            m_moniker = (System.Runtime.InteropServices.ComTypes.IMoniker)obj;
        }

        /// <summary>
        /// Used by Components; the new instance takes over the enumerated reference and releases it
        /// on Dispose.
        /// </summary>
        private Moniker(System.Runtime.InteropServices.ComTypes.IMoniker moniker)
        {
            m_moniker = moniker;
        }
        ~Moniker()
        {
            // Passing false means the finalizer leaves m_moniker untouched, so only an explicit
            // Dispose releases the COM reference.
            Dispose(false);
        }
        public Metafile GetMetafile()
        {
            var storage = StgCreateDocFile();
            try {
                var formatEtc = new System.Runtime.InteropServices.ComTypes.FORMATETC {
                    cfFormat = CfEnhmetafile,
                    ptd = IntPtr.Zero,
                    dwAspect = System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT,
                    lindex = -1,
                    tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_ENHMF,
                };
                // The link object keeps its data in the temporary storage, which therefore has to
                // outlive the data object.
                var dataObject = OleCreateLink(formatEtc, storage);
                try {
                    System.Runtime.InteropServices.ComTypes.STGMEDIUM medium;
                    dataObject.GetData(ref formatEtc, out medium);
                    // The true argument makes the Metafile delete the enhanced-metafile handle
                    // when it is disposed.
                    return new Metafile(medium.unionmember, true);
                }
                finally {
                    Marshal.ReleaseComObject(dataObject);
                }
            }
            finally {
                // The storage was created with DeleteOnRelease, so releasing it also removes its
                // temporary file.
                Marshal.ReleaseComObject(storage);
            }
        }

        public string DisplayName {
            get {
                var ctx = CreateBindCtx();
                try {
                    string displayName;
                    m_moniker.GetDisplayName(ctx, null, out displayName);
                    return displayName;
                }
                finally {
                    Marshal.ReleaseComObject(ctx);
                }
            }
        }

        public IEnumerable<Moniker> Components {
            get {
                System.Runtime.InteropServices.ComTypes.IEnumMoniker enumerator;
                // Enumerates forward; a moniker with no components returns no enumerator, so the
                // sequence is then empty.
                m_moniker.Enum(true, out enumerator);
                if (enumerator == null)
                    yield break;

                try {
                    System.Runtime.InteropServices.ComTypes.IMoniker[] monikers = new System.Runtime.InteropServices.ComTypes.IMoniker[1];
                    // Next returns 0 only when it fetches a moniker; any other result ends the
                    // loop. The finally releases the enumerator even if the caller stops early.
                    while (enumerator.Next(1, monikers, IntPtr.Zero) == 0) {
                        yield return new Moniker(monikers[0]);
                    }
                }
                finally {
                    Marshal.ReleaseComObject(enumerator);
                }
            }
        }

        private System.Runtime.InteropServices.ComTypes.IDataObject OleCreateLink(System.Runtime.InteropServices.ComTypes.FORMATETC formatEtc, IStorage storage)
        {
            // IID of IUnknown, so OleCreateLink returns a plain object that is cast to IDataObject
            // afterwards.
            var iid = new Guid("{00000000-0000-0000-C000-000000000046}");
            object obj;
            Marshal.ThrowExceptionForHR(NativeMethods.OleCreateLink(m_moniker, ref iid, NativeMethods.OleRender.Format, ref formatEtc, null, storage, out obj));
            return (System.Runtime.InteropServices.ComTypes.IDataObject)obj;
        }
        private static IStorage StgCreateDocFile()
        {
            IStorage storage;
            // A null name makes the compound file temporary; Transacted and ReadWrite let the link
            // write into it.
            Marshal.ThrowExceptionForHR(NativeMethods.StgCreateDocfile(null, STGM.Create | STGM.ShareExclusive | STGM.ReadWrite | STGM.Create | STGM.Transacted | STGM.DeleteOnRelease, 0, out storage));
            return storage;
        }
        private static System.Runtime.InteropServices.ComTypes.IBindCtx CreateBindCtx()
        {
            System.Runtime.InteropServices.ComTypes.IBindCtx ctx;
            Marshal.ThrowExceptionForHR(NativeMethods.CreateBindCtx(0, out ctx));
            return ctx;
        }
        private static System.Runtime.InteropServices.ComTypes.IMoniker MkParseDisplayName(System.Runtime.InteropServices.ComTypes.IBindCtx ctx, string displayName)
        {
            System.Runtime.InteropServices.ComTypes.IMoniker moniker = null;
            try
            {
                uint eaten;
                Marshal.ThrowExceptionForHR(NativeMethods.MkParseDisplayName(ctx, displayName, out eaten, out moniker));
                return moniker;
            }
            catch {
                if (moniker != null)
                    Marshal.ReleaseComObject(moniker);
                throw;
            }
        }

        #region IDisposable
        /// <summary>
        /// Disposing twice does nothing more, because m_moniker is cleared after the first release.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing) {
                if (m_moniker != null) {
                    Marshal.ReleaseComObject(m_moniker);
                    m_moniker = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

/*
 * A COM dual interface, identified by its Guid, with two dispatch-id properties: Data, a string
 * marshalled as a BSTR, and JustCopied, a bool marshalled as a VARIANT_BOOL. Because it is
 * ComImport, calls go to the COM object, not managed code. The dispatch ids 1 and 2 must match
 * those on EmbeddedDataStoreComObject.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    [ComImport]
    [Guid("E5CAB6B0-429C-45FA-B0DF-BBD1768144DA")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IEmbeddedDataStore
    {
        [DispId(1)]
        string Data
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(2)]
        bool JustCopied
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.VariantBool)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            [param: In, MarshalAs(UnmanagedType.VariantBool)]
            set;
        }
    }
}

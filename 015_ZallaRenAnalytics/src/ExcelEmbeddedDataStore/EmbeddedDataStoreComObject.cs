/*
 * Declares a COM class, through ComImport and its Guid, that implements IEmbeddedDataStore.
 * Creating it with new makes the runtime activate the COM object, and its members have no managed
 * bodies. Both properties are explicit interface implementations marked extern and InternalCall,
 * so calls pass through COM with dispatch ids 1 and 2. Data is marshalled as a BSTR and JustCopied
 * as a VARIANT_BOOL.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZallaRen.Analytics.ExcelEmbeddedDataStore
{
    [ComImport]
    [Guid("62ABD77D-D272-4F5C-AC97-32268DD3B27B")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class EmbeddedDataStoreComObject : IEmbeddedDataStore
    {
        public const string ProgId = "Garderen.EmbeddedDataStore";
        public const string ObjectDescription = "Ledgerwise Excel Data set";

        [DispId(1)]
        extern string IEmbeddedDataStore.Data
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
        extern bool IEmbeddedDataStore.JustCopied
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

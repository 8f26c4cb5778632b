/*
 * Declares the COM class for the embedded data store. ComImport with ClassInterfaceType.None means
 * the object is created through COM and exposes no class interface of its own.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore
{
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FControl | TypeLibTypeFlags.FCanCreate)]
	[Guid("62ABD77D-D272-4F5C-AC97-32268DD3B27B")]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class EmbeddedDataStoreComObject : IEmbeddedDataStore
	{
		public const string ProgId = "Garderen.EmbeddedDataStore";
		public const string ObjectDescription = "Quanovel Excel Data set";

		/// <summary>
		/// Every property is extern and InternalCall with no body, so the runtime's COM interop
		/// dispatches each call to the COM object; the DispIds match IEmbeddedDataStore.
		/// </summary>
		[DispId(1)]
		extern string IEmbeddedDataStore.Data
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(2)]
		extern bool IEmbeddedDataStore.JustCopied
		{
			// These booleans marshal as VARIANT_BOOL, the two-byte Automation boolean, rather than
			// a four-byte Win32 BOOL.
			[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
			[param: In, MarshalAs(UnmanagedType.VariantBool)]
			set;
		}

		[DispId(3)]
		extern bool IEmbeddedDataStore.ContainsDiscontinued
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
			[return: MarshalAs(UnmanagedType.VariantBool)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
			[param: In, MarshalAs(UnmanagedType.VariantBool)]
			set;
		}
	}
}

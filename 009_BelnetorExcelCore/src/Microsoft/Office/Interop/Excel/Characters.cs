/*
 * Declares Excel's Characters interface with only its Font property, returned as a COM interface
 * pointer under dispatch id 146.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel {
    [Guid("00020878-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface Characters
	{
		[DispId(146)]
		Font Font
		{
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(146)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}

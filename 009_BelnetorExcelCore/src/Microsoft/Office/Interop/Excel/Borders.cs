/*
 * Declares Excel's Borders COM interface with only Color and LineStyle; TypeIdentifier and the
 * Guid let it be treated as the same type as the interop interface.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel {
    
	[TypeIdentifier()]
	[ComImport()]
	[Guid("00020855-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[DefaultMember("_Default")]
	public interface Borders
	{
        #region "Properties"
		/// <summary>
		/// Both properties travel as VARIANT, hence object and MarshalAs Struct, and each DispId
		/// must match Excel's dispatch id for that member.
		/// </summary>
		[DispId(99)]
		object Color
		{
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(99)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(99)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}
		[DispId(119)]
		object LineStyle
		{
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(119)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
			[DispId(119)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}
        #endregion
	}
}

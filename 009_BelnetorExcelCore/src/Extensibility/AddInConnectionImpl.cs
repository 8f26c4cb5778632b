/*
 * Declares .NET views of Office COM interfaces and enums that connect an add-in and drive its
 * ribbon. Each ComImport interface binds through its Guid to the existing COM interface, so member
 * order and signatures must match the COM definition exactly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Belnetor.Excel.Core.Extensibility
{
    #region Interop types for the Office extensibility type libraries

    [ComImport, Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
    public interface IDTExtensibility2
    {
        /// <summary>
        /// Office calls this when the add-in connects. The application and add-in instance arrive
        /// as IDispatch, and custom arrives as a SAFEARRAY of variants.
        /// </summary>
        void OnConnection([In, MarshalAs(UnmanagedType.IDispatch)] object application, [In] ConnectMode connectMode, [In, MarshalAs(UnmanagedType.IDispatch)] object addInInst, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        void OnDisconnection([In] DisconnectMode removeMode, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        void OnAddInsUpdate([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        void OnStartupComplete([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);

        void OnBeginShutdown([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);
    }

    /// <summary>
    /// Here and in DisconnectMode the implicit values count up from zero and must match Office's
    /// numbering, so members must keep their order.
    /// </summary>
    public enum ConnectMode
    {
        AfterStartup,

        Startup,

        External,

        CommandLine,

        Solution,

        UISetup
    }

    public enum DisconnectMode
    {
        HostShutdown,

        UserClosed,

        UISetupComplete,

        SolutionClosed
    }

    [ComImport, Guid("000C0396-0000-0000-C000-000000000046")]
    public interface IRibbonExtensibility
    {
        /// <summary>
        /// Office passes a ribbon id and takes the ribbon XML back as a string.
        /// </summary>
        string GetCustomUI(string ribbonId);
    }

    [ComImport, Guid("000C03A7-0000-0000-C000-000000000046")]
    public interface IRibbonUI
    {
        /// <summary>
        /// InternalCall with the Runtime code type leaves these bodies to COM interop. Invalidate
        /// makes Office query the callbacks of every control again, and InvalidateControl does so
        /// only for the named control.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Invalidate();

        [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void InvalidateControl([In, MarshalAs(UnmanagedType.BStr)] string controlId);
    }

    [ComImport, Guid("000C0395-0000-0000-C000-000000000046")]
    public interface IRibbonControl
    {
        /// <summary>
        /// Passed to ribbon callbacks: Id names the control, Context comes back as an IDispatch
        /// object and Tag holds the control's tag text.
        /// </summary>
        [DispId(1)]
        string Id { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][DispId(1)][return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(2)]
        object
        Context { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][DispId(2)][return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [DispId(3)]
        string
        Tag { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][DispId(3)][return: MarshalAs(UnmanagedType.BStr)] get; }
    }
    #endregion
}

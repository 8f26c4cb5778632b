//--------------------------------------------------------------------------
// <summary>Office Add-In 'IDTExtensibility2'</summary>
//--------------------------------------------------------------------------

namespace Belnetor.Office.Extensibility
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Class specifying which dispatch id a given control reference
    /// correspond to when calling a callback
    /// </summary>
    [Guid("000C0395-0000-0000-C000-000000000046")]
    [ComImport]
    public interface IRibbonControl
    {
        /// <summary>
        /// String indicating the ID of the control that is referenced by  a call to the callback
        /// </summary>
        [DispId(1)]
        string Id { [return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall)][DispId(1)] get; }
        /// <summary>
        /// Object indicating any value written to the liquid tree in  the RibbonUI part for the corresponding UI element
        /// </summary>
        [DispId(2)]
        object Context { [return: MarshalAs(UnmanagedType.IDispatch)][MethodImpl(MethodImplOptions.InternalCall)][DispId(2)] get; }
        /// <summary>
        /// Any tag specified in XML for the corresponding UI element
        /// </summary>
        [DispId(3)]
        string Tag { [return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall)][DispId(3)] get; }
    }

    /// <summary>
    /// The interface id must match the host's ribbon UI interface; InvalidateControl makes the host
    /// call the getLabel callback again for that control.
    /// </summary>
    [Guid("000C03A7-0000-0000-C000-000000000046")]
    [ComImport]
    public interface IRibbonUI
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Invalidate();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InvalidateControl([In, MarshalAs(UnmanagedType.BStr)]string controlId);
    }

    /// <summary>
    /// GetCustomUI returns the ribbon XML for the requested ribbon id; here every ribbon id gets
    /// the same XML.
    /// </summary>
    [Guid("000C0396-0000-0000-C000-000000000046")]
    [ComImport]
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string ribbonId);
    }

    [Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
    [ComImport]
    public interface IDTExtensibility2
    {
        /// <summary>
        /// application arrives as IDispatch and is cast to a host application type in OnConnection.
        /// </summary>
        void OnConnection([In, MarshalAs(UnmanagedType.IDispatch)] object application, [In]ConnectMode connectMode, [In, MarshalAs(UnmanagedType.IDispatch)] object addInInst, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);
        void OnDisconnection([In] DisconnectMode removeMode, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);
        void OnAddInsUpdate([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);
        void OnStartupComplete([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);
        void OnBeginShutdown([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref Array custom);
    }

    public enum ConnectMode
    {
        AfterStartup = 0,
        Startup = 1,
        External = 2,
        CommandLine = 3,
        Solution = 4,
        UISetup = 5
    }

    public enum DisconnectMode
    {
        HostShutdown = 0,
        UserClosed = 1,
        UISetupComplete = 2,
        SolutionClosed = 3
    }

    public enum RibbonXControlSize
    {
        Regular = 0,
        Large = 1
    }

    public enum MsoShadowStyle
    {
        ShadowStyleInnerShadow = 1,
        ShadowStyleMixed = -2,
        ShadowStyleOuterShadow = 2,
        ShadowStyleNone = 0
    }

    public enum MsoTextDirection
    {
        TextDirectionNone = 0,
        TextDirectionLeftToRight = 1,
        TextDirectionMixed = -2,
        TextDirectionRightToLeft = 2
    }
}

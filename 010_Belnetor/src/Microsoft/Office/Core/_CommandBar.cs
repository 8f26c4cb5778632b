//--------------------------------------------------------------------------
// <summary>Office Add-In '_CommandBar'</summary>
//--------------------------------------------------------------------------

namespace Microsoft.Office.Core
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeIdentifier lets the runtime match this interface to the Office command bar type by its
    /// Guid. Only the Controls property is declared, on top of _IMsoOleAccDispObj.
    /// </summary>
    [Guid("000C0304-0000-0000-C000-000000000046")]
    [TypeIdentifier()]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    public interface CommandBar : _IMsoOleAccDispObj
    {
        /// <summary>
        /// Dispatch ids are scoped per interface, so CommandBarControl.Caption can reuse the same
        /// number without a clash.
        /// </summary>
        [DispId(1610874883)]
        CommandBarControls Controls { [return: MarshalAs(UnmanagedType.Interface)][MethodImpl(MethodImplOptions.InternalCall)][DispId(1610874883)] get; }
    }

    /// <summary>
    /// Extending IEnumerable lets a foreach loop walk a bar's controls through the COM enumerator
    /// returned by GetEnumerator.
    /// </summary>
    [Guid("000C0306-0000-0000-C000-000000000046")]
    [TypeIdentifier()]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    [DefaultMember("Item")]
    public interface CommandBarControls : _IMsoDispObj, IEnumerable
    {
        /// <summary>
        /// Each argument is an optional VARIANT, so callers may omit any of them and Office applies
        /// its own default; the new control comes back as a CommandBarControl.
        /// </summary>
        [DispId(1610809344)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CommandBarControl Add([In, Optional, MarshalAs(UnmanagedType.Struct)] object Type, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Id, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Parameter, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Before, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Temporary);

        [DispId(1610809345)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1610809345)] get; }

        /// <summary>
        /// DispId -4 is the standard COM new-enumerator id. The custom marshaler wraps the returned
        /// IEnumVARIANT as a .NET IEnumerator, and "new" hides IEnumerable.GetEnumerator so this
        /// one is used.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();
    }

    [Guid("000C0308-0000-0000-C000-000000000046")]
    [TypeIdentifier()]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    public interface CommandBarControl : _IMsoOleAccDispObj
    {
        [DispId(1610874883)]
        string Caption { [return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall)][DispId(1610874883)] get; [MethodImpl(MethodImplOptions.InternalCall)][DispId(1610874883)][param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Temporary is an optional VARIANT passed through to Office unchanged.
        /// </summary>
        [DispId(1610874887)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Delete([In, Optional, MarshalAs(UnmanagedType.Struct)] object Temporary);

        [DispId(1610874915)]
        string Tag { [return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall)][DispId(1610874915)] get; [MethodImpl(MethodImplOptions.InternalCall)][DispId(1610874915)][param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1610874921)]
        bool Visible { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1610874921)] get; [MethodImpl(MethodImplOptions.InternalCall)][DispId(1610874921)][param: In] set; }
    }

    /// <summary>
    /// The type library Guid and the full type name tie this local enum to the Office MsoShapeType.
    /// The numbers must stay as listed because they cross COM as plain integers.
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoShapeType")]
    public enum MsoShapeType
    {
        /// <summary>
        /// Office uses -2 for "mixed" when a selection holds shapes of more than one type.
        /// </summary>
        msoShapeTypeMixed = -2,
        msoAutoShape = 1,
        msoCallout = 2,
        msoChart = 3,
        msoComment = 4,
        msoFreeform = 5,
        msoGroup = 6,
        msoEmbeddedOLEObject = 7,
        msoFormControl = 8,
        msoLine = 9,
        msoLinkedOLEObject = 10,
        msoLinkedPicture = 11,
        msoOLEControlObject = 12,
        msoPicture = 13,
        msoPlaceholder = 14,
        msoTextEffect = 15,
        msoMedia = 16,
        msoTextBox = 17,
        msoScriptAnchor = 18,
        msoTable = 19,
        msoCanvas = 20,
        msoDiagram = 21
    }

    /// <summary>
    /// Click handler signature: it receives the clicked button and a by-ref flag that a handler can
    /// set to true to cancel the button's built-in action.
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler")]
    public delegate void _CommandBarButtonEvents_ClickEventHandler([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton Ctrl, [In, Out] ref bool CancelDefault);
}

// Stand-in for the Office core interop types (Microsoft.Office.Core) that the add-in calls: the
// command bars that Office versions before the ribbon (12) show, and the shape type enumeration.
// Only the members that the add-in calls; a host stand-in implements them.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public interface CommandBars : IEnumerable
    {
        int Count { get; }

        CommandBar this[object index] { get; }

        CommandBar ActiveMenuBar { get; }

        CommandBar Add([Optional] object Name, [Optional] object Position, [Optional] object MenuBar, [Optional] object Temporary);

        CommandBarControl FindControl([Optional] object Type, [Optional] object Id, [Optional] object Tag, [Optional] object Visible);
    }

    public interface CommandBar
    {
        string Name { get; set; }

        bool Visible { get; set; }

        CommandBarControls Controls { get; }

        void Delete();

        CommandBarControl FindControl([Optional] object Type, [Optional] object Id, [Optional] object Tag, [Optional] object Visible, [Optional] object Recursive);
    }

    public interface CommandBarControls : IEnumerable
    {
        int Count { get; }

        CommandBarControl this[object index] { get; }

        CommandBarControl Add([Optional] object Type, [Optional] object Id, [Optional] object Parameter, [Optional] object Before, [Optional] object Temporary);
    }

    public interface CommandBarControl
    {
        string Caption { get; set; }

        string Tag { get; set; }

        bool Visible { get; set; }

        bool Enabled { get; set; }

        bool BeginGroup { get; set; }

        void Delete([Optional] object Temporary);
    }

    public interface CommandBarButton : CommandBarControl
    {
        int FaceId { get; set; }

        string TooltipText { get; set; }

        event _CommandBarButtonEvents_ClickEventHandler Click;
    }

    public interface CommandBarPopup : CommandBarControl
    {
        CommandBarControls Controls { get; }
    }

    /// <summary>
    /// Ctrl is the clicked button; setting CancelDefault to true stops the control's built-in action.
    /// </summary>
    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public enum MsoControlType
    {
        msoControlButton = 1,
        msoControlPopup = 10
    }

    public enum MsoBarPosition
    {
        msoBarTop = 1
    }

    public enum MsoBarType
    {
        msoBarTypeNormal = 0
    }

    /// <summary>
    /// Ends at msoDiagram, while the Office enumeration goes on with further kinds such as ink and
    /// SmartArt, so a shape of such a kind shows here only as an unnamed number.
    /// </summary>
    public enum MsoShapeType
    {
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
}

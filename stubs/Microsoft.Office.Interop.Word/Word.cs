// Stand-in for the Word interop types (Microsoft.Office.Interop.Word) that the Office add-in calls
// when Word hosts it: the active document's floating and inline shapes, their OLE format, ranges
// and document protection. Only the members that the add-in calls; a host implements them.
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler(Selection Sel);

    public interface Application
    {
        string Version { get; }

        Document ActiveDocument { get; }

        Selection Selection { get; }

        CommandBars CommandBars { get; }

        Template NormalTemplate { get; }

        event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
    }

    public interface Template
    {
        void Save();
    }

    public interface Document
    {
        Shapes Shapes { get; }

        InlineShapes InlineShapes { get; }

        WdProtectionType ProtectionType { get; }

        void Unprotect([Optional] ref object Password);

        /// <summary>
        /// Start and End are passed by value here, while Word's interop Document.Range takes both
        /// by reference.
        /// </summary>
        Range Range([Optional] object Start, [Optional] object End);
    }

    public interface Selection
    {
        InlineShapes InlineShapes { get; }

        ShapeRange ShapeRange { get; }
    }

    // ComImport, as interop interfaces are, so that callers may leave out Delete's optional
    // by-reference arguments; the GUID is this stand-in's own.
    [ComImport, Guid("3c0f0a52-52f5-4d0e-9b3f-7c1f4d2b6a10")]
    public interface Range
    {
        int Start { get; set; }

        int End { get; set; }

        string Text { get; set; }

        InlineShapes InlineShapes { get; }

        int Delete([Optional] ref object Unit, [Optional] ref object Count);

        void InsertAfter(string Text);

        void InsertBefore(string Text);
    }

    public interface InlineShapes : IEnumerable
    {
        int Count { get; }

        InlineShape this[int Index] { get; }

        /// <summary>
        /// Every argument is passed by value here, while Word's interop InlineShapes.AddOLEObject
        /// takes each one by reference.
        /// </summary>
        InlineShape AddOLEObject([Optional] object ClassType, [Optional] object FileName, [Optional] object LinkToFile, [Optional] object DisplayAsIcon, [Optional] object IconFileName, [Optional] object IconIndex, [Optional] object IconLabel, [Optional] object Range);
    }

    public interface InlineShape
    {
        WdInlineShapeType Type { get; }

        OLEFormat OLEFormat { get; }

        Range Range { get; }

        float Width { get; set; }

        float Height { get; set; }

        string AlternativeText { get; set; }

        void Select();

        void Delete();
    }

    public interface Shapes : IEnumerable
    {
        int Count { get; }

        /// <summary>
        /// Every argument is passed by value here, while Word's interop Shapes.AddOLEObject takes
        /// each one by reference.
        /// </summary>
        Shape AddOLEObject([Optional] object ClassType, [Optional] object FileName, [Optional] object LinkToFile, [Optional] object DisplayAsIcon, [Optional] object IconFileName, [Optional] object IconIndex, [Optional] object IconLabel, [Optional] object Left, [Optional] object Top, [Optional] object Width, [Optional] object Height, [Optional] object Anchor);
    }

    public interface ShapeRange : IEnumerable
    {
        int Count { get; }
    }

    public interface Shape
    {
        MsoShapeType Type { get; }

        OLEFormat OLEFormat { get; }

        Range Anchor { get; }

        float Left { get; set; }

        float Top { get; set; }

        string Name { get; set; }

        string AlternativeText { get; set; }

        /// <summary>
        /// Replace is passed by value here, while Word's interop Shape.Select takes it by
        /// reference.
        /// </summary>
        void Select([Optional] object Replace);

        void Delete();
    }

    public interface OLEFormat
    {
        string ProgID { get; }

        void DoVerb([Optional] ref object VerbIndex);
    }

    public enum WdInlineShapeType
    {
        wdInlineShapeEmbeddedOLEObject = 1,
        wdInlineShapeLinkedOLEObject = 2,
        wdInlineShapePicture = 3
    }

    public enum WdProtectionType
    {
        wdNoProtection = -1,
        wdAllowOnlyRevisions = 0,
        wdAllowOnlyComments = 1,
        wdAllowOnlyFormFields = 2,
        wdAllowOnlyReading = 3
    }
}

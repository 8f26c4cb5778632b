// Stand-in for the PowerPoint interop types (Microsoft.Office.Interop.PowerPoint) that the Office
// add-in calls when PowerPoint hosts it: the slides of the active presentation, their embedded
// objects, and the active window's view. Only the members that the add-in calls.
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface Application
    {
        string Version { get; }

        Presentation ActivePresentation { get; }

        DocumentWindow ActiveWindow { get; }

        CommandBars CommandBars { get; }
    }

    public interface Presentation
    {
        Slides Slides { get; }
    }

    public interface DocumentWindow
    {
        PpViewType ViewType { get; set; }

        View View { get; }
    }

    public interface View
    {
        object Slide { get; }

        void GotoSlide(int Index);
    }

    public interface Slides : IEnumerable
    {
        int Count { get; }
    }

    public interface Slide
    {
        int SlideIndex { get; }

        Shapes Shapes { get; }

        void Select();
    }

    public interface Shapes : IEnumerable
    {
        int Count { get; }

        Shape this[object Index] { get; }
    }

    public interface Shape
    {
        MsoShapeType Type { get; }

        OLEFormat OLEFormat { get; }
    }

    public interface OLEFormat
    {
        string ProgID { get; }

        ObjectVerbs ObjectVerbs { get; }

        void DoVerb(int Index = 0);
    }

    public interface ObjectVerbs : IEnumerable
    {
        int Count { get; }
    }

    public enum PpViewType
    {
        ppViewSlide = 1,
        ppViewNormal = 9
    }
}

using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// Checks and performs drops; IsValid should pass before DoDrop is called.
    /// </summary>
    public interface IDropTarget
    {
        bool IsValid( IDataObject data, DropTargetData dropData );
        void DoDrop( IDataObject data, DropTargetData dropData );
    }

    /// <summary>
    /// Where dropped items go relative to the target: before, after, or added into grid or cell.
    /// </summary>
    public enum DropInsertLocation
    {
        None,
        Before,
        After,
        Add,
        AddToGrid,
        AddToCell,
        AddAfterCell
    }
}

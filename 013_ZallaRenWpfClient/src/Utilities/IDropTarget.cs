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

    /// <summary>
    /// Where a drag is over a drop target: the item under the mouse (the target may move it to the
    /// item the drop really lands at), its cell, the vertical position within the item (0 at the
    /// top, 1 at the bottom) and, set by the target, where the items go and where the drop adorner
    /// shows.
    /// </summary>
    public class DropTargetData
    {
        public DropTargetData(object? targetItem, object? cellTarget, double dropPosition, bool isPastLastItem)
        {
            TargetItem = targetItem;
            OriginalTargetItem = targetItem;
            VisualTargetItem = targetItem;
            CellTarget = cellTarget;
            DropPosition = dropPosition;
            IsPastLastItem = isPastLastItem;
        }

        public object? TargetItem { get; set; }

        /// <summary>
        /// The item under the mouse, as the drag found it.
        /// </summary>
        public object? OriginalTargetItem { get; }

        /// <summary>
        /// The item at which the drop adorner shows.
        /// </summary>
        public object? VisualTargetItem { get; set; }

        public object? CellTarget { get; }

        public double DropPosition { get; }

        /// <summary>
        /// True when the mouse is below the last item.
        /// </summary>
        public bool IsPastLastItem { get; }

        public DropInsertLocation InsertLocation { get; set; }

        public Thickness AdornerMargin { get; set; }
    }
}

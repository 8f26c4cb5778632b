using System.Windows;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.Excel.Core.Utilities
{
    /// <summary>
    /// Reorders the items of an <see cref="IDragDropOwner{TItem}"/> by drag and drop: the drag
    /// carries the id of the owner's current item; a drop moves that item before or after the
    /// owner's target index, numbers the items' DisplayIndex by their new positions and tells the
    /// owner.
    /// </summary>
    public sealed class DragDropData<TOwner, TItem> : IDropSource, IDropTarget
        where TOwner : IDragDropOwner<TItem>
        where TItem : class, IDragDropItem
    {
        private readonly TOwner m_owner;

        public DragDropData(TOwner owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// Nothing can be dragged while the owner has no current item.
        /// </summary>
        public IDataObject CreateDataObject(object draggedItem)
        {
            var item = m_owner.CurrentItem;
            return item == null ? null : new DataObject(typeof(string), item.Id);
        }

        public bool IsValid(IDataObject data, DropTargetData dropData)
        {
            var source = GetSource(data);
            return source != null && dropData.TargetItem is TItem target && m_owner.IsValidTarget(source, target);
        }

        public void DoDrop(IDataObject data, DropTargetData dropData)
        {
            var source = GetSource(data);
            if (source == null || dropData.TargetItem is not TItem target || !m_owner.IsValidTarget(source, target))
            {
                return;
            }

            var items = m_owner.Items;
            var sourceIndex = items.IndexOf(source);
            var targetIndex = m_owner.GetTargetIndex(target, dropData.InsertLocation);
            if (sourceIndex < 0 || targetIndex < 0)
            {
                return;
            }

            // Move takes the item out before inserting it, so a later target's index is one less
            // once the dragged item is out: dragged at 1, target at 4 gives 3 before it, 4 after it.
            var newIndex = dropData.InsertLocation == DropInsertLocation.Before
                ? (targetIndex > sourceIndex ? targetIndex - 1 : targetIndex)
                : (targetIndex > sourceIndex ? targetIndex : targetIndex + 1);
            if (newIndex != sourceIndex)
            {
                items.Move(sourceIndex, newIndex);
                for (var i = 0; i < items.Count; i++)
                {
                    items[i].DisplayIndex = i;
                }
            }

            m_owner.OnDropped(source);
        }

        private TItem GetSource(IDataObject data)
        {
            return data.GetDataPresent(typeof(string)) ? m_owner.GetItemById((string)data.GetData(typeof(string))) : null;
        }
    }
}

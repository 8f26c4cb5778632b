/*
 * Lets an owner of an observable item collection take part in drag and drop. It looks items up by
 * id, checks whether a target is valid, computes the insert index for a drop location and reacts
 * after a drop.
 */
using System.Collections.ObjectModel;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.Excel.Core.Utilities
{
    public interface IDragDropOwner<TItem>
        where TItem : class, IDragDropItem
    {
        TItem GetItemById(string id);

        int GetTargetIndex(TItem target, DropInsertLocation location);

        ObservableCollection<TItem> Items { get; }

        TItem CurrentItem { get; }

        bool IsValidTarget(TItem source, TItem targetItem);

        void OnDropped(TItem source);
    }
}

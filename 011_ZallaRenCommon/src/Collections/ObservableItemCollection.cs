using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
 
namespace ZallaRen.Common.Collections
{   
    /// <summary>
    /// Subscribes to PropertyChanged on every item it holds and re-raises each change as
    /// ItemChanged. Listeners watch one event instead of hooking each item.
    /// </summary>
    public class ObservableItemCollection<T> : ObservableCollection<T> where T : class, INotifyPropertyChanged
    {
        private readonly bool _noReset;
        /// <summary>
        /// When noReset is true, Clear removes items one at a time, so observers get one Remove
        /// notification per item instead of a single Reset.
        /// </summary>
        public ObservableItemCollection(bool noReset = false)
        {
            _noReset = noReset;
        }
 
        public event EventHandler<NotifyCollectionItemChangedEventArgs<T>>? ItemChanged;
 
        protected virtual void OnItemChanged(NotifyCollectionItemChangedEventArgs<T> e)
        {
            ItemChanged?.Invoke(this, e);
        }
 
        // 
        // Summary:
        //     Removes all items from the collection.
        protected override void ClearItems()
        {
            if (_noReset)
            {
                // Each call goes through RemoveItem, which unhooks the item and raises Remove.
                // Taking the last item each time means nothing has to shift.
                while (this.Count > 0)
                {
                    this.RemoveItem(this.Count - 1);
                }
 
                return;
            }
 
            // Items must be unhooked before base.ClearItems empties the list. Otherwise removed
            // items would keep raising ItemChanged through this collection.
            foreach (T item in Items)
            {
                Disconnect(item);
            }
 
            base.ClearItems();
        }
 
        // 
        // Summary:
        //     Inserts an item into the collection at the specified index.
        //
        // Parameters:
        //   index:
        //     The zero-based index at which item should be inserted.
        //
        //   item:
        //     The object to insert.
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
 
            Connect(item);
        }
 
        // 
        // Summary:
        //     Removes the item at the specified index of the collection.
        //
        // Parameters:
        //   index:
        //     The zero-based index of the element to remove.
        protected override void RemoveItem(int index)
        {
            // The item is read before the base call, because afterwards the index refers to a
            // different item or is out of range.
            Disconnect(this[index]);
 
            base.RemoveItem(index);
        }
 
        // 
        // Summary:
        //     Replaces the element at the specified index.
        //
        // Parameters:
        //   index:
        //     The zero-based index of the element to replace.
        //
        //   item:
        //     The new value for the element at the specified index.
        protected override void SetItem(int index, T item)
        {
            // The outgoing item is unhooked first so that only the new item stays connected.
            Disconnect(this[index]);
 
            base.SetItem(index, item);
 
            Connect(item);
        }
 
        private void Connect(T item)
        {
            if (item != null)
            {
                item.PropertyChanged += HandleItemChanged;
            }
        }
 
        private void Disconnect(T item)
        {
            if (item != null)
            {
                item.PropertyChanged -= HandleItemChanged;
            }
        }
 
        private void HandleItemChanged(object? sender, PropertyChangedEventArgs e)
        {
            // With no sender there is no item to report, so the change is dropped.
            if (sender == null)
            {
                return;
            }
 
#pragma warning disable CS8604 // Possible null reference argument.
            OnItemChanged(new NotifyCollectionItemChangedEventArgs<T> ((T)sender, e));
#pragma warning restore CS8604 // Possible null reference argument.
        }
    }
}

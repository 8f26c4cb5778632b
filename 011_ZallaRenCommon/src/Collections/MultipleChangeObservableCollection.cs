using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace ZallaRen.Common.Collections
{
    /// <summary>
    /// An observable collection that applies a change of many items at once: AddRange, ReplaceAllWith
    /// and Sort raise a single Reset notification instead of one per item.
    /// </summary>
    public class MultipleChangeObservableCollection<T> : ObservableCollection<T>
    {
        private readonly bool m_noReset;

        /// <summary>
        /// When noReset is true, the changes of many items are reported one item at a time, as the
        /// plain collection does (ReplaceAllWith still clears with a Reset).
        /// </summary>
        public MultipleChangeObservableCollection(bool noReset = false)
        {
            m_noReset = noReset;
        }

        /// <summary>
        /// Adds the items at the end.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            ChangeAll(list =>
            {
                foreach (var item in items)
                {
                    list.Add(item);
                }
            });
        }

        /// <summary>
        /// Replaces the content with the items.
        /// </summary>
        public void ReplaceAllWith(IEnumerable<T> items)
        {
            // The items are read first, as they may be built from this collection.
            var newItems = items.ToList();
            ChangeAll(list =>
            {
                list.Clear();
                foreach (var item in newItems)
                {
                    list.Add(item);
                }
            });
        }

        /// <summary>
        /// Orders the items by the key; items with equal keys keep their order.
        /// </summary>
        public void Sort<TKey>(Func<T, TKey> keySelector)
        {
            ReplaceAllWith(this.OrderBy(keySelector));
        }

        private void ChangeAll(Action<IList<T>> change)
        {
            CheckReentrancy();

            if (m_noReset)
            {
                change(this);
                return;
            }

            change(Items);

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZallaRen.Common.Collections
{
    /// <summary>
    /// A collection that is aggregated from a collection of child collections. The child collections are assumed to be observable, and the aggregated collection also implements INotifyCollectionChanged.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AggregatedObservableCollection<T> : IList<T>, IList, IReadOnlyList<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// These names are the property-change strings that bindings expect for a list: the count
        /// and the indexer, raised on every structural change.
        /// </summary>
        private const string CountString = "Count";
        private const string IndexerName = "Item[]";

        /// <summary>
        /// The collections of child collections of which this one aggregates.
        /// </summary>
        /// <remarks>Insert, remove, move, and reset operations on this collection are supported, but replacement will cause an error.</remarks>
        public ObservableCollection<IReadOnlyList<T>> ChildCollections { get; } = new ObservableCollection<IReadOnlyList<T>>();

        /// <summary>
        /// An object on which to synchronize changes to ChildCollections.
        /// </summary>
        public object SyncRoot { get; } = new object();

        /// <summary>
        /// The flattened items, kept in child order, so child k's items start at the sum of the
        /// counts of children 0..k-1.
        /// </summary>
        private readonly List<T> m_aggregatedItems = new List<T>();

        /// <summary>
        /// Snapshot of ChildCollections as it was before the last change, taken at the end of each
        /// handler. Remove and Move offsets must be computed from it because the live collection
        /// has already changed.
        /// </summary>
        private List<IReadOnlyList<T>> m_childCollectionsCopy = new List<IReadOnlyList<T>>();

        /// <summary>
        /// Creates a new aggregated collection.
        /// </summary>
        public AggregatedObservableCollection()
        {
            ChildCollections.CollectionChanged += HandleChildCollectionsChanged;
        }

        /// <summary>
        /// Called when a child collection is added. Subclasses can override this method to make changes to aggregated items as child collections are added and removed.
        /// </summary>
        protected virtual void ChildCollectionAdded(IReadOnlyList<T> childCollection)
        {
            if (childCollection is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged += HandleChildCollectionChanged;
            }
        }

        /// <summary>
        /// Called when a child collection is removed. Subclasses can override this method to make changes to aggregated items as child collections are added and removed.
        /// </summary>
        protected virtual void ChildCollectionRemoved(IReadOnlyList<T> childCollection)
        {
            if (childCollection is INotifyCollectionChanged observable)
            {
                observable.CollectionChanged -= HandleChildCollectionChanged;
            }
        }

        private void HandleChildCollectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Offsets come from the live collection here; the new children sit at or after
                    // NewStartingIndex, so the children before them are unchanged. With children
                    // of sizes 2 and 3 and an insert at index 1, n starts at 2.
                    int n = ChildCollections.Take(e.NewStartingIndex).Sum(c => c.Count);
                    foreach (var child in e.NewItems.Cast<IReadOnlyList<T>>())
                    {
                        ChildCollectionAdded(child);
                        foreach (var item in child)
                        {
                            InsertOverride(n++, item);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Offsets come from the snapshot because the removed children are already gone
                    // from ChildCollections.
                    n = m_childCollectionsCopy.Take(e.OldStartingIndex).Sum(c => c.Count);
                    foreach (var child in e.OldItems.Cast<IReadOnlyList<T>>())
                    {
                        ChildCollectionRemoved(child);
                        for (int i = 0; i < child.Count; i++)
                        {
                            // Always the same index, because each removal shifts the next item of
                            // that child into position n.
                            RemoveAtOverride(n);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    n = m_childCollectionsCopy.Take(e.OldStartingIndex).Sum(c => c.Count);
                    // For a forward move, m also counts the child at NewStartingIndex, since in
                    // the old order the moved child lands after it. Moving the child of size 2 at
                    // index 0 to index 1 (sizes 2 and 3) gives n = 0 and m = 5.
                    int m = m_childCollectionsCopy.Take(e.OldStartingIndex < e.NewStartingIndex ? e.NewStartingIndex + 1 : e.NewStartingIndex).Sum(c => c.Count);
                    if (n != m)
                    {
                        // OldItems holds the moved children, so each one is cast to IList to get
                        // its item count.
                        foreach (var items in e.OldItems.Cast<IList>())
                        {
                            if (n < m)
                            {
                                // After the first item is removed at n, the slot at m shifts down
                                // by one. Moving from n to m - 1 each time keeps the block in
                                // order.
                                --m;
                                // for forward moves, the new start index is actually to the higher-index side of the removed item so the destination has moved forward by one item. We just have to move successive items to the next index.
                                for (int i = 0; i < items.Count; i++)
                                {
                                    InnerMoveItem(n, m);
                                }
                            }
                            else
                            {
                                for (int i = 0; i < items.Count; i++)
                                {
                                    // For a backward move, both indexes advance so each successive
                                    // item lands after the one just moved.
                                    InnerMoveItem(n++, m++);
                                }
                            }
                        }
                    }
                    break;
                // A Replace on ChildCollections is handled as a full rebuild: handlers are
                // detached from the old snapshot, reattached to every current child, and one Reset
                // is raised instead of per-item events.
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    foreach (var child in m_childCollectionsCopy)
                    {
                        ChildCollectionRemoved(child);
                    }
                    m_aggregatedItems.Clear();
                    foreach (var child in ChildCollections)
                    {
                        ChildCollectionAdded(child);
                        foreach (var item in child)
                        {
                            m_aggregatedItems.Add(item);
                        }
                    }
                    OnPropertyChanged(CountString);
                    OnPropertyChanged(IndexerName);
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, "Unknown collection changed action.");
            }
            // update the incremental-update copies
            m_childCollectionsCopy = ChildCollections.ToList();
        }

        /// <summary>
        /// A handler for CollectionChanged on the child collections, which keeps the aggregated collection in sync.
        /// </summary>
        protected void HandleChildCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ArgumentNullExceptionEx.ThrowIfNull(sender, nameof(sender));
            // A sender that does not implement IReadOnlyList<T> throws InvalidCastException.
            IReadOnlyList<T> collection = (IReadOnlyList<T>) sender;
            int childCollectionIndex = ChildCollections.IndexOf(collection);
            // j is the flattened index of this child's first item. If the same list is attached
            // twice, IndexOf finds only the first occurrence.
            int j = ChildCollections.Take(childCollectionIndex).Sum(c => c.Count);
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        int n = j + e.NewStartingIndex;
                        foreach (var item in e.NewItems.Cast<T>())
                        {
                            InsertOverride(n++, item);
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        int n = j + e.OldStartingIndex;
                        for (int i = 0; i < e.OldItems.Count; i++)
                        {
                            RemoveAtOverride(n);
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Replace:
                    {
                        // A negative NewStartingIndex means a multi-item replace with no index,
                        // which is handled as a reset of this child.
                        int n = e.NewStartingIndex < 0 ? -1 : j + e.NewStartingIndex;
                        if (n < 0)
                        {
                            // Handles "At least one item has been replaced in the collection" case where NewStartingIndex is -1
                            // (which is used to distinguish from the single item replace case where we know the index).
                            goto case NotifyCollectionChangedAction.Reset;
                        }
                        // Only the first new item is applied; a single-item replace is assumed.
                        ReplaceAtOverride(n, (T) e.NewItems[0]);
                        break;
                    }
                case NotifyCollectionChangedAction.Move:
                    {
                        int n = j + e.NewStartingIndex;
                        int i = j + e.OldStartingIndex;
                        InnerMoveItem(i, n);
                        break;
                    }
                case NotifyCollectionChangedAction.Reset:
                    {
                        // This is the total of the children after this one, so removal stops
                        // before their items.
                        int precedingCount = ChildCollections.Skip(childCollectionIndex + 1).Sum(c => c.Count);
                        // Walks backward from this child's last old item down to j, so the removed
                        // indexes stay valid. This uses the current aggregated count because this
                        // child's new count is already different.
                        for (int n = m_aggregatedItems.Count - precedingCount - 1; n >= j; --n)
                        {
                            RemoveAtOverride(n);
                        }
                        int i = j;
                        foreach (var item in collection)
                        {
                            InsertOverride(i++, item);
                        }
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e, "Unknown collection changed action.");
            }
        }

        #region collection-changed notification support

        /// <inheritdoc />
        public IEnumerator<T> GetEnumerator() => m_aggregatedItems.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <inheritdoc />
        public void Add(T item) => throw new InvalidOperationException("Collection is read-only.");

        /// <inheritdoc />
        public void Clear() => throw new InvalidOperationException("Collection is read-only.");

        /// <inheritdoc />
        public bool Contains(T item) => m_aggregatedItems.Contains(item);

        /// <inheritdoc />
        public void CopyTo(T[] array, int arrayIndex) => m_aggregatedItems.CopyTo(array, arrayIndex);

        /// <inheritdoc />
        public bool Remove(T item) => throw new InvalidOperationException("Collection is read-only.");

        /// <inheritdoc />
        public int Count => m_aggregatedItems.Count;

        /// <inheritdoc />
        public bool IsReadOnly => true;

        /// <inheritdoc />
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null) => OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        /// <summary>
        /// Raises the <see cref="INotifyPropertyChanged.PropertyChanged"/> with the give event arguments.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) => PropertyChanged?.Invoke(this, e);

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        #region IList implementation

        /// <inheritdoc />
        public bool IsFixedSize => false;

        /// <inheritdoc />
        public bool IsSynchronized => false;

        /// <summary>
        /// The setter throws, so the list stays read-only and changes happen only through the child
        /// collections.
        /// </summary>
        object IList.this[int index]
        {
            get => m_aggregatedItems[index];
            set => throw new InvalidOperationException("Collection is read-only.");
        }

        int IList.Add(object value) => throw new InvalidOperationException("Collection is read-only.");

        bool IList.Contains(object value) => ((IList)m_aggregatedItems).Contains(value);

        int IList.IndexOf(object value) => ((IList)m_aggregatedItems).IndexOf(value);

        void IList.Insert(int index, object value) => throw new InvalidOperationException("Collection is read-only.");

        void IList.Remove(object value) => throw new InvalidOperationException("Collection is read-only.");

        void ICollection.CopyTo(Array array, int index) => ((ICollection)m_aggregatedItems).CopyTo(array, index);

        /// <inheritdoc />
        public int IndexOf(T item) => m_aggregatedItems.IndexOf(item);

        /// <inheritdoc />
        public void Insert(int index, T item) => throw new InvalidOperationException("Collection is read-only.");

        /// <inheritdoc />
        public void RemoveAt(int index) => throw new InvalidOperationException("Collection is read-only.");

        /// <inheritdoc />
        public T this[int index]
        {
            get => m_aggregatedItems[index];
            set => throw new InvalidOperationException("Collection is read-only.");
        }

        /// <summary>
        /// Called to perform an insert operation. Subclasses can override this to take side-effects after insertions have been applied.
        /// </summary>
        protected virtual void InsertOverride(int index, T item)
        {
            InsertCore(index, item);
        }

        /// <summary>
        /// Called to perform a remove operation. Subclasses can override this to take side-effects after removals have been applied.
        /// </summary>
        protected virtual void RemoveAtOverride(int index)
        {
            RemoveAtCore(index);
        }

        /// <summary>
        /// Called to perform a replace operation. Subclasses can override this to take side-effects after replacements have been applied.
        /// </summary>
        protected virtual void ReplaceAtOverride(int index, T newItem)
        {
            ReplaceAtCore(index, newItem);
        }

        /// <summary>
        /// Called from the InsertOverride method to perform the actual insert operation, and from other methods to perform insertions internally.
        /// </summary>
        protected void InsertCore(int index, T item)
        {
            // The list is changed before notifying, so handlers see the new state and a matching
            // index.
            m_aggregatedItems.Insert(index, item);
            OnPropertyChanged(CountString);
            OnPropertyChanged(IndexerName);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        /// <summary>
        /// Called from the RemoveAtOverride method to perform the actual remove operation, and from other methods to perform removals internally.
        /// </summary>
        protected void RemoveAtCore(int index)
        {
            var item = m_aggregatedItems[index];
            m_aggregatedItems.RemoveAt(index);
            OnPropertyChanged(CountString);
            OnPropertyChanged(IndexerName);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        /// <summary>
        /// Called from the ReplaceAtOverride method to perform the actual replace operation, and from other methods to perform replacements internally.
        /// </summary>
        protected void ReplaceAtCore(int index, T newItem)
        {
            var oldItem = m_aggregatedItems[index];
            m_aggregatedItems[index] = newItem;
            OnPropertyChanged(IndexerName);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, index));
        }

        /// <summary>
        /// Raises the <see cref="INotifyCollectionChanged.CollectionChanged"/> with the give event arguments.
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e) => CollectionChanged?.Invoke(this, e);

        /// <summary>
        /// Raises a single Move event and no Count change, since the number of items stays the
        /// same.
        /// </summary>
        private void InnerMoveItem(int oldIndex, int newIndex)
        {
            // Remove-then-insert means newIndex is interpreted after removal, matching Move event
            // semantics.
            var item = m_aggregatedItems[oldIndex];
            m_aggregatedItems.RemoveAt(oldIndex);
            m_aggregatedItems.Insert(newIndex, item);
            OnPropertyChanged(IndexerName);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, newIndex, oldIndex));
        }
        #endregion
        #endregion
    }
}

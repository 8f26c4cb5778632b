/*
 * Presents an ordered list of child lists as one flat, read-only list that raises collection and
 * property change events. Changes to ChildCollections itself, and changes inside any child that
 * raises CollectionChanged, become offsets in the flat copy m_aggregatedItems. Each offset is the
 * summed size of the children before the affected one, and most changes are then applied one item
 * at a time through the overridable Override hooks and the Core methods that raise events.
 * m_childCollectionsCopy keeps the child layout from before the latest outer change so removals
 * and moves can be located. Public mutators throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ZallaRen.WpfClient.Collections {
  public class AggregatedObservableCollection<T>
    : IList<T>, IList, IReadOnlyList<T>,
      INotifyCollectionChanged, INotifyPropertyChanged
  {
    private const string CountString = nameof(Count);
    /// <summary>
    /// WPF bindings listen for this name to learn that indexed values changed.
    /// </summary>
    private const string IndexerName = "Item[]";

    /// <summary>
    /// The order of children here sets the order of their items in the flat list; this is the only
    /// way to change the contents.
    /// </summary>
    public ObservableCollection<IReadOnlyList<T>> ChildCollections { get; }
      = new ObservableCollection<IReadOnlyList<T>>();
    /// <summary>
    /// Null until the first outer change is handled, then reset to a copy of ChildCollections after
    /// each one.
    /// </summary>
    private List<IReadOnlyList<T>> m_childCollectionsCopy;

    public object SyncRoot { get; } = new object();

    private readonly List<T> m_aggregatedItems = new List<T>();

    /// <summary>
    /// Without this subscription, adding a child would neither copy its items nor hook its own
    /// change events.
    /// </summary>
    public AggregatedObservableCollection() {
      ChildCollections.CollectionChanged +=
        HandleChildCollectionsChanged;
    }

    /// <summary>
    /// Children that do not raise CollectionChanged are copied once, and later changes inside them
    /// are not picked up.
    /// </summary>
    protected virtual void ChildCollectionAdded(
      IReadOnlyList<T> childCollection
    ) {
      if (childCollection is INotifyCollectionChanged incc) {
        incc.CollectionChanged += HandleChildCollectionChanged;
      }
    }
    protected virtual void ChildCollectionRemoved(
      IReadOnlyList<T> childCollection
    ) {
      if (childCollection is INotifyCollectionChanged incc) {
        incc.CollectionChanged -= HandleChildCollectionChanged;
      }
    }
    private void HandleChildCollectionsChanged(
      object sender,
      NotifyCollectionChangedEventArgs e
    ) {
      int modelIndex;
      int modelOldIndex;
      switch (e.Action) {
      case NotifyCollectionChangedAction.Add:
        // Only children before the insert point are summed, so the new child itself is not
        // counted. For example, with child sizes [3,2] and a new child of 4 items at index 1, the
        // offset is 3 and its items land at flat positions 3 to 6.
        modelIndex = ChildCollections.Take(e.NewStartingIndex)
                                     .Sum(c => c.Count);
        foreach (IReadOnlyList<T> childCollection in e.NewItems) {
          ChildCollectionAdded(childCollection);
          foreach (object newItem in childCollection)
            InsertOverride(modelIndex++, newItem);
        }
        break;
      case NotifyCollectionChangedAction.Remove:
        // The removed child is already gone from ChildCollections, so its start is found in the
        // earlier snapshot. With sizes [3,2,4] and child 1 removed, the offset is 3.
        modelIndex = m_childCollectionsCopy.Take(e.OldStartingIndex)
                                           .Sum(c => c.Count);
        foreach (IReadOnlyList<T> childCollection in e.OldItems) {
          ChildCollectionRemoved(childCollection);
          for (int j = 0; j < childCollection.Count; ++j) {
            // Each removal shifts later items left, so the same offset is removed Count times.
            RemoveAtOverride(modelIndex);
          }
        }
        break;
      case NotifyCollectionChangedAction.Move:
        // modelIndex is where the moved child starts, and modelOldIndex, despite its name, is the
        // target. In a downward move the target is the end of the child at the new position; in an
        // upward move it is that child's start.
        modelIndex = m_childCollectionsCopy.Take(e.OldStartingIndex)
                                           .Sum(c => c.Count);
        //This "fake" index is used to avoid conflicts caused by
        //the repositioning a list of items to a position
        //between its original and final position.
        modelOldIndex = m_childCollectionsCopy.Take(
                                   e.OldStartingIndex < e.NewStartingIndex
                                     ? e.NewStartingIndex + 1
                                     : e.NewStartingIndex)
                                              .Sum(c => c.Count);
        // Equal offsets mean the children passed over hold no items, so the flat list needs no
        // change.
        if (modelIndex != modelOldIndex) {
          //One item does not necesarily correspond to one record
          //in the aggregated collection. It's important to use the old
          //starting index to get the collection.
          foreach (IList movedCollection in e.OldItems) {
            //If the move is downward we move records up. That
            //causes the position to change subsequently.
            if (modelIndex < modelOldIndex) {
              // Taking the item out at modelIndex shifts the target left by one, and the next item
              // slides into modelIndex. With sizes [2,3,1] and child 0 moved to 2, the target is
              // 6, then 5, and two moves from 0 to 5 give b, c, a.
              --modelOldIndex;
              for (int jja = 0; jja < movedCollection.Count; ++jja)
                InnerMoveItem(modelIndex, modelOldIndex);
            } else {
              // Upward, each item goes from its own position to the next target slot. For flat
              // a1,b1,c1,c2 with child 2 moved to 0, the moves are 2 to 0 and then 3 to 1, giving
              // c1,c2,a1,b1.
              for (int jjb = 0; jjb < movedCollection.Count; ++jjb)
                InnerMoveItem(modelIndex++, modelOldIndex++);
            }
          }
        }
        break;
      case NotifyCollectionChangedAction.Reset:
      case NotifyCollectionChangedAction.Replace:
        // Unsubscribing from every earlier child first keeps a child that stays in the list from
        // getting a second handler when all current children are subscribed again below.
        if (m_childCollectionsCopy != null) {
          foreach (IReadOnlyList<T> childCollection
                     in m_childCollectionsCopy) {
            ChildCollectionRemoved(childCollection);
          }
          m_childCollectionsCopy = null;
        }
        m_aggregatedItems.Clear();
        foreach (IReadOnlyList<T> childCollection
                   in ChildCollections) {
          ChildCollectionAdded(childCollection);
          foreach (T newItem in childCollection)
            m_aggregatedItems.Add(newItem);
        }
        OnPropertyChanged(CountString);
        OnPropertyChanged(IndexerName);
        // A full rebuild raises one Reset instead of one event per item.
        OnCollectionChanged(
          new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Reset));
        break;
      default:
        throw new ArgumentOutOfRangeException(
          nameof(e), e, "Unknown collection changed action.");
      }
      // Taken after every action, so the next Remove or Move is measured against the layout before
      // it.
      m_childCollectionsCopy = ChildCollections.ToList();
    }
    protected void HandleChildCollectionChanged(
      object sender,
      NotifyCollectionChangedEventArgs e
    ) {
      // IndexOf finds the first matching instance, which sets which span of the flat list is
      // changed.
      int targetIndex = ChildCollections.IndexOf(
        (IReadOnlyList<T>) sender);
      // For example, with child sizes [3,2], a change at index 1 of the second child maps to flat
      // index 4.
      int totalSizeOfPrevious = ChildCollections.Take(targetIndex)
                                                .Sum(c => c.Count);
      int modelIndex;
      int modelOldIndex;
      switch (e.Action) {
      case NotifyCollectionChangedAction.Add:
        modelIndex = totalSizeOfPrevious + e.NewStartingIndex;
        foreach (object newItem in e.NewItems)
          InsertOverride(modelIndex++, newItem);
        break;
      case NotifyCollectionChangedAction.Remove:
        modelIndex = totalSizeOfPrevious + e.OldStartingIndex;
        for (int j = 0; j < e.OldItems.Count; ++j)
          RemoveAtOverride(modelIndex);
        break;
      case NotifyCollectionChangedAction.Replace:
        // A negative index means no position was given, so the whole flat list is rebuilt through
        // the Reset case.
        if (e.NewStartingIndex < 0)
          modelIndex = -1; //Not possible
        else modelIndex = totalSizeOfPrevious + e.NewStartingIndex;
        if (modelIndex < 0) goto case NotifyCollectionChangedAction.Reset;
        //One item does not necesarily correspond to one record
        //in the aggregated collection. It's important to use the new
        //starting index to get the collection.
        ReplaceAtOverride(modelIndex, e.NewItems[0]);
        break;
      case NotifyCollectionChangedAction.Move:
        modelIndex = totalSizeOfPrevious + e.NewStartingIndex;
        modelOldIndex = totalSizeOfPrevious + e.OldStartingIndex;
        // One item is moved within this child's span of the flat list.
        InnerMoveItem(modelOldIndex, modelIndex);
        break;
      case NotifyCollectionChangedAction.Reset:
        // The whole flat list is rebuilt from every child, not only the sender's span, and
        // subscriptions are left unchanged.
        m_aggregatedItems.Clear();
        foreach (IReadOnlyList<T> childCollection
                   in ChildCollections) {
          foreach (T item in childCollection)
            m_aggregatedItems.Add(item);
        }
        OnPropertyChanged(CountString);
        OnPropertyChanged(IndexerName);
        OnCollectionChanged(
          new NotifyCollectionChangedEventArgs(
            NotifyCollectionChangedAction.Reset));
        break;
      default:
        throw new ArgumentOutOfRangeException(
          nameof(e), e, "Unknown collection changed action.");
      }
    }

    public IEnumerator<T> GetEnumerator() {
      // The List enumerator throws if the flat list changes while it is being enumerated.
      return m_aggregatedItems.GetEnumerator();
    }
    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }
    /// <summary>
    /// Contents change only through ChildCollections and the children themselves.
    /// </summary>
    public void Add(T item) {
      throw new InvalidOperationException("Collection is read-only.");
    }
    public void Clear() {
      throw new InvalidOperationException("Collection is read-only.");
    }
    public bool Contains(T item) {
      return m_aggregatedItems.Contains(item);
    }
    public void CopyTo(T[] array, int arrayIndex) {
      m_aggregatedItems.CopyTo(array, arrayIndex);
    }
    public bool Remove(T item) {
      throw new InvalidOperationException("Collection is read-only.");
    }
    /// <summary>
    /// Count, enumeration and the indexer all read the flat copy.
    /// </summary>
    public int Count => m_aggregatedItems.Count;
    public bool IsReadOnly => true;

    protected virtual void OnCollectionChanged(
      NotifyCollectionChangedEventArgs e)
    {
      CollectionChanged?.Invoke(this, e);
    }

    public event NotifyCollectionChangedEventHandler
      CollectionChanged;

    private void OnPropertyChanged(
      [CallerMemberName] string propertyName = null)
    {
      OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }

    virtual protected void OnPropertyChanged(
      PropertyChangedEventArgs e)
    {
      PropertyChanged?.Invoke(this, e);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public bool IsFixedSize => false;
    public bool IsSynchronized => false; //not thread-safe
    /// <summary>
    /// Add always throws, so no index is ever returned.
    /// </summary>
    int IList.Add(object value) {
      int index = Count;
      Add((T) value);
      return index;
    }
    /// <summary>
    /// A value that is not a T makes the cast throw instead of returning false or -1.
    /// </summary>
    bool IList.Contains(object value) => Contains((T) value);
    int IList.IndexOf(object value) => IndexOf((T) value);
    void IList.Insert(int index, object value) {
      throw new InvalidOperationException("Collection is read-only.");
    }
    void IList.Remove(object value) {
      throw new InvalidOperationException("Collection is read-only.");
    }
    object IList.this[int index] {
      // Like the typed indexer, this reads the flat copy directly.
      get => m_aggregatedItems[index];
      set {
        throw new InvalidOperationException("Collection is read-only.");
      }
    }
    void ICollection.CopyTo(Array array, int index) {
      ((ICollection) m_aggregatedItems).CopyTo(array, index);
    }
    /// <summary>
    /// The change handlers call only these hooks, so a subclass that does not call the Core method
    /// leaves the flat list unchanged.
    /// </summary>
    virtual protected void InsertOverride(int index, object item) {
      InsertCore(index, (T) item);
    }
    virtual protected void RemoveAtOverride(int index) {
      RemoveAtCore(index);
    }
    virtual protected void ReplaceAtOverride(
      int index,
      object newItem
    ) {
      ReplaceAtCore(index, (T) newItem);
    }
    /// <summary>
    /// The list is updated before any event is raised, so listeners read the new state.
    /// </summary>
    protected void InsertCore(int index, T item) {
      m_aggregatedItems.Insert(index, item);
      OnPropertyChanged(CountString);
      OnPropertyChanged(IndexerName);
      OnCollectionChanged(
        new NotifyCollectionChangedEventArgs(
          NotifyCollectionChangedAction.Add,
          item,
          index));
    }
    protected void RemoveAtCore(int index) {
      var oldItem = m_aggregatedItems[index];
      m_aggregatedItems.RemoveAt(index);
      OnPropertyChanged(CountString);
      OnPropertyChanged(IndexerName);
      OnCollectionChanged(
        new NotifyCollectionChangedEventArgs(
          NotifyCollectionChangedAction.Remove,
          oldItem,
          index));
    }
    protected void ReplaceAtCore(int index, T newItem) {
      var oldItem = m_aggregatedItems[index];
      m_aggregatedItems[index] = newItem;
      // The size is unchanged, so no Count change is raised.
      OnPropertyChanged(IndexerName);
      OnCollectionChanged(
        new NotifyCollectionChangedEventArgs(
          NotifyCollectionChangedAction.Replace,
          newItem,
          oldItem,
          index));
    }
    /// <summary>
    /// The item is inserted at newIndex in the list already shortened by the removal, and the Move
    /// event reports both positions. Count is not raised.
    /// </summary>
    private void InnerMoveItem(int oldIndex, int newIndex) {
      T mutableOldItem = m_aggregatedItems[oldIndex];
      m_aggregatedItems.RemoveAt(oldIndex);
      m_aggregatedItems.Insert(newIndex, mutableOldItem);
      OnPropertyChanged(IndexerName);
      OnCollectionChanged(
        new NotifyCollectionChangedEventArgs(
          NotifyCollectionChangedAction.Move,
          mutableOldItem,
          newIndex,
          oldIndex));
    }
    public int IndexOf(T item) => m_aggregatedItems.IndexOf(item);
    public void Insert(int index, T item) {
      throw new InvalidOperationException("Collection is read-only.");
    }
    public void RemoveAt(int index) {
      throw new InvalidOperationException("Collection is read-only.");
    }
    public T this[int index] {
      get {
        ArgumentOutOfRangeExceptionEx.ThrowIfNegative(index, nameof(index));
        int overallCount = m_aggregatedItems.Count;
        // The flat copy matches Count and the raised events, e.g. index 4 with children of 3
        // and 2 items gives the second child's item at position 1.
        if (index < overallCount) {
          return m_aggregatedItems[index];
        }
        // Indexes at or beyond Count end here.
        throw new ArgumentOutOfRangeException(
          nameof(index), index,
          $"Index must not be greater than the size of the collection "
          + $"({overallCount}).");
      }
      set {
        throw new InvalidOperationException("Collection is read-only.");
      }
    }
  }
}

/*
 * Presents a read-only, reversed view of an observable list without copying it. Index i reads the
 * source at Count - i - 1, and enumeration walks the source from its end. Source CollectionChanged
 * events are translated to the mirrored indexes and raised again from this view, and source
 * PropertyChanged events are forwarded under the same names. Members that would change the
 * contents throw InvalidOperationException, while lookups and copies go to the source in reverse
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using ZallaRen.Common.Extensions;
 
namespace ZallaRen.Common.Collections;
 
/// <summary>
/// Collection class that reverse an elementation
/// </summary>
/// <typeparam name="T">Type of elements of a collection</typeparam>
/// <remarks>
/// <para>
/// Original code taken from here https://stackoverflow.com/questions/10376091/reverse-an-observablecollection
/// </para>
/// </remarks>
public sealed class ReverseObservableCollection<T> : IList, IList<T>,
    IReadOnlyList<T>, INotifyCollectionChanged, INotifyPropertyChanged
{
    private readonly IReadOnlyList<T> m_source;

    public ReverseObservableCollection(IReadOnlyList<T> source)
    {
        ArgumentNullExceptionEx.ThrowIfNull(source, nameof(source));
        // The view keeps no items of its own, so it relies on the source's change events to report
        // anything. A source without them is rejected.
        if (source is not INotifyCollectionChanged sourceChanged)
            throw new ArgumentException("Must implement INotifyCollectionChanged.", nameof(source));

        m_source = source;
        sourceChanged.CollectionChanged += HandleSourceCollectionChanged;
        if (source is INotifyPropertyChanged sourcePropertyChange)
            sourcePropertyChange.PropertyChanged += HandleSourcePropertyChanged;
    }

    private void HandleSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(e.PropertyName);
    }

    private void HandleSourceCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        switch (e.Action)
        {
            // Inserts new items at the start of the collection
            case NotifyCollectionChangedAction.Add:
                // Example: source [a, b, c] gains x, y at index 1 and becomes [a, x, y, b, c]. The
                // view is then [c, b, y, x, a], so the items are reported reversed as [y, x],
                // starting at 5 - 2 - 1 = 2.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Add,
                    changedItems: e.NewItems.Cast<object>().Reverse().ToArray(),
                    startingIndex: m_source.Count - e.NewItems.Count - e.NewStartingIndex));
                break;
            // Removes items from the start of the collection
            case NotifyCollectionChangedAction.Remove:
                // Count is already reduced here. Example: removing b, c at 1 from [a, b, c, d]
                // leaves 2 items. The old view [d, c, b, a] lost [c, b] at 2 - 1 = 1.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Remove,
                    changedItems: e.OldItems.Cast<object>().Reverse().ToArray(),
                    startingIndex: m_source.Count - e.OldStartingIndex));
                break;
            // Replaces items from the start, working our way to the end
            case NotifyCollectionChangedAction.Replace:
                // For one item at source index 2 of 5, the view index is 5 - 2 - 1 = 2. The new
                // and old item lists are passed on in source order.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Replace,
                    newItems: e.NewItems,
                    oldItems: e.OldItems,
                    startingIndex: m_source.Count - e.NewStartingIndex - 1));
                break;
            // Moves items from the end of the collection to the start
            case NotifyCollectionChangedAction.Move:
                // For one item moved from source index 0 to 3 of 5, the view reports a move from 4
                // to 1.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Move,
                    changedItems: e.NewItems,
                    index: m_source.Count - e.NewStartingIndex - 1,
                    oldIndex: m_source.Count - e.OldStartingIndex - 1));
                break;
            case NotifyCollectionChangedAction.Reset:
                // Reset carries no indexes, so the source's arguments are forwarded as they are,
                // with this view as sender.
                OnCollectionChanged(e);
                break;
        }
    }

    #region Implements INotifyCollectionChanged

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        CollectionChanged?.Invoke(this, e);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    #region Implements IReadOnlyList<T>, ICollection<T>

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = m_source.Count - 1; i >= 0; i--)
        {
            T item = m_source[i];
            yield return item;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(T item)
    {
        ThrowReadOnly();
    }

    public void Clear()
    {
        ThrowReadOnly();
    }

    public bool Contains(T item)
    {
        return m_source.Contains(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        // Room is checked before anything is written, so nothing is copied when the items do not
        // fit. For example, three items at arrayIndex 2 in a four-element array throw.
        if (arrayIndex + m_source.Count > array.Length)
            throw new ArgumentOutOfRangeException(nameof(array), array, "Array too small.");

        for (int i = m_source.Count - 1; i >= 0; i--)
            array[arrayIndex++] = m_source[i];
    }

    public bool Remove(T item)
    {
        ThrowReadOnly();
        return false;
    }

    public int Count => m_source.Count;

    #endregion

    #region Implements IList<T>

    public bool IsReadOnly => true;

    /// <summary>
    /// Fixed size unless the source is an IList that reports it is not.
    /// </summary>
    bool IList.IsFixedSize => m_source is not IList list || list.IsFixedSize;

    object ICollection.SyncRoot => m_source is ICollection collection ? collection.SyncRoot : this;

    bool ICollection.IsSynchronized => false;

    object? IList.this[int index]
    {
        get => this[index];
        set => ThrowReadOnly();
    }

    public int IndexOf(T item)
    {
        // A negative result from the source lookup is passed back unchanged. A found index is
        // mirrored, so index 0 of 4 becomes 3.
        int index = m_source.IndexOf(item);
        return index >= 0 ? m_source.Count - index - 1 : index;
    }

    public void Insert(int index, T item)
    {
        ThrowReadOnly();
    }

    public void RemoveAt(int index)
    {
        ThrowReadOnly();
    }

    int IList.Add(object? value)
    {
        ThrowReadOnly();
        return -1;
    }

    bool IList.Contains(object? value)
    {
        // A null value counts only when T accepts null. Any other incompatible value yields false
        // instead of a cast failure.
        return IsCompatibleObject(value) && Contains((T)value!);
    }

    void IList.Clear()
    {
        ThrowReadOnly();
    }

    int IList.IndexOf(object? value)
    {
        return IsCompatibleObject(value) ? IndexOf((T)value!) : -1;
    }

    void IList.Insert(int index, object? value)
    {
        ThrowReadOnly();
    }

    void IList.Remove(object? value)
    {
        ThrowReadOnly();
    }

    void IList.RemoveAt(int index)
    {
        ThrowReadOnly();
    }

    void ICollection.CopyTo(Array array, int index)
    {
        if (array is T[] typedArray)
        {
            CopyTo(typedArray, index);
            return;
        }

        // Element types must be related in one direction or the other. After that check, only
        // arrays with reference-type elements pass, since only those convert to object[].
        var arrayType = array.GetType().GetElementType()!;
        var sourceType = typeof(T);
        if (!arrayType.IsAssignableFrom(sourceType) && !sourceType.IsAssignableFrom(arrayType))
            throw new ArgumentException("Incompatible array type", nameof(array));

        if (array is not object[] objects)
            throw new ArgumentException("Incompatible array type", nameof(array));

        if (index + m_source.Count > array.Length)
            throw new ArgumentOutOfRangeException(nameof(array), array, "Array too small.");

        // A value that does not fit the array's actual element type raises
        // ArrayTypeMismatchException, which is reported as ArgumentException. Elements written
        // before it stay written.
        try
        {
            for (int i = m_source.Count - 1; i >= 0; i--)
                objects[index++] = m_source[i]!;
        }
        catch (ArrayTypeMismatchException exception)
        {
            throw new ArgumentException("Incompatible array type", exception);
        }
    }

    public T this[int index]
    {
        // With Count 4, index 0 reads source[3] and index 3 reads source[0].
        get => m_source[m_source.Count - index - 1];
        set => ThrowReadOnly();
    }

    #endregion

    #region Utilities

    [DoesNotReturn]
    private static void ThrowReadOnly() => throw new InvalidOperationException("Collection is read-only. ");

    private static bool IsCompatibleObject(object? value) => value is T || value == null && default(T) == null;

    #endregion
}

/*
 * Keeps an ObservableCollection of TTo that mirrors a source sequence of TFrom, creating each
 * element with a wrap callback. Wrap attaches one source and copies its current items. If the
 * source raises CollectionChanged, Wrap also subscribes, so later adds, removes, replacements,
 * moves and resets are replayed on the wrapped list. Unwrap detaches the source. Source is the
 * shared state, and null means nothing is wrapped. The protected virtual hooks let a subclass
 * change how handlers attach, how the first items load and how events are translated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using ZallaRen.Common.Extensions;
 
namespace ZallaRen.Common.Collections
{
 
    public class WrappingObservableCollection<TFrom, TTo> : ObservableCollection<TTo>
    {
        private readonly Func<TFrom, TTo> m_wrapCallback;
 
        public WrappingObservableCollection(IEnumerable<TFrom> source, Func<TFrom, TTo> wrapCallback)
        {
            m_wrapCallback = wrapCallback ?? throw new ArgumentNullException(nameof(wrapCallback));
            this.Wrap(source);
        }
 
        public WrappingObservableCollection(Func<TFrom, TTo> wrapCallback)
        {
            m_wrapCallback = wrapCallback ?? throw new ArgumentNullException(nameof(wrapCallback));
        }
 
        public void Wrap(IEnumerable<TFrom> source)
        {
            // Only one source is wrapped at a time. A second Wrap without Unwrap throws, whether
            // or not the first source raises events.
            if (Source != null)
            {
                throw new InvalidOperationException("A collection is already wrapped");
            }
 
            this.Source = source ?? throw new ArgumentNullException(nameof(source));
 
            this.AddInitialCollection(source);
 
            if (source is INotifyCollectionChanged changed)
            {
                this.ProtectedAddHandler(changed, HandleSourceCollectionChanged);
            }
        }
 
        public void Unwrap()
        {
            if (Source is INotifyCollectionChanged changed)
            {
                this.ProtectedRemoveHandler(changed, HandleSourceCollectionChanged);
            }
 
            // Wrapped items already present are kept; only the link to the source is dropped.
            Source = null;
        }
 
        protected virtual void ProtectedAddHandler(INotifyCollectionChanged source, NotifyCollectionChangedEventHandler handler)
        {
            source.CollectionChanged += handler;
        }
 
        protected virtual void ProtectedRemoveHandler(INotifyCollectionChanged source, NotifyCollectionChangedEventHandler handler)
        {
            source.CollectionChanged -= handler;
        }
 
        protected virtual void AddInitialCollection(IEnumerable<TFrom> source)
        {
            foreach (var from in source)
            {
                // Uses Add, so each initial item raises its own Add notification.
                TTo to = m_wrapCallback(from);
                Add(to);
            }
        }
 
        protected virtual void HandleSourceCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            IEnumerable<TFrom> source = Source ?? throw new InvalidOperationException("Source collection has changed, but there's no source");
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems == null)
                    {
                        return;
                    }
                    // A negative NewStartingIndex means no position was given, so the new items
                    // are appended.
                    if (e.NewStartingIndex < 0)
                    {
                        foreach (TFrom from in e.NewItems)
                        {
                            TTo to = m_wrapCallback(from);
                            Add(to);
                        }
                    }
                    else
                    {
                        // Inserting from the last new item down at one index restores their order.
                        // New items [x, y] at 2 are placed as y at 2, then x at 2, giving x, y.
                        for (int i = e.NewItems.Count - 1; i >= 0; i--)
                        {
                            TFrom from = (TFrom)e.NewItems[i]!;
                            TTo to = m_wrapCallback(from);
                            Insert(e.NewStartingIndex, to);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems == null)
                    {
                        return;
                    }
                    // Each RemoveAt shifts the later items down, so removing at the same index
                    // OldItems.Count times takes out the whole run. For three items from index 1,
                    // RemoveAt(1) runs three times. An index outside the list is skipped instead
                    // of throwing.
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        int index = e.OldStartingIndex;
                        if (index < Count && index > -1)
                        {
                            RemoveAt(index);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    if (e.NewItems == null)
                    {
                        return;
                    }
                    var newWrapped = new List<TTo>();
                    var oldWrapped = new List<TTo>();
                    // With NewStartingIndex 3 and two new items, positions 3 and 4 are
                    // overwritten. The raised event keeps the source's NewStartingIndex even when
                    // positions came from searching.
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        TFrom from = (TFrom)e.NewItems[i]!;
                        // The position comes from NewStartingIndex; without one, the source is
                        // searched for the new item.
                        var index = e.NewStartingIndex >= 0 ? e.NewStartingIndex + i : source.IndexOf(from);
                        // Writing through Items bypasses SetItem, so no per-item event is raised.
                        // A single Replace with the wrapped items is raised after the loop.
                        oldWrapped.Add(Items[index]);
                        TTo to = m_wrapCallback(from);
                        Items[index] = to;
                        newWrapped.Add(to);
                    }
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newWrapped, oldWrapped, e.NewStartingIndex));
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // The list is rebuilt through Items, so no per-item events fire. The source's
                    // own Reset arguments are then forwarded once.
                    Items.Clear();
                    foreach (var from in source)
                    {
                        Items.Add(m_wrapCallback(from));
                    }
                    OnCollectionChanged(e);
                    break;
                case NotifyCollectionChangedAction.Move:
                    // ObservableCollection.Move relocates a single item, from the old starting
                    // index to the new one.
                    Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(e), e.Action, "Unknown action");
            }
        }
 
        protected virtual IEnumerable<TFrom>? Source { get; set; }
    }
}

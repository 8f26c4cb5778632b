using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using ZallaRen.AnalyticsProperties;

namespace Belnetor.MainApp
{
    /// <summary>
    /// The rows a grid shows for a collection of records: the records of the view type in the
    /// collection, in its order, and after them one new row made by the factory (marked
    /// <see cref="IViewModelNewItem.IsNewItem"/>). Once the new row is no longer new (the user has
    /// filled it in) it is added to the collection and a fresh new row follows it.
    /// </summary>
    public class BelnetorCollectionViewMap<TSource, TView> : ObservableCollection<TView>
        where TView : class, TSource
    {
        private readonly ObservableCollection<TSource> m_source;
        private readonly Func<TView> m_createItem;
        private TView? m_newItem;

        public BelnetorCollectionViewMap(ObservableCollection<TSource> source, Func<TView> createItem)
        {
            m_source = source;
            m_createItem = createItem;
            m_source.CollectionChanged += HandleSourceChanged;
            Synchronize();
        }

        /// <summary>
        /// Removes the record from the collection; the new row is not removed.
        /// </summary>
        public new bool Remove(TView item) => item != m_newItem && m_source.Remove(item);

        private void HandleSourceChanged(object? sender, NotifyCollectionChangedEventArgs e) => Synchronize();

        private void Synchronize()
        {
            if (m_newItem == null || m_source.Contains(m_newItem))
            {
                if (m_newItem is INotifyPropertyChanged added)
                    added.PropertyChanged -= HandleNewItemChanged;
                m_newItem = m_createItem();
                if (m_newItem is IViewModelNewItem newItem)
                    newItem.IsNewItem = true;
                if (m_newItem is INotifyPropertyChanged notifying)
                    notifying.PropertyChanged += HandleNewItemChanged;
            }

            var rows = m_source.OfType<TView>().Append(m_newItem).ToList();
            if (rows.SequenceEqual(this))
                return;

            ClearItems();
            foreach (var row in rows)
                Add(row);
        }

        private void HandleNewItemChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IViewModelNewItem.IsNewItem) && sender == m_newItem && m_newItem is IViewModelNewItem { IsNewItem: false })
                m_source.Add(m_newItem);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace ZallaRen.WpfClient.Collections {
  /// <summary>
  /// The items of a source collection that pass a filter, in the source's order. The view follows
  /// the source's changes and the property changes of its items.
  /// </summary>
  public sealed class FilteringCollectionView<T> : ObservableCollection<T> {
    private readonly IEnumerable<T> m_source;
    private readonly Func<T, bool> m_filter;
    private readonly List<INotifyPropertyChanged> m_observed = new List<INotifyPropertyChanged>();

    public FilteringCollectionView(IEnumerable<T> source, Func<T, bool> filter) {
      m_source = source;
      m_filter = filter;
      if (source is INotifyCollectionChanged notifying)
        notifying.CollectionChanged += (o, e) => Refresh();
      Refresh();
    }

    private void Refresh() {
      foreach (var item in m_observed)
        item.PropertyChanged -= HandleItemChanged;
      m_observed.Clear();
      m_observed.AddRange(m_source.OfType<INotifyPropertyChanged>());
      foreach (var item in m_observed)
        item.PropertyChanged += HandleItemChanged;
      Apply();
    }

    private void HandleItemChanged(object? sender, PropertyChangedEventArgs e) => Apply();

    private void Apply() {
      var items = m_source.Where(m_filter).ToList();
      if (items.SequenceEqual(this))
        return;
      ClearItems();
      foreach (var item in items)
        Add(item);
    }
  }
}

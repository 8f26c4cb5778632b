namespace ZallaRen.WpfClient.Utilities
{
  using System;
  using System.Collections.Specialized;
  using System.Diagnostics;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;

  /// <summary>
  /// Ensures that the latest item added to a bound item collection is selected.
  /// </summary>
  [DebuggerStepThrough]
  public static class SelectNewItem
  {
    public static readonly DependencyProperty AutoSelectProperty =
      DependencyProperty.RegisterAttached("AutoSelect", typeof(bool), typeof(SelectNewItem),
          new PropertyMetadata(new PropertyChangedCallback(AutoSelectChanged)));

    private static readonly DependencyProperty CollectionSinkProperty =
      DependencyProperty.RegisterAttached("CollectionSink", typeof(WeakCollectionSink<Selector, ItemCollection>), typeof(SelectNewItem));

    #region AutoSelect

    private static WeakCollectionSink<Selector, ItemCollection> GetCollectionSink(DependencyObject d)
    {
      return (WeakCollectionSink<Selector, ItemCollection>)d.GetValue(CollectionSinkProperty);
    }

    private static void SetCollectionSink(DependencyObject d, WeakCollectionSink<Selector, ItemCollection> value)
    {
      d.SetValue(CollectionSinkProperty, value);
    }

    public static bool GetAutoSelect(DependencyObject source)
    {
      return (bool)source.GetValue(AutoSelectProperty);
    }

    public static void SetAutoSelect(DependencyObject source, bool value)
    {
      source.SetValue(AutoSelectProperty, value);
    }

    private static void AutoSelectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // The previous sink is disposed before it is replaced, so toggling AutoSelect never leaves
      // two subscriptions on one Items collection.
      GetCollectionSink(d)?.Dispose();

      if (!(bool)e.NewValue)
      {
        SetCollectionSink(d, null);
      }
      else if (d is Selector selector)
      {
        SetCollectionSink(d, new WeakCollectionSink<Selector, ItemCollection>(
            selector, selector.Items, CollectionChanged));
      }
      else
      {
        throw new ArgumentException("SelectNewItem attached property only works on Selector derived classes", nameof(d));
      }
    }

    private static void CollectionChanged(
        Selector selector, ItemCollection items, NotifyCollectionChangedEventArgs e)
    {
      // By using CollectionChanged rather than CurrentItemChanged event, it avoids the case where the
      // data source contains duplicates of the same data item, and would not trigger a current item change.
      // Instead, we explicitly select an item when it's added/moved/removed/reset, rather than watching the
      // Items view to see which item is already selected, and then reacting when its current position changes.

      if (!selector.HasItems)
      {
        // An empty list returns early, so SelectedValue is left as it was.
        return;
      }

      // Move and Replace leave the current position alone, but SelectedValue is still rewritten
      // from CurrentItem below.
      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Remove:
          if (items.IsCurrentBeforeFirst)
          {
            items.MoveCurrentToPrevious();
          }
          else
          {
            // Otherwise a removal resets the current item to the first item, not to a neighbour of
            // the removed one.
            items.MoveCurrentToFirst();
          }

          break;

        case NotifyCollectionChangedAction.Add:
          // When several items are added at once, the last one in NewItems becomes current.
          items.MoveCurrentTo(e.NewItems[e.NewItems.Count - 1]);
          break;

        case NotifyCollectionChangedAction.Reset:
          items.MoveCurrentToFirst();
          break;
      }

      // Selection is driven through the Items view's current position and then copied into
      // SelectedValue.
      selector.SetValue(Selector.SelectedValueProperty, items.CurrentItem);
    }

    #endregion
  }
}

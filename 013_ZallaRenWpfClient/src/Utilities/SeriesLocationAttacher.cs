namespace ZallaRen.WpfClient.Utilities
{
  using System;
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Controls;
  using ZallaRen.Communication;
  using ZallaRen.Communication.EntityLocations;
  using ZallaRen.Common.Entities;
  using ZallaRen.Common.Extensions;
  using ZallaRen.Unity;
  using ZallaRen.Utilities.Async;
  using ZallaRen.WpfClient.ViewModels;
  using Telerik.Windows.Controls;

  /// <summary>
  /// Attaches lazily downloaded entity locations to a menu item, caching them per entity.
  /// </summary>
  public static class SeriesLocationAttacher
  {
    /// <summary>
    /// Placeholder that gives the menu item a single child until the real locations are set as its
    /// items.
    /// </summary>
    private const string Dummy = "Loading...";

    /// <summary>
    /// Cache held per menu item and keyed by entity PrimaryName. It is created on first load, and
    /// entries are only ever added.
    /// </summary>
    private static readonly DependencyPropertyKey LocationCachePropertyKey =
        DependencyProperty.RegisterAttachedReadOnly(
            "LocationCache",
            typeof(Dictionary<string, List<TreePathDefinitionViewModel>>),
            typeof(SeriesLocationAttacher),
            new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty LocationProviderProperty =
        DependencyProperty.RegisterAttached(
            "LocationProvider",
            typeof(IEntityLocationDownloader),
            typeof(SeriesLocationAttacher),
            new UIPropertyMetadata(null, LocationProviderChanged));

    public static Dictionary<string, List<TreePathDefinitionViewModel>> GetLocationCache(
        DependencyObject dependencyObject)
    {
      return (Dictionary<string, List<TreePathDefinitionViewModel>>)dependencyObject.GetValue(LocationCachePropertyKey.DependencyProperty);
    }

    private static void SetLocationCache(
        DependencyObject dependencyObject,
        Dictionary<string, List<TreePathDefinitionViewModel>> value)
    {
      dependencyObject.SetValue(LocationCachePropertyKey, value);
    }

    public static IEntityLocationDownloader GetLocationProvider(DependencyObject dependencyObject)
    {
      return (IEntityLocationDownloader)dependencyObject.GetValue(LocationProviderProperty);
    }

    public static void SetLocationProvider(DependencyObject dependencyObject, IEntityLocationDownloader value)
    {
      dependencyObject.SetValue(LocationProviderProperty, value);
    }

    private static void LocationProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // If the location provider is being removed, remove the event handler and hide the control
      if (!(d is ItemsControl control))
      {
        return;
      }

      if (e.NewValue == null)
      {
        control.RemoveHandler(FrameworkElement.RequestBringIntoViewEvent, new RoutedEventHandler(HandleVisibleChanged));
        control.Visibility = Visibility.Collapsed;
      }
      else
      {
        control.AddHandler(FrameworkElement.RequestBringIntoViewEvent, new RoutedEventHandler(HandleVisibleChanged));
        // The placeholder is shown until the first RequestBringIntoView triggers a load.
        control.ItemsSource = EnumerableExtensions.Yield(Dummy);
      }
    }

    /// <summary>
    /// RequestBringIntoView is the trigger for loading. Locations belong to the entity selected in
    /// the control that the context menu was opened from.
    /// </summary>
    private static void HandleVisibleChanged(object sender, RoutedEventArgs e)
    {
      if (!(sender is MenuItem menuItem))
      {
        return;
      }

      var locationProvider = (IEntityLocationDownloader)menuItem.GetValue(LocationProviderProperty);

      // if not a menu item or there's no associated provider, there's nothing for us to do
      if (locationProvider == null)
      {
        return;
      }

      var contextMenu = menuItem.GetVisualAncestor<ContextMenu>();
      if (contextMenu == null)
      {
        return;
      }

      // Picking up the series entity locations assumes the series context menu
      // is connected back to a control that has the key to the SeriesItem
      if (GetSelectedItemFromPlacementTarget(contextMenu?.PlacementTarget) is not IEntityIdentifier entityIdentifier ||
          string.IsNullOrEmpty(entityIdentifier.PrimaryName))
      {
        return;
      }

      // Try to benefit from cached locations
      var cache = GetLocationCache(menuItem);
      // A cache hit reuses the earlier list without downloading again.
      if (cache != null && cache.TryGetValue(entityIdentifier.PrimaryName, out var cacheLocations))
      {
        menuItem.ItemsSource = cacheLocations;
      }
      else
      {
        // Fire-and-forget async void call; its errors are logged inside LoadLocationsAsync.
        LoadLocationsAsync(menuItem, locationProvider, entityIdentifier);
      }
    }

    /// <summary>
    /// This method assumes that the placement target is bound to an object that is an entity with a primary name
    /// </summary>
    private static IEntityIdentifier GetSelectedItemFromPlacementTarget(UIElement placementTarget)
    {
      // Handle a selection context where we are opening a selection context for one of many grids or list views,
      // relying on only ever being an issue as long as we don't attempt to set location information on to
      // a multiple selection context.
      if (placementTarget is ListView { SelectedItem: IEntityIdentifier listIdentifier })
      {
        return listIdentifier;
      }

      if (placementTarget is DataControl dataControl &&
          dataControl.SelectedItem is IEntityIdentifier gridIdentifier)
      {
        return gridIdentifier;
      }

      if (placementTarget is TreeView { SelectedItem: IEntityIdentifier treeIdentifier })
      {
        return treeIdentifier;
      }

      return null;
    }

    private static async void LoadLocationsAsync(
        ItemsControl control, IEntityLocationDownloader provider, IEntityIdentifier entity)
    {
      // Continuations after the await return to the captured context, where PopulateLocations sets
      // ItemsSource on the control.
      TaskUtilities.VerifyAccess();
      try
      {
        var data = await provider.Download(entity.PrimaryName, CachePreference.DownloadIfExpired);
        PopulateLocations(data.Data, control, entity.PrimaryName);
      }
      catch (Exception e)
      {
        // Failures are only logged, and the placeholder stays as the item source.
        UnityBootstrapper.CreateLogger(typeof(SeriesLocationAttacher)).LogError(e, "LoadLocationsAsync failed");
      }
    }

    private static void PopulateLocations(EntityLocationDefinitionCollection data, ItemsControl target, string primaryName)
    {
      var sideList = new List<TreePathDefinitionViewModel>();

      foreach (var item in data)
      {
        // The roots of every location definition are flattened into one list for the menu.
        sideList.AddRange(TreePathDefinitionViewModel.CreateViewModels(item.Roots, primaryName));
      }

      var dict = GetLocationCache(target);
      if (dict == null)
      {
        dict = new Dictionary<string, List<TreePathDefinitionViewModel>>();
        SetLocationCache(target, dict);
      }

      // Add throws if the name is already cached, for example when two downloads for one entity
      // overlap. That exception reaches the catch in LoadLocationsAsync, and ItemsSource is not
      // updated.
      dict.Add(primaryName, sideList);
      target.ItemsSource = sideList;
    }
  }
}

/*
 * AssetPage models one slide: its layout, the charts placed in it, and editable title, description
 * and error fields. The constructor builds SlideAndCharts, which lists the page itself (only when
 * it has a description) followed by its charts. WithLayout creates a blank page with one empty
 * chart slot per layout position.
 */
using ZallaRen.Common.Collections;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
  public partial class AssetPage : ObservableObject, IPageOrChart
  {
    public AssetPage(string id, string title, string description, AssetPageLayout layout, ObservableCollection<ChartResource> charts)
    {
      Id = id;
      Title = title;
      Description = description;
      Layout = layout;
      Charts = charts;
      // Error starts empty rather than null.
      Error = string.Empty;
      // The first chart's settings open expanded; the null check matters because WithLayout fills
      // every slot with null. A null charts argument would throw here.
      if (charts.Count > 0 && charts[0] != null)
        charts[0].IsSettingExpanded = true;
      // The constructor alone decides whether the page gets its own entry, so a description set
      // later does not add it.
      if (!string.IsNullOrEmpty(Description))
        SlideAndCharts.ChildCollections.Add(new List<IPageOrChart>() { this });
      SlideAndCharts.ChildCollections.Add(charts);
    }
    public string Id { get; }
    /// <summary>
    /// Only a null Title falls back to "Slide"; WithLayout passes an empty title, giving an empty
    /// header.
    /// </summary>
    public string Header => Title ?? "Slide";
    [JsonIgnore]
    public bool IsInfoExpanded => true;
    [JsonIgnore]
    public bool IsSettingExpanded => false;
    [ObservableProperty]
    [property: JsonIgnore]
    bool isSelected;
    [ObservableProperty]
    private string title;
    [ObservableProperty]
    private string description;
    [ObservableProperty]
    [property: JsonIgnore]
    private string error;
    [ObservableProperty]
    AssetPageLayout layout;
    /// <summary>The charts that the layout has been configured for.</summary>
    public ObservableCollection<ChartResource> Charts { get; }
    [JsonIgnore]
    public AggregatedObservableCollection<IPageOrChart> SlideAndCharts { get; } = new();
    [JsonIgnore]
    public ObservableCollection<ChartResource> ChartsWithVariables { get; } = new();
    public static AssetPage WithLayout(AssetPageLayout layout)
    {
      // The "N" format yields 32 hex digits with no hyphens.
      string id = System.Guid.NewGuid().ToString("N");
      AssetPageLayout newLayout = layout;
      ObservableCollection<ChartResource> newCharts = new ObservableCollection<ChartResource>();
      // A layout counted as 3 gives three null slots, so Charts.Count is 3 and no chart is
      // expanded.
      foreach (ChartResource chartResource in Enumerable.Repeat((ChartResource)null, AssetLayoutHelper.Count(layout)))
        newCharts.Add(chartResource);
      return new AssetPage(id, string.Empty, string.Empty, newLayout, newCharts);
    }
  }
}

/*
 * Models one page of a published asset, a card or a section, whose charts fill the slots of its
 * layout and whose properties raise change notifications for binding. The constructor builds
 * SlideAndCharts from the page itself, when it has a description, followed by its charts.
 * WithLayout creates a blank page with an empty slot for each position of a layout. Members marked
 * JsonIgnore are left out of JSON serialization.
 */
using ZallaRen.Common.Collections;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.PublishedAssets
{
    public partial class AssetPage : ObservableObject, IPageOrChart
    {
        public AssetPage(
            string id,
            string title,
            string description,
            AssetPageLayout layout,
            ObservableCollection<ChartResource> charts)
        {
            this.SlideAndCharts = new AggregatedObservableCollection<IPageOrChart>();
            this.ChartsWithVariables = new ObservableCollection<ChartResource>();

            this.Id = id;
            this.Title = title;
            this.Description = description;
            this.Layout = layout;
            this.Charts = charts;
            this.Error = string.Empty;

            // Slots can hold null, as WithLayout creates them, so the first chart's settings are
            // expanded only when that slot is filled.
            if (charts.Count > 0)
            {
                var firstChart = charts[0];
                if (firstChart != null)
                    firstChart.IsSettingExpanded = true;
            }

            // The page joins as the first item only when its description is non-empty, so its own
            // entry always comes before its charts.
            if (!string.IsNullOrEmpty(this.Description))
                this.SlideAndCharts.ChildCollections.Add(new[] { this });

            this.SlideAndCharts.ChildCollections.Add(charts);
        }

        public string Id { get; }

        /// <summary>
        /// Only a null title falls back to "Card"; an empty title stays empty.
        /// </summary>
        public string Header => this.Title ?? "Card";

        [JsonIgnore]
        public bool IsSection => this.Layout == AssetPageLayout.Section;

        [JsonIgnore]
        public string AssetTypeName => this.AssetTypeNameCapital.ToLowerInvariant();

        [JsonIgnore]
        public string AssetTypeNameCapital => this.Layout == AssetPageLayout.Section ? "Section" : "Card";

        [property: JsonIgnore]
        [ObservableProperty]
        private int cardsInSection;

        [property: JsonIgnore]
        [ObservableProperty]
        AssetPage? section;

        [JsonIgnore]
        public bool IsInfoExpanded => true;

        [JsonIgnore]
        public bool IsSettingExpanded => false;

        [property: JsonIgnore]
        [ObservableProperty]
        private bool isSelected;

        [ObservableProperty]
        private string? title;

        [ObservableProperty]
        private string? description;

        [property: JsonIgnore]
        [ObservableProperty]
        private string? error;

        [ObservableProperty]
        private AssetPageLayout layout;

        public ObservableCollection<ChartResource> Charts { get; }

        [JsonIgnore]
        public AggregatedObservableCollection<IPageOrChart> SlideAndCharts { get; }

        [JsonIgnore]
        public ObservableCollection<ChartResource> ChartsWithVariables { get; }

        /// <summary>
        /// Title and description are empty, so the page itself is not added to SlideAndCharts. If
        /// AssetLayoutHelper.Count returns 3, Charts starts as three null slots.
        /// </summary>
        public static AssetPage WithLayout(AssetPageLayout layout)
            => new(
                id: Guid.NewGuid().ToString("N"),
                title: string.Empty,
                description: string.Empty,
                layout: layout,
                charts: new ObservableCollection<ChartResource>(
                    Enumerable.Repeat<ChartResource>(null!, AssetLayoutHelper.Count(layout))));
    }
}

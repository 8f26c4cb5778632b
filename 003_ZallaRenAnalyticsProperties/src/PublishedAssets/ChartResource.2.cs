/*
 * Holds a published chart's metadata and raises change notifications for its title, comment,
 * expansion state, live-data timestamp and chart object through generated observable properties.
 * The constructor copies its arguments and swaps null series names or tags for empty collections,
 * so neither property is null after construction. It also starts an empty variable list. Header
 * mirrors Title, so a title change also notifies Header. After construction, Id changes only
 * through SetId, which rejects null.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;

using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.PublishedAssets;

public partial class ChartResource : ObservableObject, IPageOrChart {
    public ChartResource(
        string id,
        string title,
        string comment,
        string originalComment,
        ObservableCollection<string> tags,
        string[] usedSeriesNames,
        AssetInteractivity interactivity,
        Mri documentLink,
        PublishProfile profile
    ) {
        this.Id = id;
        this.title = title;
        this.comment = comment;
        this.OriginalComment = originalComment;
        this.UsedSeriesNames = usedSeriesNames ?? Array.Empty<string>();
        this.Tags = tags ?? new ObservableCollection<string>();
        this.Interactivity = interactivity;
        this.DocumentLink = documentLink;
        this.Profile = profile;

        // no serialisation
        this.Variables = new ObservableCollection<DocumentVariable>();
    }

    public string Id { get; private set; }

    public void SetId(string newId) {
        ArgumentNullExceptionEx.ThrowIfNull(newId, nameof(newId));
        this.Id = newId;
    }

    public string Header => this.Title;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(Header))]
    private string title;

    [JsonIgnore]
    public bool IsInfoExpanded => false;

    [JsonIgnore]
    [ObservableProperty]
    private bool isSettingExpanded;

    [ObservableProperty]
    private string comment;

    public ChartDescriptionState ChartDescriptionState { get; set; }

    public string OriginalComment { get; }

    public string[] UsedSeriesNames { get; }

    public ObservableCollection<string> Tags { get; }

    public AssetInteractivity Interactivity { get; }

    public Mri DocumentLink { get; }

    public PublishProfile Profile { get; }

    public string Author { get; set; }

    public DateTimeOffset? Created { get; set; }

    public bool AllSourcesAvailableToQuanovel { get; set; }

    [JsonIgnore]
    [ObservableProperty]
    private DateTimeOffset? liveDataLastUpdated;

    [JsonIgnore]
    public ObservableCollection<DocumentVariable> Variables { get; }

    /// <summary>
    /// Evaluated on each read, this is true only when there is at least one variable and
    /// Interactivity allows variables. For example, two variables with AllowVariables false gives
    /// false.
    /// </summary>
    public bool ShowVariableOptions => this.Variables.Count > 0 && this.Interactivity.AllowVariables;

    [JsonIgnore]
    [ObservableProperty]
    private object chart;
}

/*
 * Holds the settings for a group of time-chart graphs (pane, group type, margins, list membership
 * and per-channel sub-graph settings) on top of the inherited graph properties. ApplyTo copies
 * these values onto another group instance, property by property, whenever an optional filter
 * allows it. LoadRecordFromStoreGenerated reads the same values back from a manuscript store,
 * using declared defaults where the store has none. It then reconciles SubGraphs with the store's
 * channels by channel id. The static constructor registers ApplyVariablesGenerated with
 * ManuscriptUtilities, which applies variables to the inherited properties and to every channel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart;

public partial class TimeChartGraphGroupProperties : TimeChartGraphProperties
{
    /// <summary>
    /// Keeps the default group type twice: once in DefaultGraphGroupType, which GetDefaultValue
    /// reports, and once as the current value. The current value is set through the field, so no
    /// change notification is raised.
    /// </summary>
    public TimeChartGraphGroupProperties(GraphGroupType defaultGraphGroupType, double defaultLineWidth, double defaultMarkerSize) : base(defaultLineWidth, defaultMarkerSize)
    {
        this.DefaultGraphGroupType = defaultGraphGroupType;
        m_graphGroupType = defaultGraphGroupType;
    }

    /// <summary>
    /// Used for JSON. DefaultGraphGroupType and the current group type both stay at the enum's
    /// default value, because the get-only property cannot be set after construction.
    /// </summary>
    [JsonConstructor]
    public TimeChartGraphGroupProperties()
    { }

    [JsonIgnore]
    public GraphGroupInformation GroupInformation
    {
        // Derived from GraphGroupType on every read, so it is excluded from JSON and never goes
        // stale.
        get { return GraphGroupInformation.GroupInformationFromType(this.GraphGroupType); }
    }

    [PresentationProperty]
    public string AutoGroupId { get; set; }

    [ManuscriptChannelsProperty]
    public ObservableCollection<TimeChartSubGraphProperties> SubGraphs { get; protected init; } = [];

    [property: PresentationProperty]
    [ObservableProperty]
    private string m_shortDescription;

    private GraphGroupType m_graphGroupType;

    private string m_paneId;

    public GraphGroupType DefaultGraphGroupType { get; }

    /// <summary>
    /// NaN marks a margin as unset. It matches the attribute's Default and the fallback used when
    /// loading.
    /// </summary>
    private double m_groupMargin = double.NaN;

    private double m_graphMargin = double.NaN;

    [ManuscriptProperty("Pane id")]
    public string PaneId
    {
        get { return m_paneId; }
        set
        {
            if (m_paneId != value)
            {
                // The event args are built before the assignment so that they capture the old
                // value. Nothing is raised when the new string equals the current one.
                var args = new WithValuesPropertyChangedEventArgs(nameof(PaneId), m_paneId, value);
                m_paneId = value;
                OnPropertyChanged(args);
            }
        }
    }

    [ManuscriptProperty("Graph group type")]
    public GraphGroupType GraphGroupType
    {
        get { return m_graphGroupType; }
        set { UpdateProperty(ref m_graphGroupType, value, nameof(GraphGroupType)); }
    }

    [ManuscriptProperty("Group margin", Default = double.NaN)]
    public double GroupMargin
    {
        get { return m_groupMargin; }
        set { UpdateProperty(ref m_groupMargin, value, nameof(GroupMargin)); }
    }

    [ManuscriptProperty("Graph margin", Default = double.NaN)]
    public double GraphMargin
    {
        get { return m_graphMargin; }
        set { UpdateProperty(ref m_graphMargin, value, nameof(GraphMargin)); }
    }

    #region IsList

    [ObservableProperty]
    [property: ManuscriptProperty("ListId")]
    private string m_listId;

    [ObservableProperty]
    [property: PresentationProperty]
    private string m_listDescription;

    /// <summary>
    /// Any non-null ListId marks the group as a list. Loading with no stored ListId sets it back to
    /// null.
    /// </summary>
    public bool IsList => ListId != null;

    #endregion
    #region Manuscript parsing and generation

    static TimeChartGraphGroupProperties()
    {
        ManuscriptUtilities.RegisterApplyVariables<TimeChartGraphGroupProperties>(ApplyVariablesGenerated);
    }

    public override bool HasDefaultValue(string propertyName)
    {
        // GraphGroupType is the only property for which this class adds a default. Every other
        // name is left to the base class.
        if (propertyName == nameof(GraphGroupType))
            return true;

        return base.HasDefaultValue(propertyName);
    }

    public override object GetDefaultValue(string propertyName)
    {
        if (propertyName == nameof(GraphGroupType))
            return DefaultGraphGroupType;

        return base.GetDefaultValue(propertyName);
    }

    public override void ApplyTo(TimeChartGraphProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
    {
        if (target is null)
        {
            throw new ArgumentNullException(nameof(target));
        }

        // The base class copies the inherited properties first. If target is only a
        // TimeChartGraphProperties, the copy stops after that part.
        base.ApplyTo(target, recordFactory, filter);

        if (target is not TimeChartGraphGroupProperties targetGraphGroupProperties)
        {
            return;
        }

        // The filter is given this source object and the property name. A null filter copies every
        // property.
        if (filter is null || filter(this, nameof(AutoGroupId)))
        {
            targetGraphGroupProperties.AutoGroupId = AutoGroupId;
        }
        if (filter is null || filter(this, nameof(ShortDescription)))
        {
            targetGraphGroupProperties.ShortDescription = ShortDescription;
        }
        if (filter is null || filter(this, nameof(PaneId)))
        {
            targetGraphGroupProperties.PaneId = PaneId;
        }
        if (filter is null || filter(this, nameof(GraphGroupType)))
        {
            targetGraphGroupProperties.GraphGroupType = GraphGroupType;
        }
        if (filter is null || filter(this, nameof(GroupMargin)))
        {
            targetGraphGroupProperties.GroupMargin = GroupMargin;
        }
        if (filter is null || filter(this, nameof(GraphMargin)))
        {
            targetGraphGroupProperties.GraphMargin = GraphMargin;
        }
        if (filter is null || filter(this, nameof(ListId)))
        {
            targetGraphGroupProperties.ListId = ListId;
        }
        if (filter is null || filter(this, nameof(ListDescription)))
        {
            targetGraphGroupProperties.ListDescription = ListDescription;
        }
        if (filter is null || filter(this, nameof(SubGraphs)))
        {
            var source = SubGraphs;
            var destination = targetGraphGroupProperties.SubGraphs;

            // Null collections raise ArgumentException instead of being skipped, because ForEach
            // needs both lists.
            if (source is null)
            {
                throw new ArgumentException($"Channel source list '{nameof(SubGraphs)}' must not be null.");
            }
            if (destination is null)
            {
                throw new ArgumentException($"Channel target list '{nameof(SubGraphs)}' must not be null.");
            }
            // Matching and copying the individual sub-graphs is handed to ForEach, which gets the
            // same factory and filter.
            ManuscriptUtilities.ForEach(source, destination, recordFactory, filter);
        }
    }
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
    {
        // Variables are applied with the base type's property set, then to each channel as
        // TimeChartSubGraphProperties. Each changed channel is written back to the store.
        ManuscriptUtilities.ApplyVariables(typeof(TimeChartGraphProperties), __store, __variables, __converter);

        foreach (var channel in __store.Channels)
        {
            channel.ApplyVariables(typeof(TimeChartSubGraphProperties), __variables, __converter);
            __store.StoreChannelProperties(channel);
        }
    }
    protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase? __store, IConverter __converter, IRecordFactory __factory)
    {
        // The base class loads the inherited properties before this group's own values.
        base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

        {
            // Each block picks the stored value first, then the declared default through
            // IPropertyDefault, and otherwise null. PaneId has no default here, so a missing value
            // sets it to null.
            var temp = __store.GetPropertyObject(@"PaneId") ?? (this is IPropertyDefault @default && @default.HasDefaultValue(@"PaneId") ? @default.GetDefaultValue(@"PaneId") : null);
            if (temp != null)
            {
                if (temp is string __typedValue)
                {
                    PaneId = __typedValue;
                }
                else
                {
                    PaneId = __converter.ChangeType<string>(temp);
                }
            }
            else
            {
                PaneId = default;
            }
        }

        {
            // HasDefaultValue reports a default for this name, so a missing value becomes
            // DefaultGraphGroupType. The CreateType branch runs only if no default comes back.
            var temp = __store.GetPropertyObject(@"GraphGroupType") ?? (this is IPropertyDefault @default && @default.HasDefaultValue(@"GraphGroupType") ? @default.GetDefaultValue(@"GraphGroupType") : null);
            if (temp != null)
            {
                if (temp is GraphGroupType __typedValue)
                {
                    GraphGroupType = __typedValue;
                }
                else
                {
                    // A stored value that is not already a GraphGroupType, such as text, is
                    // converted by the converter.
                    GraphGroupType = __converter.ChangeType<GraphGroupType>(temp);
                }
            }
            else
            {
                GraphGroupType = (GraphGroupType)__converter.CreateType(typeof(GraphGroupType));
            }
        }

        {
            var temp = __store.GetPropertyObject(@"GroupMargin") ?? (this is IPropertyDefault @default && @default.HasDefaultValue(@"GroupMargin") ? @default.GetDefaultValue(@"GroupMargin") : null);
            if (temp != null)
            {
                if (temp is double __typedValue)
                {
                    GroupMargin = __typedValue;
                }
                else
                {
                    GroupMargin = __converter.ChangeType<double>(temp);
                }
            }
            else
            {
                // A missing margin goes back to NaN (unset), not to 0.
                GroupMargin = double.NaN;
            }
        }

        {
            var temp = __store.GetPropertyObject(@"GraphMargin") ?? (this is IPropertyDefault @default && @default.HasDefaultValue(@"GraphMargin") ? @default.GetDefaultValue(@"GraphMargin") : null);
            if (temp != null)
            {
                if (temp is double __typedValue)
                {
                    GraphMargin = __typedValue;
                }
                else
                {
                    GraphMargin = __converter.ChangeType<double>(temp);
                }
            }
            else
            {
                GraphMargin = double.NaN;
            }
        }

        {
            var temp = __store.GetPropertyObject(@"ListId") ?? (this is IPropertyDefault @default && @default.HasDefaultValue(@"ListId") ? @default.GetDefaultValue(@"ListId") : null);
            if (temp != null)
            {
                if (temp is string __typedValue)
                {
                    ListId = __typedValue;
                }
                else
                {
                    ListId = __converter.ChangeType<string>(temp);
                }
            }
            else
            {
                ListId = default;
            }
        }
        {
            // Reconciles SubGraphs with the store's channels. Existing entries are reloaded in
            // place so that references to them stay valid. New channels get new entries, and
            // leftover entries are offered for deletion.
            var original = SubGraphs;
            if (original != null)
            {
                // Entries are keyed by AnalysisChannelId. Entries with a null id are never matched
                // or removed. If ids repeat, the last entry wins and the earlier ones are left
                // untouched.
                var existingLookup = new Dictionary<string, TimeChartSubGraphProperties>();
                foreach (var property in original)
                {
                    var id = property.AnalysisChannelId;
                    if (id != null)
                    {
                        existingLookup[id] = property;
                    }
                }

                foreach (var channel in __store.Channels)
                {
                    var id = channel.Id;

                    // Example: existing ids {A, B} and store channels {B, C}. B is reloaded in
                    // place, C is created, and A stays in the lookup for the deletion pass.
                    if (existingLookup.TryGetValue(id, out var existingProperties))
                    {
                        channel.LoadRecord(existingProperties, __converter, __factory);

                        // Removing each matched entry leaves only unmatched entries for deletion.
                        // If a channel id appears twice in the store, the second occurrence
                        // creates a new entry.
                        existingLookup.Remove(id);
                    }
                    else
                    {
                        // The factory may return null, and that channel is then skipped. The cast
                        // throws if the factory returns a different type.
                        if ((TimeChartSubGraphProperties)__factory.Create(typeof(TimeChartSubGraphProperties), id, channel) is { } properties)
                        {
                            channel.LoadRecord(properties, __converter, __factory);

                            // The id is set after LoadRecord, so it wins over any id the record
                            // load wrote.
                            properties.AnalysisChannelId = id;

                            // A null ShouldAdd accepts every new sub-graph. Otherwise the callback
                            // can veto one after it has been created and loaded.
                            if ((__factory.ShouldAdd is null) || __factory.ShouldAdd(id, properties))
                            {
                                original.Add(properties);
                            }
                        }
                    }
                }

                foreach (var property in existingLookup.Values)
                {
                    // A null ShouldDelete removes every unmatched sub-graph. Otherwise the
                    // callback decides, and any entry it keeps remains in SubGraphs unchanged.
                    if ((__factory.ShouldDelete is null) || __factory.ShouldDelete(property))
                    {
                        original.Remove(property);
                    }
                }
            }
        }

        (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
    }

    #endregion
}

/*
 * Positional record implementing IInternalChannelSettings. Each property is declared explicitly
 * with an init accessor and initialized from the constructor parameter of the same name, so
 * with-expressions can replace any single value.
 */
using System.Text.Json.Serialization;

using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses;

public record ReadOnlyInternalChannelSettings(
    string Id,
    string ListId,
    bool IsList,
    object ChannelProperties,
    AnalysisChannelProperties AnalysisChannelProperties,
    string Description,
    bool IsError,
    MetaAttributeCollection MetaAttributes,
    Series Series
) : IInternalChannelSettings
{
    public string Id { get; init; } = Id;

    public string ListId { get; init; } = ListId;

    public bool IsList { get; init; } = IsList;

    /// <summary>
    /// ChannelProperties is typed as object and kept out of JSON output. It stays reachable only on
    /// in-memory instances.
    /// </summary>
    [JsonIgnore] public object ChannelProperties { get; init; } = ChannelProperties;

    public AnalysisChannelProperties AnalysisChannelProperties { get;
        init; } = AnalysisChannelProperties;

    public string Description { get; init; } = Description;

    public bool IsError { get; init; } = IsError;

    public MetaAttributeCollection MetaAttributes { get; init; } = MetaAttributes;
    
    public Series Series { get; init; } = Series;
}

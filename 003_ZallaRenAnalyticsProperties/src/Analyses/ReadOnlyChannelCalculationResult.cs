/*
 * Immutable record describing one channel's calculation outcome: identifiers, description, error
 * text, metadata, the computed Series, whether the channel is ordinal, and its list ID.
 */
using System.Text.Json.Serialization;

using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses;

/// <summary>
/// As a record, two instances compare equal when all eight properties are equal under each property
/// type's own Equals.
/// </summary>
public record ReadOnlyChannelCalculationResult
{
    /// <summary>
    /// Every property is get-only and set only here. A with-expression therefore copies an instance
    /// but cannot change any of its values.
    /// </summary>
    public ReadOnlyChannelCalculationResult(
        string id,
        string settingsId,
        string description,
        string errorMessage,
        MetaAttributeCollection metaAttributes,
        Series series,
        bool isOrdinal,
        string listId)
    {
        Id = id;
        SettingsId = settingsId;
        Description = description;
        ErrorMessage = errorMessage;
        MetaAttributes = metaAttributes;
        Series = series;
        IsOrdinal = isOrdinal;
        ListId = listId;
    }

    public string Id { get; }

    public string SettingsId { get; }

    public string Description { get; }

    public string ErrorMessage { get; }

    public MetaAttributeCollection MetaAttributes { get; }

    public Series Series { get; }

    public bool IsOrdinal { get; }

    public string ListId { get; }
}

using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses;

/// <summary>
/// Represents the result of list calculation that is a read-only list. The
/// calculation resolves the list result for the list specified by the analyses
/// properties.
/// </summary>
public class ReadOnlyListCalculationResult
{
    /// <summary>
    /// Creates a ReadOnlyListCalculationResult using the passed
    /// dictionary of lists.
    /// </summary>
    /// <param name="lists">The dictionary of lists.</param>
    [JsonConstructor]
    public ReadOnlyListCalculationResult(Dictionary<string, ReadOnlyListChannelCalculationResult>
        lists)
    {
        // The dictionary is kept as passed, with no copy and no null check. Every member below
        // reads it, so a null argument makes them throw later.
        this.Lists = lists;
    }

    /// <summary>
    /// Retrieve the list with id listId or null if not found.
    /// </summary>
    /// <param name="listId">The id of the list to retrieve.</param>
    /// <returns>The ListChannelCalculationResult for channel listId.</returns>
    public ReadOnlyListChannelCalculationResult? ListFromListId(string listId)
    {
        // A null key would make the dictionary lookup throw ArgumentNullException, so a null id
        // returns null the same way an unknown id does.
        if (listId == null)
        {
            return null;
        }

        return Lists.GetValueOrDefault(listId);
    }

    /// <summary>
    /// The lists.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<ReadOnlyListChannelCalculationResult> ListChannelCalculationResults
    {
        // This is a live view of the dictionary's values in its enumeration order, not a snapshot.
        get { return this.Lists.Values; }
    }

    /// <summary>
    /// The collection of lists. This is public for System.Text.Json source generation.
    /// </summary>
    [JsonInclude]
    [Obsolete("Public for System.Text.Json source generation")]
    public Dictionary<string, ReadOnlyListChannelCalculationResult> Lists { get; }
}

/// <summary>
/// A result for a list channel from a CalculationResultForListRequest contains
/// a list metadata.
/// </summary>
public record ReadOnlyListChannelCalculationResult
{
    /// <summary>
    /// Creates a ReadOnlyListChannelCalculationResult.
    /// </summary>
    /// <param name="id">The unique id of the list.</param>
    /// <param name="description">A description of the list.</param>
    /// <param name="channelIds">The list item ids of the list.</param>
    /// <param name="listMeta">The metadata of the list.</param>
    /// <param name="isOrdinal">True if the list is ordinal, false otherwise.</param>
    [JsonConstructor]
    public ReadOnlyListChannelCalculationResult(string id, string description,
        IReadOnlyList<string> channelIds, ListMetadata listMeta, bool isOrdinal)
    {
        // Record equality compares ChannelIds and ListMeta with their default equality, so two
        // results with equal but separate id lists may not compare equal.
        this.Id = id;
        this.Description = description;
        this.ChannelIds = channelIds;
        this.ListMeta = listMeta;
        this.IsOrdinal = isOrdinal;
    }

    /// <summary>
    /// The unique id of the list.
    /// </summary>
    public string Id { get; }

    /// <summary>
    /// A description of the list.
    /// </summary>
    public string Description { get; }

    /// <summary>
    /// The list item ids of the list.
    /// </summary>
    public IReadOnlyList<string> ChannelIds { get; }

    /// <summary>
    /// The metadata of the list.
    /// </summary>
    public ListMetadata ListMeta { get; }

    /// <summary>
    /// True if the list is ordinal, false otherwise.
    /// </summary>
    public bool IsOrdinal { get; }
}

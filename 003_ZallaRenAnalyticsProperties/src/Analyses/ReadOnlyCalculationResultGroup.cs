/*
 * Wraps a dictionary of channel results keyed by channel ID, offering lookup by ID and a view of
 * all results. JSON reads and writes the data only through Items.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses;

public class ReadOnlyCalculationResultGroup
{
    /// <summary>
    /// Keeps the dictionary reference it is given, so later changes to that dictionary show
    /// through. A null dictionary makes lookups and ChannelCalculationResults throw.
    /// </summary>
    [JsonConstructor]
    public ReadOnlyCalculationResultGroup(Dictionary<string, ReadOnlyChannelCalculationResult> items)
    { Items = items; }

    /// <summary>
    /// Finds the <see cref="ReadOnlyChannelCalculationResult"/> with the specified ID if it exists,
    /// otherwise returns <see langword="null"/>.
    /// </summary>
    public ReadOnlyChannelCalculationResult FindChannelCalculationResult(string channelId)
        => Items.GetValueOrDefault(channelId);

    /// <summary>
    /// A live view over Items.Values, kept out of JSON so the results are not written twice.
    /// </summary>
    [JsonIgnore]
    public IReadOnlyCollection<ReadOnlyChannelCalculationResult> ChannelCalculationResults => Items.Values;

    [Obsolete("Public for System.Text.Json source generation")]
    [JsonInclude]
    public Dictionary<string, ReadOnlyChannelCalculationResult> Items { get; }
}

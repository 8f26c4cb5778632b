using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses;

public class ReadOnlyCalculationResultGroup
{
    /// <summary>
    /// Marks the constructor System.Text.Json uses on deserialization; the items parameter binds to
    /// the Items property by name.
    /// </summary>
    [JsonConstructor]
    public ReadOnlyCalculationResultGroup(Dictionary<string, ReadOnlyChannelCalculationResult> items)
    {
        this.Items = items;
    }

    /// <summary>
    /// Finds the calculated result for a channel by its <see cref="ZallaRen.DataModel.Sources.DataSource.Id"/>.
    /// </summary>
    /// <param name="channelId">The <see cref="ZallaRen.DataModel.Sources.DataSource.Id"/>.</param>
    /// <returns>The corresponding <see cref="ReadOnlyChannelCalculationResult"/> or null if not found.</returns>
    public ReadOnlyChannelCalculationResult FindChannelCalculationResult(string channelId)
    {
        // A missing id returns null. A null channelId or a null Items dictionary throws.
        return this.Items.GetValueOrDefault(channelId);
    }

    [JsonIgnore]
    public IReadOnlyCollection<ReadOnlyChannelCalculationResult> ChannelCalculationResults => this.Items.Values;

    [JsonInclude]
    [Obsolete("Public for System.Text.Json source generation")]
    public Dictionary<string, ReadOnlyChannelCalculationResult> Items { get; }
}

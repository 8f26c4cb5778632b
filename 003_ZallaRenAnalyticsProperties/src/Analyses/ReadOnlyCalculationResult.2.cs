/*
 * Holds an immutable snapshot of one analysis calculation. It covers time-series and ordinal
 * result groups, list results, document variables, status flags, and per-channel internal settings
 * keyed by channel id. Channel lookups search the time-series group first and then the ordinal
 * group. The settings dictionary is serialized, and the enumeration views built from it are marked
 * JsonIgnore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses;

public class ReadOnlyCalculationResult
{
    /// <summary>
    /// This class never assigns the field, so InternalSettings falls back to InternalSettings2
    /// unless a subclass sets it.
    /// </summary>
    protected object m_internalSettings;

    /// <summary>
    /// Only variableLookup gets a replacement, an empty dictionary, when null. The result groups
    /// and internalChannelSettingsById are stored as given and must be non-null for the lookup
    /// members to work.
    /// </summary>
    public ReadOnlyCalculationResult(bool isCalculated, Guid analysisId,
        IInternalSettings internalSettings2, ReadOnlyCalculationResultGroup timeSeries,
        ReadOnlyCalculationResultGroup ordinalSeries, ReadOnlyListCalculationResult lists,
        IReadOnlyDictionary<string, DocumentVariable> variableLookup,
        bool usesEmbeddedSeries,
        bool hasRevisionWarning,
        bool isUsingMissingFunctions, Dictionary<string, IInternalChannelSettings> internalChannelSettingsById)
    {
        this.IsCalculated = isCalculated;
        this.AnalysisId = analysisId;
        this.InternalSettings2 = internalSettings2;
        this.TimeSeries = timeSeries;
        this.OrdinalSeries = ordinalSeries;
        this.Lists = lists;
        this.UsesEmbeddedSeries = usesEmbeddedSeries;
        this.HasRevisionWarning = hasRevisionWarning;
        this.IsUsingMissingFunctions = isUsingMissingFunctions;
        this.VariableLookup = variableLookup ?? new Dictionary<string, DocumentVariable>();
        this.InternalChannelSettingsById = internalChannelSettingsById;
    }

    public bool IsCalculated { get; }

    public Guid AnalysisId { get; }

    /// <summary>
    /// Returns the protected field when it is set and InternalSettings2 otherwise. It is excluded
    /// from JSON because it is derived.
    /// </summary>
    [JsonIgnore]
    public object InternalSettings => m_internalSettings ?? InternalSettings2;

    public IInternalSettings InternalSettings2 { get; }

    public ReadOnlyCalculationResultGroup TimeSeries { get; }

    public ReadOnlyCalculationResultGroup OrdinalSeries { get; }

    public IReadOnlyDictionary<string, DocumentVariable> VariableLookup { get; }

    public ReadOnlyListCalculationResult Lists { get; }

    public bool UsesEmbeddedSeries { get; }

    public bool HasRevisionWarning { get; }

    public bool IsUsingMissingFunctions { get; }

    [JsonIgnore]
    public IEnumerable<ReadOnlyChannelCalculationResult> AllChannelCalculationResults
    {
        get
        {
            // The sequence is lazy. Time-series results come first, followed by ordinal results,
            // and each enumeration reads the current group values.
            return TimeSeries.ChannelCalculationResults.Concat(OrdinalSeries.ChannelCalculationResults);
        }
    }

    /// <summary>
    /// Finds the calculated result for a channel by its <see cref="ZallaRen.DataModel.Sources.DataSource.Id"/>.
    /// </summary>
    /// <param name="channelId">The <see cref="ZallaRen.DataModel.Sources.DataSource.Id"/>.</param>
    /// <returns>The corresponding <see cref="ReadOnlyChannelCalculationResult"/> or null if not found.</returns>
    public ReadOnlyChannelCalculationResult FindChannelCalculationResult(string channelId)
    {
        // If the same id exists in both groups, the time-series result wins. The ordinal group is
        // searched only when the first lookup returns null.
        return TimeSeries.FindChannelCalculationResult(channelId) ?? OrdinalSeries.FindChannelCalculationResult(channelId);
    }

    /// <summary>
    /// Finds the internal channel settings for a channel by its <see cref="ZallaRen.DataModel.Sources.DataSource.Id"/>.
    /// </summary>
    /// <param name="channelId">The <see cref="ZallaRen.DataModel.Sources.DataSource.Id"/>.</param>
    /// <returns>The corresponding <see cref="IInternalChannelSettings"/> or null if not found.</returns>
    public IInternalChannelSettings FindInternalChannelSettings(string channelId)
    {
        // A missing id yields null instead of an exception. A null channelId makes
        // Dictionary.TryGetValue throw ArgumentNullException.
        if (!InternalChannelSettingsById.TryGetValue(channelId, out var channelSettings))
        {
            return null;
        }

        return channelSettings;
    }

    [JsonIgnore]
    public IEnumerable<IInternalChannelSettings> InternalChannelSettings => InternalChannelSettingsById.Values;

    [JsonInclude]
    [Obsolete("Public for System.Text.Json source generation")]
    public Dictionary<string, IInternalChannelSettings> InternalChannelSettingsById { get; }
}

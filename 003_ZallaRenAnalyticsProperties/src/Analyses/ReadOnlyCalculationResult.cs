using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses;

/// <summary>
/// Encapsulation of a calculation result that only contains the needed information for running an <see cref="Analysis"/>. We want to cache these, so we want to avoid
/// things like <see cref="IConverter"/> and document option sets that would block collection and the memory they hold from being freed up. <see cref="Series"/> objects
/// on the other hand don't do that and are immutable.
/// </summary>
public class ReadOnlyCalculationResult
{
    /// <summary>
    /// Arguments are stored as given. Only variableLookup gets a fallback. timeSeries,
    /// ordinalSeries and internalChannelSettingsById must not be null, because the lookups and
    /// enumerations below dereference them without checks.
    /// </summary>
    public ReadOnlyCalculationResult(bool isCalculated,
        Guid analysisId,
        IInternalSettings internalSettings2,
        ReadOnlyCalculationResultGroup timeSeries,
        ReadOnlyCalculationResultGroup ordinalSeries,
        ReadOnlyListCalculationResult lists,
        IReadOnlyDictionary<string, DocumentVariable> variableLookup,
        bool usesEmbeddedSeries,
        bool hasRevisionWarning,
        bool isUsingMissingFunctions,
        Dictionary<string, IInternalChannelSettings> internalChannelSettingsById)
    {
        IsCalculated = isCalculated;
        AnalysisId = analysisId;
        InternalSettings2 = internalSettings2;
        TimeSeries = timeSeries;
        OrdinalSeries = ordinalSeries;
        Lists = lists;
        UsesEmbeddedSeries = usesEmbeddedSeries;
        HasRevisionWarning = hasRevisionWarning;
        IsUsingMissingFunctions = isUsingMissingFunctions;
        // A null lookup becomes an empty dictionary, so readers never get null from
        // VariableLookup.
        VariableLookup = variableLookup ?? new Dictionary<string, DocumentVariable>();
        InternalChannelSettingsById = internalChannelSettingsById;
    }

    public bool IsCalculated { get; }

    public Guid AnalysisId { get; }

    /// <summary>
    /// This is a temporary solution to move away from relying on <see cref="CalculatedAnalysisInternalSettings"/>
    /// in the long run it is to be replaced by <see cref="InternalSettings2"/>. <br/>
    /// If you are thinking about using <see cref="InternalSettings"/> for your own purpose please check with the 
    /// TSO team beforehand because it will likely be removed in the future.
    /// </summary>
    [JsonIgnore]
    public object InternalSettings => m_internalSettings ?? InternalSettings2;

    public IInternalSettings InternalSettings2 { get; }

    /// <summary>
    /// Searched before OrdinalSeries. If an ID exists in both groups, FindChannelCalculationResult
    /// returns the time-series entry.
    /// </summary>
    public ReadOnlyCalculationResultGroup TimeSeries { get; }

    public ReadOnlyCalculationResultGroup OrdinalSeries { get; }

    public IReadOnlyDictionary<string, DocumentVariable> VariableLookup { get; }

    public ReadOnlyListCalculationResult Lists { get; }

    public bool UsesEmbeddedSeries { get; }
    
    public bool HasRevisionWarning { get; }

    public bool IsUsingMissingFunctions { get; }
    
    #region ChannelCalculationResult methods

    /// <summary>
    /// All <see cref="ReadOnlyChannelCalculationResult"/> in all series groups of this <see cref="ReadOnlyCalculationResult"/>.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<ReadOnlyChannelCalculationResult> AllChannelCalculationResults =>
        TimeSeries.ChannelCalculationResults.Concat(OrdinalSeries.ChannelCalculationResults);

    /// <summary>
    /// Finds the <see cref="ReadOnlyChannelCalculationResult"/> with the specified ID if it exists,
    /// otherwise returns <see langword="null"/>.
    /// </summary>
    public ReadOnlyChannelCalculationResult FindChannelCalculationResult(string channelId)
        =>  TimeSeries.FindChannelCalculationResult(channelId)
            ?? OrdinalSeries.FindChannelCalculationResult(channelId);

    /// <summary>
    /// Finds the <see cref="IInternalChannelSettings"/> with the specified ID if it exists,
    /// otherwise returns <see langword="null"/>.
    /// </summary>
    public IInternalChannelSettings FindInternalChannelSettings(string channelId)
    {
        // A missing ID returns null. A null channelId makes Dictionary.TryGetValue throw
        // ArgumentNullException.
        if (!InternalChannelSettingsById.TryGetValue(channelId, out var internalChannelSettings))
            return null;

        return internalChannelSettings;
    }

    /// <summary>
    /// All <see cref="IInternalChannelSettings"/> of this <see cref="ReadOnlyCalculationResult"/>.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<IInternalChannelSettings> InternalChannelSettings => InternalChannelSettingsById.Values;

    /// <summary>
    /// JsonInclude lets System.Text.Json write this dictionary. The InternalChannelSettings view is
    /// JsonIgnore'd, so the settings are serialized once.
    /// </summary>
    [Obsolete("Public for System.Text.Json source generation")]
    [JsonInclude]
    public Dictionary<string, IInternalChannelSettings> InternalChannelSettingsById { get; }

    /// <summary>
    /// Never assigned in this class. When a derived type sets it, InternalSettings returns it
    /// instead of InternalSettings2.
    /// </summary>
    protected object m_internalSettings;
    #endregion
}

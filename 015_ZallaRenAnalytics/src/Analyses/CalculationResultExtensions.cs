/*
 * Converts mutable calculation-result objects into read-only counterparts: the channel and
 * list-channel converters copy fields into new instances, and the group and list converters build
 * id-keyed dictionaries by calling those converters on each element.
 */
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.Analytics.Analyses;

public static class CalculationResultExtensions
{
    public static ReadOnlyChannelCalculationResult
        ToReadOnly(this ChannelCalculationResult @this) => new(
            @this.Id,
            @this.SettingsId,
            @this.Description,
            @this.ErrorMessage,
            @this.MetaAttributes,
            @this.Series,
            @this.IsOrdinal,
            @this.ListId
        );

    /// <summary>
    /// Keys come from each channel result's Id, so two entries with the same Id make ToDictionary
    /// throw an ArgumentException.
    /// </summary>
    public static ReadOnlyCalculationResultGroup
        ToReadOnly(this CalculationResultGroup @this) => new(
            @this.ChannelCalculationResults
                .ToDictionary(c => c.Id, c => c.ToReadOnly())
        );

    /// <summary>
    /// Keyed by each list-channel result's Id, with the same duplicate-key failure as the group
    /// conversion above.
    /// </summary>
    public static ReadOnlyListCalculationResult
        ToReadOnly(this ListCalculationResult @this) => new(
            @this.ListChannelCalculationResults
                .ToDictionary(l => l.Id, l => l.ToReadOnly())
        );

    public static ReadOnlyListChannelCalculationResult
        ToReadOnly(this ListChannelCalculationResult @this) => new(
            @this.Id,
            @this.Description,
            @this.ChannelIds,
            @this.ListMeta,
            @this.IsOrdinal
        );
}

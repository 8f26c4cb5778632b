/*
 * Turns mutable calculation results into read-only counterparts by passing each field to the
 * matching read-only constructor. The group and list conversions build a dictionary keyed by each
 * child's Id and convert every child through the per-channel overloads.
 */
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.Analytics.Analyses
{
    public static class CalculationResultExtensions
    {
        public static ReadOnlyChannelCalculationResult ToReadOnly(this ChannelCalculationResult calculationResult)
        {
            // Each property is passed straight through, so the read-only result shows whatever
            // Series and MetaAttributes the source holds at this moment.
            return new ReadOnlyChannelCalculationResult(
                calculationResult.Id,
                calculationResult.SettingsId,
                calculationResult.Description,
                calculationResult.ErrorMessage,
                calculationResult.MetaAttributes,
                calculationResult.Series,
                calculationResult.IsOrdinal,
                calculationResult.ListId);
        }

        public static ReadOnlyCalculationResultGroup ToReadOnly(this CalculationResultGroup calculationResult)
        {
            // The key is the channel result's Id; ToDictionary throws an ArgumentException if two
            // results share an Id.
            return new ReadOnlyCalculationResultGroup(calculationResult.ChannelCalculationResults.ToDictionary(
                c => c.Id,
                c => c.ToReadOnly()));
        }

        public static ReadOnlyListCalculationResult ToReadOnly(this ListCalculationResult listResult)
        {
            // Keyed by list channel Id, so two list channels with the same Id make this throw.
            return new ReadOnlyListCalculationResult(listResult.ListChannelCalculationResults.ToDictionary(
                l => l.Id,
                l => l.ToReadOnly()));
        }

        public static ReadOnlyListChannelCalculationResult ToReadOnly(this ListChannelCalculationResult listChannelCalculationResult)
        {
            return new ReadOnlyListChannelCalculationResult(
                listChannelCalculationResult.Id,
                listChannelCalculationResult.Description,
                listChannelCalculationResult.ChannelIds,
                listChannelCalculationResult.ListMeta,
                listChannelCalculationResult.IsOrdinal);
        }
    }
}

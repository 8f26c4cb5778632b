/*
 * Builds the output channel descriptors of a smoothing step: ids, descriptions, list tags and
 * metadata. Initialize must run first, because it stores the input channel and method properties
 * that MakeAttributes reads to derive each output's metadata, and it sets the Output properties.
 * GetChannelAnalysisDescription is static and produces the short text, such as "m.a. 12 obs", that
 * is appended as the analysis description. When standard deviation is requested, two extra stripe
 * channels for the lower and upper band are created beside the main one.
 */
using System.Collections.Generic;
using System.Globalization;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.Smoothing
{
    public sealed class SmoothingCalculationTask
    {
        public static string GetChannelAnalysisDescription(SmoothingChannelProperties properties, bool isOrdinal)
        {
            var length = properties.Length;
            // Ordinal input has no calendar, so lengths are counted in observations and unit enums
            // fall back to Observation.
            var unit = isOrdinal ? "obs" : ObservationLengthEvaluator.GetUnitAnalysisPresentationText(properties.Unit, length);
            var longLengthUnit = isOrdinal ? StandardLengthUnit.Observation : properties.LongPeriodUnit;
            var shortLengthUnit = isOrdinal ? StandardLengthUnit.Observation : properties.ShortPeriodUnit;
            var method = properties.Method;

            // Each method maps to a short label formatted with the current culture, so decimals
            // follow the user's locale; MovingAverage with length 12 on ordinal input gives "m.a.
            // 12 obs".
            switch (method)
            {
                case SmoothingMethod.MovingAverage:
                    return string.Format(CultureInfo.CurrentCulture, "m.a. {0} {1}", length, unit);

                case SmoothingMethod.CenteredMovingAverage:
                    return string.Format(CultureInfo.CurrentCulture, "c.m.a. {0} {1}", length, unit);

                case SmoothingMethod.Exponential:
                    return string.Format(CultureInfo.CurrentCulture, "exp.sm. {0} {1}", length, unit);

                case SmoothingMethod.HodrickPrescottFilter:
                    // Ordinal input always gets the λ form with the Lambda value; the f form with
                    // Factor appears only for calendar input whose FactorType is Lambda.
                    if (properties.FactorType == HPFilterFactorType.Lambda && !isOrdinal)
                    {
                        return string.Format(CultureInfo.CurrentCulture, "h.p. f={0}", properties.Factor);
                    }
                    return string.Format(CultureInfo.CurrentCulture, "h.p. λ={0}", properties.Lambda);

                case SmoothingMethod.OneSidedHodrickPrescottFilter:
                    if (properties.FactorType == HPFilterFactorType.Lambda && !isOrdinal)
                    {
                        return string.Format(CultureInfo.CurrentCulture, "one-sided h.p. f={0}", properties.Factor);
                    }
                    return string.Format(CultureInfo.CurrentCulture, "one-sided h.p. λ={0}", properties.Lambda);

                case SmoothingMethod.ChristianoFitzgeralStationary:
                {
                    // These filters label both period bounds, each with its own unit text; on
                    // ordinal input both units are observations.
                    var shortUnit = ObservationLengthEvaluator.GetUnitAnalysisPresentationText(shortLengthUnit, properties.ShortPeriod);
                    var longUnit = ObservationLengthEvaluator.GetUnitAnalysisPresentationText(longLengthUnit, properties.LongPeriod);
                    return string.Format(CultureInfo.CurrentCulture, "cf. st. {0} {1} - {2} {3}", properties.ShortPeriod, shortUnit, properties.LongPeriod, longUnit);
                }
                case SmoothingMethod.ChristianoFitzgeraldRandomWalk:
                {
                    var shortUnit = ObservationLengthEvaluator.GetUnitAnalysisPresentationText(shortLengthUnit, properties.ShortPeriod);
                    var longUnit = ObservationLengthEvaluator.GetUnitAnalysisPresentationText(longLengthUnit, properties.LongPeriod);
                    return string.Format(CultureInfo.CurrentCulture, "cf. rw. {0} {1} - {2} {3}", properties.ShortPeriod, shortUnit, properties.LongPeriod, longUnit);
                }
                case SmoothingMethod.BaxterKingFilter:
                {
                    var shortUnit = ObservationLengthEvaluator.GetUnitAnalysisPresentationText(shortLengthUnit, properties.ShortPeriod);
                    var longUnit = ObservationLengthEvaluator.GetUnitAnalysisPresentationText(longLengthUnit, properties.LongPeriod);
                    // This filter also reports Length with the main unit as its lead/lag count.
                    return string.Format(CultureInfo.CurrentCulture, "bk. {0} {1} - {2} {3}, {4} {5} lead/lag", properties.ShortPeriod, shortUnit, properties.LongPeriod, longUnit, length, unit);
                }
                default:
                    // Any other method, None included, gets a null description.
                    return null;
            }
        }

        public IEnumerable<ChannelCalculationResult> Initialize(
            SmoothingMethodDefinition method,
            ChannelCalculationResult inputChannel,
            SmoothingMethodDefinition listMethod)
        {
            // Both properties must be set before MakeAttributes runs, because it reads
            // InputCalculationResult.
            InputCalculationResult = inputChannel;
            ChannelProperties = method;
            var result = new List<ChannelCalculationResult>();

            if (method.Method != SmoothingMethod.None)
            {
                var analysisDescription = GetChannelAnalysisDescription(method, inputChannel.IsOrdinal);
                // MakeAttributes returns null when the input has no metadata, and the fallback
                // then reuses the input's own collection, which is also null.
                var metaAttributes = MakeAttributes(analysisDescription)?.MakeReadOnly() ?? inputChannel.MetaAttributes;
                OutputCalculationResult = new ChannelCalculationResult(
                    method.ChannelId,
                    method.AnalysisChannelId,
                    inputChannel.Description,
                    metaAttributes,
                    inputChannel.IsOrdinal,
                    listMethod?.Tag)
                {
                    ErrorMessage = inputChannel.ErrorMessage
                };
                result.Add(OutputCalculationResult);

                // The band channels share the main channel's analysis id but get their own channel
                // ids, descriptions ending in "std. dev. lower" or "std. dev. upper", and list
                // tags from the list definition's matching ids, or null without one. Unlike the
                // main output, they do not copy ErrorMessage.
                if (method.CalculateStdDev)
                {
                    var lowerStdDevChannelId = method.LowerStdDevChannelId;
                    var lowerStdDevMetaAttributes =
                        MakeAttributes(
                            analysisDescription.JoinNotEmptyWithComma("std. dev. lower"),
                            type: GraphGroupType.Stripe,
                            graphHintGroup: lowerStdDevChannelId
                        );
                    OutputLowerStdDevCalculationResult = new ChannelCalculationResult(
                        method.LowerStdDevChannelId,
                        method.AnalysisChannelId,
                        inputChannel.Description,
                        lowerStdDevMetaAttributes,
                        inputChannel.IsOrdinal,
                        listMethod?.LowerStdDevChannelId);
                    result.Add(OutputLowerStdDevCalculationResult);

                    // The upper band reuses the lower channel id as its graph hint group, so both
                    // bands carry the same group value.
                    var upperStdDevMetaAttributes =
                        MakeAttributes(
                            analysisDescription.JoinNotEmptyWithComma("std. dev. upper"),
                            type: GraphGroupType.Stripe,
                            graphHintGroup: lowerStdDevChannelId
                       );
                    OutputUpperStdDevCalculationResult = new ChannelCalculationResult(
                        method.UpperStdDevChannelId,
                        method.AnalysisChannelId,
                        inputChannel.Description,
                        upperStdDevMetaAttributes,
                        inputChannel.IsOrdinal,
                        listMethod?.UpperStdDevChannelId);
                    result.Add(OutputUpperStdDevCalculationResult);
                }
            }
            else
            {
                // With no smoothing the output passes the input through: same description and
                // metadata, and no band channels.
                OutputCalculationResult = new ChannelCalculationResult(
                    method.ChannelId,
                    method.AnalysisChannelId,
                    inputChannel.Description,
                    inputChannel.MetaAttributes,
                    inputChannel.IsOrdinal,
                    listMethod?.Tag)
                {
                    ErrorMessage = inputChannel.ErrorMessage
                };
                result.Add(OutputCalculationResult);
            }

            // The list holds one channel, or three when standard deviation is requested, with the
            // main channel first.
            return result;
        }

        private MetaAttributeCollection MakeAttributes(
            string analysisDescription,
            GraphGroupType? type = null,
            string graphHintGroup = null
        )
        {
            // Without input metadata there is nothing to start from and no description is
            // appended, so callers receive null.
            if (InputCalculationResult.MetaAttributes == null) return null;
            var attributes = new MetaAttributeCollection(InputCalculationResult.MetaAttributes, false);
            MetaAttributeCollectionUtilities.AppendAnalysisDescription(attributes, InputCalculationResult.MetaAttributes, analysisDescription);
            // The hint keys are added only when given, so the main channel gets just the appended
            // description while band channels also get the stripe type and group.
            if (type != null)
            {
                attributes.Add("CalendarGraphHintType", GraphGroupTypeHelper.GraphGroupTypeToString(type.Value));
            }
            if (graphHintGroup != null)
            {
                attributes.Add("CalendarGraphHintGroup", graphHintGroup);
            }
            return attributes.MakeReadOnly();
        }

        /// <summary>
        /// Set by Initialize; MakeAttributes relies on it being set.
        /// </summary>
        public ChannelCalculationResult InputCalculationResult { get; private set; }

        public SmoothingChannelProperties ChannelProperties { get; private set; }

        public ChannelCalculationResult OutputCalculationResult { get; private set; }

        /// <summary>
        /// Null until Initialize creates band channels, which it does only when the method is not
        /// None and CalculateStdDev is set.
        /// </summary>
        public ChannelCalculationResult OutputLowerStdDevCalculationResult { get; private set; }

        public ChannelCalculationResult OutputUpperStdDevCalculationResult { get; private set; }
    }
}

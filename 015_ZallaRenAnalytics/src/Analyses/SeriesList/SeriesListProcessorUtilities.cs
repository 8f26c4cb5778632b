/*
 * Chooses frequency-conversion, partial-period, currency-conversion and missing-value methods from
 * a series' meta attributes when the caller asked for Auto, and turns concrete to-lower and
 * to-higher choices into converter objects. Each Get...ForAuto method reads only the
 * MetaAttributeCollection and tests attributes in a fixed order, so the first match wins. Their
 * results are meant to be passed on to CreateFrequencyConverter, which rejects Auto. The class
 * holds no state.
 */
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FrequencyConversion;
using ZallaRen.DataSeries.SeriesExtender;
using System;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public static class SeriesListProcessorUtilities
    {
        /// <summary>
        /// Checks run in priority order: a MoveBase of pp100 beats a flow Class, which beats any
        /// SamplingPeriod. For example, a flow series with MoveBase pp100 gets PercentageChange,
        /// not Flow, and a series with no matching attribute falls through to Last.
        /// </summary>
        public static ToLowerFrequencyConversionMethod GetToLowerFrequencyConversionMethodForAuto(MetaAttributeCollection metaAttributeCollection)
        {
            if (metaAttributeCollection.ContainsAny("MoveBase", "pp100"))
            {
                return ToLowerFrequencyConversionMethod.PercentageChange;
            }

            if (metaAttributeCollection.ContainsAny("Class", "flow"))
            {
                return ToLowerFrequencyConversionMethod.Flow;
            }

            // Among SamplingPeriod values bop is tested first, so a collection holding both bop
            // and high yields First.
            if (metaAttributeCollection.ContainsAny("SamplingPeriod", "bop"))
            {
                return ToLowerFrequencyConversionMethod.First;
            }
            if (metaAttributeCollection.ContainsAny("SamplingPeriod", "high"))
            {
                return ToLowerFrequencyConversionMethod.Highest;
            }
            if (metaAttributeCollection.ContainsAny("SamplingPeriod", "low"))
            {
                return ToLowerFrequencyConversionMethod.Lowest;
            }

            return ToLowerFrequencyConversionMethod.Last;
        }

        /// <summary>
        /// Only the flow Class changes the choice; every other series, pp100 ones included, takes
        /// PastRateOfChange.
        /// </summary>
        public static PartialPeriodsToLowerMethod GetPartialPeriodsToLowerMethodForAuto(MetaAttributeCollection metaAttributeCollection)
        {
            if (metaAttributeCollection.ContainsAny("Class", "flow"))
            {
                return PartialPeriodsToLowerMethod.FlowCurrentSum;
            }

            return PartialPeriodsToLowerMethod.PastRateOfChange;
        }

        public static CurrencyConversionMethod GetCurrencyConversionMethodForAuto(MetaAttributeCollection meta)
        {
            // When a Frequency attribute exists but parses to SeriesCalendarFrequency.None, this
            // branch decides before any Class or SamplingPeriod test; when the Frequency attribute
            // is absent the code goes on to the tests below.
            if (meta.TryGetFirstValue("Frequency", out string? frequency) && WellKnownAttributeNames.ParseFrequency(frequency) == SeriesCalendarFrequency.None)
            {
                // Inside this branch bop maps to First, whereas the bop test further down maps to
                // Last.
                if (!meta.ContainsAny("SamplingPeriod", "bop"))
                {
                    return CurrencyConversionMethod.Legacy;
                }

                return CurrencyConversionMethod.First;
            }

            if (meta.ContainsAny("Class", "flow"))
            {
                return CurrencyConversionMethod.Average;
            }

            // Averaged and extreme-value sampling periods are converted at the average rate, the same as flow
            // series.
            if (meta.ContainsAny("SamplingPeriod", "average", "mop", "high", "low"))
            {
                return CurrencyConversionMethod.Average;
            }

            // Reached only for series that are not flow and not average, mop, high or low; for
            // example, SamplingPeriod bop with a calendar frequency gets Last.
            if (meta.ContainsAny("SamplingPeriod", "bop"))
            {
                return CurrencyConversionMethod.Last;
            }

            return CurrencyConversionMethod.First;
        }

        /// <summary>
        /// As in the to-lower choice, pp100 is tested before flow, so a pp100 flow series gets
        /// PercentageChange rather than Distribute; everything else gets Same.
        /// </summary>
        public static ToHigherFrequencyConversionMethod GetToHigherFrequencyConversionMethodForAuto(MetaAttributeCollection metaAttributeCollection)
        {
            if (metaAttributeCollection.ContainsAny("MoveBase", "pp100"))
            {
                return ToHigherFrequencyConversionMethod.PercentageChange;
            }

            if (metaAttributeCollection.ContainsAny("Class", "flow"))
            {
                return ToHigherFrequencyConversionMethod.Distribute;
            }

            return ToHigherFrequencyConversionMethod.Same;
        }

        /// <summary>
        /// Flow series and series matching RevisionSeriesNth get no missing-value filling. All
        /// others take the previous value.
        /// </summary>
        public static MissingValueMethod GetMissingValueMethodForAuto(MetaAttributeCollection metaAttributeCollection)
        {
            if (metaAttributeCollection.ContainsAny("Class", "flow"))
            {
                return MissingValueMethod.None;
            }

            // ContainsAny is given only the attribute name here, with no value to match.
            if (metaAttributeCollection.ContainsAny("RevisionSeriesNth"))
            {
                return MissingValueMethod.None;
            }

            return MissingValueMethod.PreviousValue;
        }

        /// <summary>
        /// Both arguments must already be concrete: CreateSeriesExtender runs before the switch, so
        /// an Auto partial-period method throws ArgumentException even when the conversion method
        /// is valid. None passes a null extender into the converter, and every concrete conversion
        /// method receives the same extender.
        /// </summary>
        public static ISeriesConverter CreateFrequencyConverter(ToLowerFrequencyConversionMethod frequencyConversionMethod, PartialPeriodsToLowerMethod partialPeriodsToLowerMethod)
        {
            var partialPeriodsExtender = CreateSeriesExtender(partialPeriodsToLowerMethod);
            return frequencyConversionMethod switch
            {
                ToLowerFrequencyConversionMethod.Auto => throw new ArgumentException("We cannot create a frequency converter of type Auto! Check the SeriesListProcessor code!"),
                ToLowerFrequencyConversionMethod.Last => new LastValueToLowerFrequencyConverter(partialPeriodsExtender),
                ToLowerFrequencyConversionMethod.First => new FirstValueToLowerFrequencyConverter(partialPeriodsExtender),
                ToLowerFrequencyConversionMethod.Flow => new FlowToLowerFrequencyConverter(partialPeriodsExtender),
                ToLowerFrequencyConversionMethod.Highest => new HighestValueToLowerFrequencyConverter(partialPeriodsExtender),
                ToLowerFrequencyConversionMethod.Lowest => new LowestValueToLowerFrequencyConverter(partialPeriodsExtender),
                ToLowerFrequencyConversionMethod.Average => new AverageValueToLowerFrequencyConverter(partialPeriodsExtender),
                ToLowerFrequencyConversionMethod.PercentageChange => new PercentageChangeToLowerFrequencyConverter(partialPeriodsExtender),
                _ => throw new ArgumentOutOfRangeException(nameof(frequencyConversionMethod)),
            };
        }

        /// <summary>
        /// Maps a partial-period method to the extender handed to the to-lower converter; None
        /// returns null and Auto throws, so callers resolve Auto with
        /// GetPartialPeriodsToLowerMethodForAuto first.
        /// </summary>
        private static ISeriesExtender? CreateSeriesExtender(PartialPeriodsToLowerMethod method)
        {
            return method switch
            {
                PartialPeriodsToLowerMethod.None => null,
                PartialPeriodsToLowerMethod.Auto => throw new ArgumentException("Auto should have been resolved"),
                PartialPeriodsToLowerMethod.RepeatLastValue => new RepeatLastValueSeriesExtender(),
                PartialPeriodsToLowerMethod.FlowCurrentSum => new FlowScaleLastSumSeriesExtender(),
                PartialPeriodsToLowerMethod.PastRateOfChange => new RateOfChangeSeriesExtender(),
                PartialPeriodsToLowerMethod.Zero => new ZeroSeriesExtender(),
                _ => throw new ArgumentOutOfRangeException(nameof(method), method, null)
            };
        }

        /// <summary>
        /// Unlike the to-lower overload this takes no partial-period setting; Auto throws, so
        /// resolve it with GetToHigherFrequencyConversionMethodForAuto or the conditional variant
        /// beforehand.
        /// </summary>
        public static ISeriesConverter CreateFrequencyConverter(ToHigherFrequencyConversionMethod frequencyConversionMethod)
        {
            return frequencyConversionMethod switch
            {
                ToHigherFrequencyConversionMethod.Auto => throw new ArgumentException("We cannot create a frequency converter of type Auto! Check the SeriesListProcessor code!"),
                ToHigherFrequencyConversionMethod.Distribute => new FlowToHigherFrequencyConverter(),
                ToHigherFrequencyConversionMethod.Same => new DuplicateToHigherFrequencyConverter(),
                ToHigherFrequencyConversionMethod.PercentageChange => new PercentageChangeToHigherFrequencyConverter(),
                ToHigherFrequencyConversionMethod.LinearInterpolation => new LinearInterpolationToHigherFrequencyConverter(),
                ToHigherFrequencyConversionMethod.Pulse => new PulseToHigherFrequencyConverter(),
                ToHigherFrequencyConversionMethod.QuadraticInterpolation => new QuadraticInterpolationToHigherFrequencyConverter(),
                ToHigherFrequencyConversionMethod.CubicInterpolation => new CubicInterpolationToHigherFrequencyConverter(),
                _ => throw new ArgumentOutOfRangeException(nameof(frequencyConversionMethod)),
            };
        }

        /// <summary>
        /// Keeps only the pp100 rule of the Auto choice: Class and SamplingPeriod attributes are
        /// ignored, so a flow series gets Last here rather than Flow.
        /// </summary>
        public static ToLowerFrequencyConversionMethod GetToLowerFrequencyConversionMethodForConditionalPercentageChange(MetaAttributeCollection metaAttributeCollection)
        {
            if (metaAttributeCollection.ContainsAny("MoveBase", "pp100"))
            {
                return ToLowerFrequencyConversionMethod.PercentageChange;
            }

            return ToLowerFrequencyConversionMethod.Last;
        }

        /// <summary>
        /// Narrower than Auto: flow series get Duplicate here, not Distribute.
        /// </summary>
        public static ToHigherFrequencyConversionMethod GetToHigherFrequencyConversionMethodForConditionalPercentageChange(MetaAttributeCollection metaAttributeCollection)
        {
            if (metaAttributeCollection.ContainsAny("MoveBase", "pp100"))
            {
                return ToHigherFrequencyConversionMethod.PercentageChange;
            }

            return ToHigherFrequencyConversionMethod.Same;
        }
    }
}

/*
 * Picks concrete conversion, currency and missing-value strategies from a series' metadata
 * attributes when a setting is Auto, and builds converter objects from settings that are already
 * resolved. Each Get method tests attributes in a fixed order, returns on the first match and
 * otherwise falls back to a default. The two CreateFrequencyConverter factories reject Auto, so
 * callers must first resolve Auto through the matching Get method. For lower-frequency conversion,
 * the partial-period setting becomes a series extender that is handed to the chosen converter.
 */
using System;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.DataSeries.FrequencyConversion;
using ZallaRen.DataSeries.SeriesExtender;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.Analyses.SeriesList;

public static class SeriesListProcessorUtilities
{
    /// <summary>
    /// Order decides ties. A series with MoveBase pp100 gets PercentageChange even if it is also a
    /// flow. A series with both Class flow and SamplingPeriod bop gets Flow, because the flow test
    /// runs before the bop test.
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

        // Reached when no test matches, including when the collection has no attributes at all.
        return ToLowerFrequencyConversionMethod.Last;
    }

    /// <summary>
    /// Only the flow class changes the result; every other series uses RateOfChange for partial
    /// periods.
    /// </summary>
    public static PartialPeriodsToLowerMethod GetPartialPeriodsToLowerMethodForAuto(MetaAttributeCollection metaAttributeCollection)
    {
        if (metaAttributeCollection.ContainsAny("Class", "flow"))
        {
            return PartialPeriodsToLowerMethod.FlowScaleLastSum;
        }

        return PartialPeriodsToLowerMethod.RateOfChange;
    }

    public static CurrencyConversionMethod GetCurrencyConversionMethodForAuto(MetaAttributeCollection meta)
    {
        // A missing Frequency attribute skips this branch. A weekly frequency overrides every
        // later test, so a weekly flow series still gets Average or First, never PeriodAverage.
        if (meta.TryGetFirstValue<string>("Frequency", out var frequency) && WellKnownAttributeNames.ParseFrequency(frequency) == SeriesCalendarFrequency.Weekly)
        {
            // Weekly series with bop sampling take First; all other weekly series take Average.
            return !meta.ContainsAny("SamplingPeriod", "bop") ? CurrencyConversionMethod.Average : CurrencyConversionMethod.First;
        }

        if (meta.ContainsAny("Class", "flow"))
        {
            return CurrencyConversionMethod.PeriodAverage;
        }

        // Any one of these four sampling values is enough, and it gives the same result as a flow
        // series.
        if (meta.ContainsAny("SamplingPeriod", ["average", "mop", "high", "low"]))
        {
            return CurrencyConversionMethod.PeriodAverage;
        }

        // Only reached by non-weekly series, so bop maps to PreviousLast here but to First in the
        // weekly branch.
        if (meta.ContainsAny("SamplingPeriod", "bop"))
        {
            return CurrencyConversionMethod.PreviousLast;
        }

        return CurrencyConversionMethod.Last;
    }

    /// <summary>
    /// Sampling period is not considered here, unlike the lower-frequency variant, so bop, high and
    /// low series all end up with Duplicate.
    /// </summary>
    public static ToHigherFrequencyConversionMethod GetToHigherFrequencyConversionMethodForAuto(MetaAttributeCollection metaAttributeCollection)
    {
        if (metaAttributeCollection.ContainsAny("MoveBase", "pp100"))
        {
            return ToHigherFrequencyConversionMethod.PercentageChange;
        }

        if (metaAttributeCollection.ContainsAny("Class", "flow"))
        {
            return ToHigherFrequencyConversionMethod.Flow;
        }

        return ToHigherFrequencyConversionMethod.Duplicate;
    }

    public static MissingValueMethod GetMissingValueMethodForAuto(MetaAttributeCollection metaAttributeCollection)
    {
        if (metaAttributeCollection.ContainsAny("Class", "flow"))
        {
            return MissingValueMethod.Keep;
        }

        // This single-argument call passes only the attribute name, so it tests for
        // RevisionSeriesNth without naming any value.
        if (metaAttributeCollection.ContainsAny("RevisionSeriesNth"))
        {
            return MissingValueMethod.Keep;
        }

        return MissingValueMethod.PreviousValue;
    }

    public static ISeriesConverter CreateFrequencyConverter(ToLowerFrequencyConversionMethod frequencyConversionMethod, PartialPeriodsToLowerMethod partialPeriodsToLowerMethod)
    {
        // The extender is built before the conversion method is examined. An Auto or unknown
        // partial-period value therefore throws even when the conversion method itself is valid.
        ISeriesExtender seriesExtender = CreateSeriesExtender(partialPeriodsToLowerMethod);
        // Auto throws ArgumentException, and any value not listed throws
        // ArgumentOutOfRangeException. Every listed converter receives the same extender instance.
        return frequencyConversionMethod switch
        {
            ToLowerFrequencyConversionMethod.Auto => throw new ArgumentException("We cannot create a frequency converter of type Auto! Check the SeriesListProcessor code!"),
            ToLowerFrequencyConversionMethod.Last => new LastValueToLowerFrequencyConverter(seriesExtender),
            ToLowerFrequencyConversionMethod.First => new FirstValueToLowerFrequencyConverter(seriesExtender),
            ToLowerFrequencyConversionMethod.Flow => new FlowToLowerFrequencyConverter(seriesExtender),
            ToLowerFrequencyConversionMethod.Highest => new HighestValueToLowerFrequencyConverter(seriesExtender),
            ToLowerFrequencyConversionMethod.Lowest => new LowestValueToLowerFrequencyConverter(seriesExtender),
            ToLowerFrequencyConversionMethod.Average => new AverageValueToLowerFrequencyConverter(seriesExtender),
            ToLowerFrequencyConversionMethod.PercentageChange => new PercentageChangeToLowerFrequencyConverter(seriesExtender),
            _ => throw new ArgumentOutOfRangeException(nameof(frequencyConversionMethod)),
        };
    }

    private static ISeriesExtender CreateSeriesExtender(PartialPeriodsToLowerMethod method)
    {
        return method switch
        {
            PartialPeriodsToLowerMethod.Exclude => null,
            PartialPeriodsToLowerMethod.Auto => throw new ArgumentException("Auto should have been resolved"),
            PartialPeriodsToLowerMethod.RepeatLastValue => new RepeatLastValueSeriesExtender(),
            PartialPeriodsToLowerMethod.FlowScaleLastSum => new FlowScaleLastSumSeriesExtender(),
            PartialPeriodsToLowerMethod.RateOfChange => new RateOfChangeSeriesExtender(),
            PartialPeriodsToLowerMethod.VolumeSpread => new ZeroSeriesExtender(),
            _ => throw new ArgumentOutOfRangeException(nameof(method), method, null),
        };
    }

    /// <summary>
    /// Unlike the lower-frequency overload, this one takes no partial-period setting and passes no
    /// extender to the converters.
    /// </summary>
    public static ISeriesConverter CreateFrequencyConverter(ToHigherFrequencyConversionMethod frequencyConversionMethod)
    {
        return frequencyConversionMethod switch
        {
            ToHigherFrequencyConversionMethod.Auto => throw new ArgumentException("We cannot create a frequency converter of type Auto! Check the SeriesListProcessor code!"),
            ToHigherFrequencyConversionMethod.Flow => new FlowToHigherFrequencyConverter(),
            ToHigherFrequencyConversionMethod.Duplicate => new DuplicateToHigherFrequencyConverter(),
            ToHigherFrequencyConversionMethod.PercentageChange => new PercentageChangeToHigherFrequencyConverter(),
            ToHigherFrequencyConversionMethod.LinearInterpolation => new LinearInterpolationToHigherFrequencyConverter(),
            ToHigherFrequencyConversionMethod.Pulse => new PulseToHigherFrequencyConverter(),
            ToHigherFrequencyConversionMethod.QuadraticInterpolation => new QuadraticInterpolationToHigherFrequencyConverter(),
            ToHigherFrequencyConversionMethod.CubicInterpolation => new CubicInterpolationToHigherFrequencyConverter(),
            _ => throw new ArgumentOutOfRangeException(nameof(frequencyConversionMethod)),
        };
    }

    /// <summary>
    /// A narrower rule than the Auto resolver: only MoveBase pp100 is considered. Flow and
    /// sampling-period series therefore fall through to Last.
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
    /// Mirrors the lower-frequency variant: pp100 gives PercentageChange and everything else gives
    /// Duplicate, with flow not considered.
    /// </summary>
    public static ToHigherFrequencyConversionMethod GetToHigherFrequencyConversionMethodForConditionalPercentageChange(MetaAttributeCollection metaAttributeCollection)
    {
        if (metaAttributeCollection.ContainsAny("MoveBase", "pp100"))
        {
            return ToHigherFrequencyConversionMethod.PercentageChange;
        }

        return ToHigherFrequencyConversionMethod.Duplicate;
    }
}

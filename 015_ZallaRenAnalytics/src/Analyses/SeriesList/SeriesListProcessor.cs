/*
 * Turns entity references into a list of time series that share one output calendar, with optional
 * conversion to a target currency. Prepare must run first: it groups references by entity and
 * revision, resolves each group's conversion options into two ordered converter lists, computes
 * adjusted meta attributes, loads exchange-rate entities and assigns unique titles, then stores
 * all of this in the private Data record. Process then prepares exchange-rate series and picks one
 * series per result. It runs the first converter list against each series' own calendar, builds an
 * output calendar from the surviving series, and runs the second list against that calendar. A
 * failed conversion is recorded on its result instead of being thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.CurrencyConversion;
using ZallaRen.Translations;

namespace ZallaRen.Analytics.Analyses.SeriesList;

/// <summary>
/// Holds state between calls: Data is replaced by each Prepare, m_exchangeRateEntities by each
/// LoadExchangeRateEntities, and m_exchangeRateSeries gains entries on each Process without being
/// cleared.
/// </summary>
public class SeriesListProcessor : ISeriesListProcessor
{
    /// <summary>
    /// Only stores the collaborators; no work happens until Prepare is called.
    /// </summary>
    public SeriesListProcessor(
        IEntityCatalog entityCatalog,
        ISeriesCatalog seriesCatalog,
        IErrorSink errorSink,
        IDictionaryAttributeCollectionSource attributeSource,
        ITitleGenerator titleGenerator,
        IDbLanguageAccessor dbLanguageAccessor)
    {
        m_entityCatalog = entityCatalog;
        m_seriesCatalog = seriesCatalog;
        m_errorSink = errorSink;
        m_attributeSource = attributeSource;
        m_titleGenerator = titleGenerator;
        m_dbLanguageAccessor = dbLanguageAccessor;
    }

    /// <summary>
    /// The steps must run in this order. BuildConversionSequenceMap fills data.Results and sets
    /// each result's ExchangeRate. CalculateSeriesMetaAttributes reads that ExchangeRate to decide
    /// the currency attributes, and LoadExchangeRateEntities reads it to find the rate series
    /// names. Only the title request uses the progress tracker's cancellation token; the other
    /// steps get CancellationToken.None.
    /// </summary>
    public async Task Prepare(
        IEnumerable<EntityReference> inputs,
        SeriesListInputProperties properties,
        string currency,
        GetExchangeRateInfo getExchangeRateInfo,
        ProgressReportTracker progressReportTracker,
        SeriesCalendarFrequency frequency,
        SeriesCalendarMergeMode calendarMergeMode,
        Weekdays dayMask,
        PointInTime dataRangeStart,
        PointInTime dataRangeEnd,
        CachePreference cachePreference)
    {
        ProcessorData data = new ProcessorData(
            properties,
            frequency,
            calendarMergeMode,
            currency,
            getExchangeRateInfo,
            dayMask,
            dataRangeStart,
            dataRangeEnd);

        await BuildConversionSequenceMap(
            inputs,
            data,
            cachePreference).ConfigureAwait(false);

        await CalculateSeriesMetaAttributes(
            data,
            CancellationToken.None).ConfigureAwait(false);

        await LoadExchangeRateEntities(
            data,
            cachePreference,
            CancellationToken.None).ConfigureAwait(false);

        // Titles are generated from each entity's original MetaAttributes, not from the
        // recalculated result.MetaAttributes, and are requested in the same order as data.Results.
        var uniqueTitleResult = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
            "TimeSeries",
            data.Results.Select(s => s.Entity.MetaAttributes),
            cancellationToken: progressReportTracker.CancellationToken).ConfigureAwait(false);

        // Zip pairs titles with results by position and stops at the shorter sequence, so any
        // result beyond the returned titles keeps no title.
        foreach (var pair in data.Results.Zip(uniqueTitleResult.UniqueTitles, ValueTuple.Create))
        {
            var (result, uniqueTitle) = pair;
            result.Title = uniqueTitle;
        }

        // Data is assigned only after every step succeeds, so a Prepare that throws leaves the
        // earlier Data, or none, visible to Process and Results.
        Data = data;
    }

    public async Task Process(
        ProgressReportTracker progressReportTracker,
        CachePreference cachePreference)
    {
        // Process depends on the results and converter lists that Prepare builds, so it refuses to
        // run before Prepare has completed.
        ProcessorData data = Data ?? throw new InvalidOperationException("Must call Prepare first.");

        // The currency converters in Conversions1 were created from these same exchange-rate
        // information objects, so those objects must be prepared before the first conversion pass
        // runs.
        await DownloadAndPrepareExchangeRates(
            data,
            cachePreference,
            progressReportTracker.CancellationToken).ConfigureAwait(false);

        foreach (var result in data.Results)
        {
            // A group can hold several references to the same entity and revision; the first one
            // that carries a downloaded series is used. A result with no series keeps Series null
            // and is skipped by both passes. OriginalSeries keeps the unconverted series.
            result.Series = result.EntityRefereces.Select(er => er.Series).FirstOrDefault(s => s != null);
            result.OriginalSeries = result.Series;
        }

        // Each iteration reads and writes only its own result, so results can be converted
        // concurrently without locking.
        Parallel.ForEach(
            data.Results,
            ProcessorCountParallelism,
            result =>
            {
                var series = result.Series;
                if (series == null)
                {
                    return;
                }

                // Example: the calendar starts at index 10 with count 20, so it ends at 30, and
                // the observations start at 12 with count 15, so they end at 27. The trimmed
                // calendar is then built with offsets 12 - 10 = 2 at the start and 27 - 30 = -3 at
                // the end, which makes it cover exactly the observed range.
                if (series.Observations.StartIndex != series.Calendar.StartIndex ||
                    series.Observations.Count != series.Calendar.Count)
                {
                    // Trim it to the calendar before processing
                    var restrictedEnd = series.Observations.StartIndex + series.Observations.Count;
                    var calendarEnd = series.Calendar.StartIndex + series.Calendar.Count;
                    var trimmedCalendar = new SeriesCalendar(
                        series.Calendar,
                        series.Observations.StartIndex - series.Calendar.StartIndex,
                        restrictedEnd - calendarEnd);
                    series = new Series(
                        series.Name,
                        series.PrimaryName,
                        series.Observations,
                        trimmedCalendar,
                        series.MetaAttributes);
                }

                // A converter that throws clears this result's series and stores the message in
                // Error. Other results continue, and the cleared result also drops out of the
                // output calendar and the second pass.
                try
                {
                    foreach (var seriesConverter in result.Conversions1)
                    {
                        series = seriesConverter.Convert(series, series.Calendar);
                    }

                    result.Series = series;
                }
                catch (Exception e)
                {
                    result.Series = null;
                    result.Error = e.Message;
                }
            });

        // Calculate the frequency/filtration to be used

        var validSeries = data.Results
            .Where(x => x.Series != null)
            .Select(x => (x.Series.Calendar, x.PartialPeriodsToLowerMethod != PartialPeriodsToLowerMethod.None))
            .ToList();

        // If every series is missing or failed, no output calendar can be built. The second pass
        // is then skipped, and each result keeps a null Series and any error it already has.
        if (validSeries.Count == 0)
        {
            return;
        }

        SeriesCalendarMergeMode calendarMergeMode;
        Weekdays weekdays;

        // A daily frequency with a day mask forces the AvailableInAny merge mode and limits the
        // calendar to the masked weekdays. Any other case uses the requested merge mode over all
        // weekdays.
        if (data.Frequency == SeriesCalendarFrequency.Daily && data.DayMask != Weekdays.None)
        {
            weekdays = data.DayMask;
            calendarMergeMode = SeriesCalendarMergeMode.AvailableInAny;
        }
        else
        {
            calendarMergeMode = data.CalendarMergeMode;
            weekdays = Weekdays.All;
        }

        // The output calendar is derived from the calendars of all surviving series. Each calendar
        // is paired with a flag that is true when its result uses a partial-periods method other
        // than None.
        var outputCalendar = new SeriesCalendar(
            data.Frequency,
            weekdays,
            calendarMergeMode,
            validSeries);

        // An absolute data range end moves the calendar's last index onto that end. Example: start
        // 100 and count 50 give a last index of 149. An end at index 160 gives 160 - 100 - 50 + 1
        // = 11, so the calendar is extended by 11; an end at 140 gives -9, so it is shortened by
        // 9. Relative or empty ends leave the calendar unchanged.
        if (Data.DataRangeEnd.IsEmpty is false && Data.DataRangeEnd.IsRelative is false)
        {
            var calendarEndIndexOffsetFromDataRangeEndInclusive = Data.DataRangeEnd.GetCalendarIndex(outputCalendar) - outputCalendar.StartIndex - outputCalendar.Count + 1;

            if (calendarEndIndexOffsetFromDataRangeEndInclusive != 0)
            {
                outputCalendar = new SeriesCalendar(outputCalendar, 0, calendarEndIndexOffsetFromDataRangeEndInclusive);
            }
        }

        // Every series in this pass is converted to the same output calendar, so all successful
        // results end up aligned on it.
        Parallel.ForEach(
            data.Results,
            ProcessorCountParallelism,
            result =>
            {
                var series = result.Series;

                if (series == null)
                {
                    return;
                }

                try
                {
                    foreach (var seriesConverter in result.Conversions2)
                    {
                        series = seriesConverter.Convert(series, outputCalendar);
                    }

                    result.Series = series;
                }
                catch (Exception e)
                {
                    result.Series = null;
                    result.Error = e.Message;
                }
            });
    }

    /// <summary>
    /// Builds one InternalProcessorResult per distinct pair of entity and revision. Each result is
    /// given two converter lists: Conversions1 runs against the series' own calendar, and
    /// Conversions2 runs against the shared output calendar. References with a null Entity are
    /// skipped and never receive a ProcessorResult.
    /// </summary>
    private static async Task BuildConversionSequenceMap(
        IEnumerable<EntityReference> inputs,
        ProcessorData data,
        CachePreference cachePreference)
    {
        foreach (var group in inputs.Where(r => r.Entity != null)
            .GroupBy(r => (r.Entity, r.Identifier.Revision)))
        {
            var (series, revision) = group.Key;
            string seriesName = series.PrimaryName;

            // First look for explicit channel item
            var properties = data.InputProperties;
            // A channel must match both the primary name and the revision; the first match in
            // Channels order wins.
            var inputChannel = properties.Channels.FirstOrDefault(x =>
                x.PrimaryName == seriesName &&
                x.Revision == revision);

            if (inputChannel == null)
            {
                // And then match against all specified aliases
                if (series.MetaAttributes.TryGetValues("Aliases", out var aliases))
                {
                    // The fallback matches the channel's primary name against the series' Aliases
                    // attribute, still requiring the same revision; channels without a primary
                    // name are ignored.
                    inputChannel = properties.Channels.FirstOrDefault(x =>
                        x.PrimaryName is not null &&
                        aliases.Contains(x.PrimaryName) &&
                        x.Revision == revision);
                }
            }

            MissingValueMethod missingValueMethod;
            ToLowerFrequencyConversionMethod toLowerFrequencyConversionMethod;
            ToHigherFrequencyConversionMethod toHigherFrequencyConversionMethod;
            PartialPeriodsToLowerMethod partialPeriodsToLowerMethod;
            CurrencyConversionMethod currencyConversionMethod;

            // Set up all conversion options

            if (properties.ConversionMode == SeriesListConversionMode.AllSeries)
            {
                missingValueMethod = properties.MissingValueMethod;
                toLowerFrequencyConversionMethod = properties.ToLowerFrequencyConversionMethod;
                toHigherFrequencyConversionMethod = properties.ToHigherFrequencyConversionMethod;
                partialPeriodsToLowerMethod = properties.PartialPeriodsMethod;
                currencyConversionMethod = properties.CurrencyConversionMethod;
            }
            else if (inputChannel != null)
            {
                missingValueMethod = inputChannel.MissingValueMethod;
                toLowerFrequencyConversionMethod = inputChannel.ToLowerFrequencyConversionMethod;
                toHigherFrequencyConversionMethod = inputChannel.ToHigherFrequencyConversionMethod;
                partialPeriodsToLowerMethod = inputChannel.PartialPeriodsMethod;
                currencyConversionMethod = inputChannel.CurrencyConversionMethod;
            }
            else
            {
                // Was not part of channel. Must have been downloaded as part of dependency.
                // These will only be used for currency conversion, so set the other types of conversion to 'Auto' and skip partial periods
                missingValueMethod = MissingValueMethod.Auto;
                toLowerFrequencyConversionMethod = ToLowerFrequencyConversionMethod.Auto;
                toHigherFrequencyConversionMethod = ToHigherFrequencyConversionMethod.Auto;
                partialPeriodsToLowerMethod = PartialPeriodsToLowerMethod.None;
                currencyConversionMethod = CurrencyConversionMethod.Auto;
            }

            // Start generating the conversion series

            var conversionSequence1 = new List<ISeriesConverter>();
            var conversionSequence2 = new List<ISeriesConverter>();

            // The data range converter comes first in the list, so every later conversion works
            // only on the restricted range.
            if ((data.DataRangeEnd.IsEmpty is false) || (data.DataRangeStart.IsEmpty is false))
            {
                conversionSequence1.Add(new DataRangeConverter(
                     data.DataRangeStart,
                     data.DataRangeEnd));
            }

            // Respect calendar subset

            if (series.MetaAttributes.TryGetFirstValue("ForecastCutoffDate", out DateTime forecastCutoffDate))
            {
                // Only series whose meta attributes carry a ForecastCutoffDate get this converter.
                conversionSequence1.Add(new ForecastCutoffConverter(forecastCutoffDate));
            }

            if (inputChannel != null && inputChannel.Forecast.HasForecasts)
            {
                // Only matched channels whose forecast settings contain forecasts add a forecast
                // step, and it runs after the range and cutoff steps.
                conversionSequence1.Add(new ForecastConverter(inputChannel.Forecast));
            }

            // Add currency conversion method

            var autoCurrencyConversionSuggestion = SeriesListProcessorUtilities.GetCurrencyConversionMethodForAuto(series.MetaAttributes);

            // The suggestion is computed even when it is not used, because it is stored on the
            // result for display.
            if (currencyConversionMethod == CurrencyConversionMethod.Auto)
            {
                currencyConversionMethod = autoCurrencyConversionSuggestion;
            }

            IExchangeRateInformation? exchangeRate = null;

            // With no target currency, or with the method None, exchangeRate stays null. The
            // result then gets no currency converter, keeps its currency attributes, and adds no
            // exchange-rate entities.
            if (data.Currency != null && currencyConversionMethod != CurrencyConversionMethod.None)
            {
                exchangeRate = await data.ExchangeRateInfo(series, data.Currency, cachePreference, CancellationToken.None, currencyConversionMethod).ConfigureAwait(false);

                // When base and quote codes are equal, no converter is added, but the exchange
                // rate is still stored on the result and still prepared in Process.
                if (exchangeRate != null && exchangeRate.Base.Code != exchangeRate.Quote.Code)
                {
                    conversionSequence1.Add(CreateCurrencyConverter(exchangeRate, currencyConversionMethod));
                }
            }
            // Specific missing value method handling.
            // Must happen after AvailableOptions to account for data type, must happen after frequency conversion to handle subset/superset requirements,
            // must happen after currency conversion to handle additional constraints in currency space,
            // but also before some transformations into lower frequencies that might remove NAs

            var autoMissingValueMethodSuggestion = SeriesListProcessorUtilities.GetMissingValueMethodForAuto(series.MetaAttributes);

            // Auto is replaced by a method suggested from the meta attributes; if that suggestion
            // is None, no fill step is added.
            if (missingValueMethod == MissingValueMethod.Auto)
            {
                missingValueMethod = autoMissingValueMethodSuggestion;
            }

            if (missingValueMethod != MissingValueMethod.None)
            {
                // This first fill runs before frequency conversion, which only happens in
                // Conversions2.
                conversionSequence1.Add(CreateMissingValueConverter(missingValueMethod));
            }

            // Aggregation / conversion methods

            var autoToLowerSuggestion = SeriesListProcessorUtilities.GetToLowerFrequencyConversionMethodForAuto(series.MetaAttributes);

            // ConditionalPercentageChange is not passed on as it is; it is replaced by a concrete
            // method that the utilities choose from the series' meta attributes.
            if (toLowerFrequencyConversionMethod == ToLowerFrequencyConversionMethod.Auto)
            {
                toLowerFrequencyConversionMethod = autoToLowerSuggestion;
            }
            else if (toLowerFrequencyConversionMethod == ToLowerFrequencyConversionMethod.ConditionalPercentageChange)
            {
                toLowerFrequencyConversionMethod = SeriesListProcessorUtilities.GetToLowerFrequencyConversionMethodForConditionalPercentageChange(series.MetaAttributes);
            }

            var autoPartialPeriodsSuggestion = SeriesListProcessorUtilities.GetPartialPeriodsToLowerMethodForAuto(series.MetaAttributes);

            // Auto is replaced by the suggested partial-periods method, which is later passed to
            // the lower-frequency converter.
            if (partialPeriodsToLowerMethod == PartialPeriodsToLowerMethod.Auto)
            {
                partialPeriodsToLowerMethod = autoPartialPeriodsSuggestion;
            }

            // Conversion to higher frequency

            var autoToHigherSuggestion = SeriesListProcessorUtilities.GetToHigherFrequencyConversionMethodForAuto(series.MetaAttributes);

            if (toHigherFrequencyConversionMethod == ToHigherFrequencyConversionMethod.Auto)
            {
                toHigherFrequencyConversionMethod = autoToHigherSuggestion;
            }
            else if (toHigherFrequencyConversionMethod == ToHigherFrequencyConversionMethod.ConditionalPercentageChange)
            {
                toHigherFrequencyConversionMethod = SeriesListProcessorUtilities.GetToHigherFrequencyConversionMethodForConditionalPercentageChange(series.MetaAttributes);
            }

            // Frequency conversion belongs to the second list because the target frequency and
            // calendar are known only after all series finish the first pass.
            conversionSequence2.Add(new PickForecastMethodConverter(
                toHigherFrequencyConversionMethod,
                toLowerFrequencyConversionMethod,
                partialPeriodsToLowerMethod));

            // This isn't perfect for all cases but to keep the implementation simple, we run this twice:
            // once between all conversions, and once again at the end. This is to ensure any aggregation happening in the middle will not lower the amount
            // of data points available after aggregation (because of lower frequency) and the intermediate NAs cannot be filled (because of quarterly NAs between two yearly values, etc.).
            // A complete solution would organize the conversion methods as a graph and do a topological sort, ensuring that all NAs
            // are filled after the aggregations.
            if (missingValueMethod != MissingValueMethod.None)
            {
                // The resolved missing-value method is the same one used in the first pass, so no
                // Auto value can reach CreateMissingValueConverter here.
                conversionSequence2.Add(CreateMissingValueConverter(missingValueMethod));
            }

            // EntityRefereces keeps the whole group, which Process later searches for the first
            // downloaded series.
            var result = new InternalProcessorResult
            {
                Entity = series,
                Revision = revision,
                EntityRefereces = group,
                ExchangeRate = exchangeRate,
                MissingValueMethod = missingValueMethod,
                ToLowerFrequencyConversionMethod = toLowerFrequencyConversionMethod,
                ToHigherFrequencyConversionMethod = toHigherFrequencyConversionMethod,
                PartialPeriodsToLowerMethod = partialPeriodsToLowerMethod,

                AutoMissingValueSuggestion = autoMissingValueMethodSuggestion,
                AutoToLowerSuggestion = autoToLowerSuggestion,
                AutoToHigherSuggestion = autoToHigherSuggestion,
                AutoPartialPeriodsSuggestion = autoPartialPeriodsSuggestion,
                AutoCurrencyConversionSuggestion = autoCurrencyConversionSuggestion,

                Conversions1 = conversionSequence1,
                Conversions2 = conversionSequence2
            };

            data.Results.Add(result);

            // Each reference points back to the shared result, so duplicate references see the
            // same converted series.
            foreach (var er in group)
            {
                er.ProcessorResult = result;
            }
        }
    }

    /// <summary>
    /// Chooses the conversion direction only when it runs, by comparing the series frequency with
    /// the output calendar's frequency. A frequency value less than or equal to the output's goes
    /// to the higher-frequency converter, so equal frequencies also use m_toHigher; any greater
    /// value goes to the lower-frequency converter, which also applies the partial-periods method.
    /// </summary>
    private sealed class PickForecastMethodConverter : ISeriesConverter
    {
        private readonly ISeriesConverter m_toHigher;

        private readonly ISeriesConverter m_toLower;
        
        public PickForecastMethodConverter(
            ToHigherFrequencyConversionMethod toHigher,
            ToLowerFrequencyConversionMethod toLower,
            PartialPeriodsToLowerMethod partialPeriodsToLower)
        {
            // Both converters are created once when the list is built, so each Convert call only
            // has to choose between them.
            m_toHigher = SeriesListProcessorUtilities.CreateFrequencyConverter(toHigher);
            m_toLower = SeriesListProcessorUtilities.CreateFrequencyConverter(toLower, partialPeriodsToLower);
        }

        public Series Convert(Series series, SeriesCalendar outputCalendar)
        {
            if (series.Calendar.Frequency <= outputCalendar.Frequency)
            {
                return m_toHigher.Convert(series, outputCalendar);
            }

            return m_toLower.Convert(series, outputCalendar);
        }
    }

    /// <summary>
    /// Looks up the Unit and Currency attribute definitions once, then computes every result's
    /// attributes concurrently and completes when all of them are done.
    /// </summary>
    private Task CalculateSeriesMetaAttributes(
        ProcessorData data,
        CancellationToken cancellationToken)
    {
        var seriesUnit = m_attributeSource.AttributeCollection["Unit"];
        var seriesCurrency = m_attributeSource.AttributeCollection["Currency"];

        return Task.WhenAll(
            from result in data.Results
            select CalculateOneSeriesMetaAttributes(
                result,
                data.Frequency,
                seriesUnit,
                seriesCurrency,
                cancellationToken));
    }

    private async Task CalculateOneSeriesMetaAttributes(
        InternalProcessorResult result,
        SeriesCalendarFrequency frequency,
        DictionaryAttributeDefinition unitDefinition,
        DictionaryAttributeDefinition currencyDefinition,
        CancellationToken cancellationToken)
    {
        string? exchangeRateCurrency = null;

        // The target currency is written into the attributes only when a real conversion happens;
        // equal base and quote codes leave the currency unchanged.
        if (result.ExchangeRate is { } exchangeRateInformation &&
            exchangeRateInformation.Base.Code != exchangeRateInformation.Quote.Code)
        {
            exchangeRateCurrency = exchangeRateInformation.Quote.Code;
        }

        var metaAttributes = await CalculateMetaAttributes(
            result.Entity.MetaAttributes,
            exchangeRateCurrency,
            frequency,
            unitDefinition,
            currencyDefinition,
            m_dbLanguageAccessor,
            cancellationToken).ConfigureAwait(false);

        result.MetaAttributes = metaAttributes;
    }

    /// <summary>
    /// Copies the input attributes and sets Frequency to the output frequency, keeping the previous
    /// value as OriginalFrequency when it is not empty. When a currency is given, Currency is
    /// replaced the same way and the old value is kept as OriginalCurrency. DisplayUnit is added
    /// when one can be produced, and ForecastCutoffDate and Scale are removed. The copy is returned
    /// read-only.
    /// </summary>
    public static async Task<MetaAttributeCollection> CalculateMetaAttributes(
        MetaAttributeCollection input,
        string? currency,
        SeriesCalendarFrequency frequency,
        DictionaryAttributeDefinition seriesUnit,
        DictionaryAttributeDefinition seriesCurrency,
        IDbLanguageAccessor dbLanguageAccessor,
        CancellationToken cancellationToken)
    {
        var metaAttributes = new MetaAttributeCollection(input);

        // The original value must be read before SetValue overwrites it.
        metaAttributes.TryGetFirstValue("Frequency", out string? originalFrequency);
        metaAttributes.SetValue("Frequency", WellKnownAttributeNames.FrequencyToString(frequency));

        if (originalFrequency.IsNullOrEmpty() == false)
        {
            metaAttributes.Add("OriginalFrequency", originalFrequency);
        }

        if (currency is not null)
        {
            metaAttributes.TryGetFirstValue("Currency", out string? originalCurrency);
            metaAttributes.SetValue("Currency", currency);

            if (originalCurrency.IsNullOrEmpty() == false)
            {
                metaAttributes.Add("OriginalCurrency", originalCurrency);
            }
        }

        // The display unit is evaluated once for each available language from the unmodified
        // input, with the target currency passed in. If no translation object results, no
        // DisplayUnit attribute is added.
        if (await StringWithTranslation.CreateAsync(
                dbLanguageAccessor.AvailableLanguages(),
                language => EvaluateDisplayUnit(
                    input,
                    currency,
                    seriesUnit,
                    seriesCurrency,
                    language,
                    cancellationToken)).ConfigureAwait(false) is { } displayUnit)
        {
            metaAttributes.Add("DisplayUnit", displayUnit);
        }

        // not for calculated metaAttributes
        metaAttributes.Remove("ForecastCutoffDate");
        metaAttributes.Remove("Scale");

        return metaAttributes.MakeReadOnly();
    }

    /// <summary>
    /// Returns the display unit in one language and drops the flag that tells where the value came
    /// from.
    /// </summary>
    public static async ValueTask<string?> EvaluateDisplayUnit(
        MetaAttributeCollection metaAttributeCollection,
        string? currency,
        DictionaryAttributeDefinition seriesUnit,
        DictionaryAttributeDefinition seriesCurrency,
        Language? language,
        CancellationToken cancellationToken)
    {
        var (value, _) = await EvaluateDisplayUnitWithSource(
            metaAttributeCollection,
            currency,
            seriesUnit,
            seriesCurrency,
            language,
            cancellationToken).ConfigureAwait(false);

        return value;
    }

    /// <summary>
    /// Returns the display unit with all its translations and drops the source flag.
    /// </summary>
    public static async ValueTask<StringWithTranslation?> EvaluateDisplayUnit(
        MetaAttributeCollection metaAttributeCollection,
        string? currency,
        DictionaryAttributeDefinition seriesUnit,
        DictionaryAttributeDefinition seriesCurrency,
        CancellationToken cancellationToken)
    {
        var (value, _) = await EvaluateDisplayUnitWithSource(
            metaAttributeCollection,
            currency,
            seriesUnit,
            seriesCurrency,
            cancellationToken).ConfigureAwait(false);

        return value;
    }

    public static async ValueTask<(string? Value, bool FromAttributeValue)> EvaluateDisplayUnitWithSource(
        MetaAttributeCollection metaAttributeCollection,
        string? currency,
        DictionaryAttributeDefinition seriesUnit,
        DictionaryAttributeDefinition seriesCurrency,
        Language? language,
        CancellationToken cancellationToken)
    {
        var (value, fromAttributeValue) = await EvaluateDisplayUnitWithSource(
            metaAttributeCollection,
            currency,
            seriesUnit,
            seriesCurrency,
            cancellationToken).ConfigureAwait(false);

        // A null language falls back to the default Language value; a null display unit gives a
        // null string.
        return (value?.GetTranslation(language.GetValueOrDefault()), fromAttributeValue);
    }

    /// <summary>
    /// Returns (null, false) when there is no Unit attribute. Otherwise the unit's presentation
    /// text is used, and any currency placeholder in it is filled from the explicit currency, then
    /// the Currency attribute, then UnderlyingCurrency. The returned flag describes only the unit
    /// lookup, not the currency lookup.
    /// </summary>
    public static async ValueTask<(StringWithTranslation? Value, bool FromAttributeValue)> EvaluateDisplayUnitWithSource(
        MetaAttributeCollection metaAttributeCollection,
        string? currency,
        DictionaryAttributeDefinition seriesUnit,
        DictionaryAttributeDefinition seriesCurrency,
        CancellationToken cancellationToken)
    {
        metaAttributeCollection.TryGetFirstValue("Unit", out object? unit);
        if (unit == null)
        {
            return (null, false);
        }

        var (displayUnit, fromAttributeValue) = await seriesUnit.GetValuePresentationStringWithTranslationsWithSourceIndication(
            unit,
            CultureInfo.CurrentCulture,
            null,
            cancellationToken).ConfigureAwait(false);

        var displayUnitEnglish = displayUnit.English;
        // The check uses only the English text; the replacement below then applies to every
        // translation.
        if (displayUnitEnglish.Contains(WellKnownAttributeNames.CurrencyUnitDescription.English))
        {
            object? currencyToUse;
            if (currency is not null)
            {
                currencyToUse = currency;
            }
            else if (metaAttributeCollection.TryGetFirstValue("Currency", out currencyToUse) == false)
            {
                metaAttributeCollection.TryGetFirstValue(
                    "UnderlyingCurrency",
                    out currencyToUse);
            }

            if (currencyToUse != null)
            {
                var (currencyValue, _) = await seriesCurrency.GetValuePresentationStringWithTranslationsWithSourceIndication(
                    currencyToUse,
                    CultureInfo.CurrentCulture,
                    null,
                    cancellationToken).ConfigureAwait(false);

                // A unit that is exactly "Currency Units" becomes the currency's presentation
                // text. Any other unit keeps its wording, and the placeholder text is replaced by
                // the currency text in each translation.
                displayUnit = displayUnitEnglish == "Currency Units"
                    ? currencyValue
                    : StringWithTranslationUtilities.AggregateTranslations(displayUnit,
                        WellKnownAttributeNames.CurrencyUnitDescription,
                        currencyValue,
                        (du, cud, dc) => du.Replace(cud, dc));
            }
        }

        return (displayUnit, fromAttributeValue);
    }

    /// <summary>
    /// Auto and None must be resolved before this call; Legacy is given the same first-value
    /// converter as First.
    /// </summary>
    private static ISeriesConverter CreateCurrencyConverter(
        IExchangeRateInformation exchangeRateInfo,
        CurrencyConversionMethod method)
    {
        return method switch
        {
            CurrencyConversionMethod.Auto => throw new InvalidOperationException(
                "Auto currency conversion method should have been replaced"),
            CurrencyConversionMethod.None => throw new InvalidOperationException(
                "None currency converter should not even be created."),
            CurrencyConversionMethod.First => new FirstValueCurrencyConverter(exchangeRateInfo),
            CurrencyConversionMethod.Legacy => new FirstValueCurrencyConverter(exchangeRateInfo),
            CurrencyConversionMethod.First5DayMedian => new First5DayMedianValueCurrencyConverter(exchangeRateInfo),
            CurrencyConversionMethod.Last => new LastValueCurrencyConverter(exchangeRateInfo),
            CurrencyConversionMethod.Last5DayMedian => new Last5DayMedianValueCurrencyConverter(exchangeRateInfo),
            CurrencyConversionMethod.Average => new AverageValueCurrencyConverter(exchangeRateInfo),
            _ => throw new ArgumentOutOfRangeException(nameof(method), method, null)
        };
    }

    /// <summary>
    /// Callers must resolve None and Auto first, because both throw here.
    /// </summary>
    public static ISeriesConverter CreateMissingValueConverter(
        MissingValueMethod missingValueMethod)
    {
        return missingValueMethod switch
        {
            MissingValueMethod.None => throw new ArgumentException("We cannot create a missing value converter of type None! Check the SeriesListProcessor code!"),
            MissingValueMethod.Auto => throw new ArgumentException("We cannot create a missing value converter of type Auto! Check the SeriesListProcessor code!"),
            MissingValueMethod.PreviousValue => new MissingToPreviousValueConverter(),
            MissingValueMethod.NextValue => new MissingToNextValueConverter(),
            MissingValueMethod.ZeroValue => new MissingToZeroValueConverter(),
            MissingValueMethod.LinearInterpolation => new MissingToLinearInterpolationValueConverter(),
            _ => throw new ArgumentOutOfRangeException(nameof(missingValueMethod), missingValueMethod, "Unknown missing value method")
        };
    }

    /// <summary>
    /// Collects the series names used by every exchange rate, leaves out "usd" in any letter case,
    /// removes duplicates, and loads those entities. Loads that fail are reported to the error sink
    /// and dropped. The remaining entities are stored with unique titles, and the previous list is
    /// replaced.
    /// </summary>
    private async Task LoadExchangeRateEntities(
        ProcessorData data,
        CachePreference cachePreference,
        CancellationToken cancellationToken)
    {
        var rateEntityNames = data.Results.Select(r => r.ExchangeRate)
            .WhereNotNull()
            .SelectMany(x => x.UsedSeries)
            .Where(name => !String.Equals(name, "usd", StringComparison.OrdinalIgnoreCase))
            .Distinct();

        var results = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(
            rateEntityNames,
            new CalculationContext(cachePreference),
            cancellationToken: cancellationToken)).ConfigureAwait(false);

        var entities = results.Select(dr =>
            {
                if (dr.Result(out var entity, out var e))
                {
                    return entity;
                }

                m_errorSink.ReportError(e, "Could not download exchange rate entity.");
                return null;
            })
            .WhereNotNull()
            .ToList();

        var uniqueTitleResult = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
            "TimeSeries",
            entities.Select(e => e.MetaAttributes),
            cancellationToken: cancellationToken).ConfigureAwait(false);

        m_exchangeRateEntities = new List<ValueTuple<IEntity, string>>(entities.Count);
        // Titles are paired with entities by position, in the order the entities were loaded.
        m_exchangeRateEntities.AddRange(entities.Zip(uniqueTitleResult.UniqueTitles, ValueTuple.Create!));
    }

    /// <summary>
    /// Filled during Process; before that it is empty rather than throwing.
    /// </summary>
    public IReadOnlyDictionary<string, Series> ExchangeRateSeries => m_exchangeRateSeries;

    public IReadOnlyCollection<(IEntity Entity, string Title)> ExchangeRateEntities =>
        m_exchangeRateEntities ?? throw new InvalidOperationException("Must call Prepare first.");

    /// <summary>
    /// Results are exposed in the order the groups were encountered in Prepare.
    /// </summary>
    public IReadOnlyCollection<ProcessorResult> Results =>
        Data?.Results ?? throw new InvalidOperationException("Must call Prepare first.");

    private ProcessorData? Data { get; set; }

    /// <summary>
    /// Holds the inputs of one Prepare call. Its Results list is filled by
    /// BuildConversionSequenceMap and then updated in place by the later steps and by Process.
    /// </summary>
    private sealed record ProcessorData(
        SeriesListInputProperties InputProperties,
        SeriesCalendarFrequency Frequency,
        SeriesCalendarMergeMode CalendarMergeMode,
        string? Currency,
        GetExchangeRateInfo ExchangeRateInfo,
        Weekdays DayMask,
        PointInTime DataRangeStart,
        PointInTime DataRangeEnd)
    {
        public List<InternalProcessorResult> Results { get; } = new List<InternalProcessorResult>();
    }

    /// <summary>
    /// Adds the resolved exchange rate, which is needed internally but is not part of the public
    /// ProcessorResult.
    /// </summary>
    private sealed record InternalProcessorResult : ProcessorResult
    {
        public required IExchangeRateInformation? ExchangeRate { get; init; }
    }

    /// <summary>
    /// May return null, which means the series gets no currency conversion.
    /// </summary>
    public delegate Task<IExchangeRateInformation?> GetExchangeRateInfo(IEntity entity, string currency, CachePreference cachePreference, CancellationToken cancellationToken, CurrencyConversionMethod method);

    private readonly IEntityCatalog m_entityCatalog;

    private readonly ISeriesCatalog m_seriesCatalog;

    private readonly IErrorSink m_errorSink;

    private readonly ZallaRen.Communication.Entity.IDictionaryAttributeCollectionSource m_attributeSource;

    private readonly ZallaRen.Communication.Entity.ITitleGenerator m_titleGenerator;

    private readonly ZallaRen.Translations.IDbLanguageAccessor m_dbLanguageAccessor;

    private List<(IEntity Entity, string Title)>? m_exchangeRateEntities;

    /// <summary>
    /// Keyed by series primary name; a later rate with the same name overwrites an earlier one.
    /// </summary>
    private readonly Dictionary<string, Series> m_exchangeRateSeries = new();

    /// <summary>
    /// Caps both parallel conversion passes at one worker per processor.
    /// </summary>
    private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions() { MaxDegreeOfParallelism = Environment.ProcessorCount };

    private async Task DownloadAndPrepareExchangeRates(
        ProcessorData data,
        CachePreference cachePreference,
        CancellationToken cancellationToken)
    {
        // Only channels without a revision and with a primary name are used. DistinctBy keeps the
        // first channel for each name, and its forecast settings are the ones applied.
        var inputLookup = data.InputProperties.Channels
            .Where(c => c is { Revision: null, PrimaryName: not null })
            .DistinctBy(c => c.PrimaryName!)
            .ToDictionary(c => c.PrimaryName!, c => c.Forecast);

        // Applies the forecast of a channel with the same primary name to a rate series. A series
        // that is null or unnamed becomes null, and a series without a matching forecast is
        // returned unchanged.
        Series? LookupForecast(Series? series)
        {
            if (series?.PrimaryName is null)
            {
                return null;
            }

            return
                inputLookup.TryGetValue(series.PrimaryName, out var forecast) && forecast.HasForecasts
                    ? new ForecastConverter(forecast).Convert(series, series.Calendar)
                    : series;
        }

        // Rates are prepared one at a time, in result order.
        foreach (var info in data.Results.Select(r => r.ExchangeRate).WhereNotNull())
        {
            try
            {
                await info.Prepare(
                    m_seriesCatalog,
                    LookupForecast,
                    cachePreference,
                    cancellationToken).ConfigureAwait(false);

                // Both sides of the rate are published when they have a name, so callers can find
                // them by primary name.
                if (info.BaseExchangeRateSeries?.PrimaryName != null)
                {
                    m_exchangeRateSeries[info.BaseExchangeRateSeries.PrimaryName] = info.BaseExchangeRateSeries;
                }

                if (info.QuoteExchangeRateSeries?.PrimaryName != null)
                {
                    m_exchangeRateSeries[info.QuoteExchangeRateSeries.PrimaryName] = info.QuoteExchangeRateSeries;
                }
            }
            catch (Communication.Download.DownloadException e)
            {
                m_errorSink.ReportError(
                    e,
                    "Could not download exchange rate for '{0}/{1}'",
                    info.Base.Code,
                    info.Quote.Code);
            }
        }
    }
}

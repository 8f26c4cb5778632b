/*
 * Runs X-13 seasonal adjustment on each channel of the input lists and produces the adjusted
 * series, plus optional trend, seasonal and irregular component series. During announcement, the
 * per-channel settings gathered in a concurrent bag are grouped by source list and output list,
 * and then stored as list results in source-channel order. The download step loads holiday series
 * from the series catalog and turns them into regressor vectors. The calculation step builds a
 * specification and tries the local result cache, then the server cache, and otherwise runs the
 * X13 runner. Cacheable results are then written back to the local cache. Per-channel HTML reports
 * are merged by an aggregator.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;

public sealed class SeasonalAdjustmentX13Analysis
    : CalculatorWithChannelsBase<SeasonalAdjustmentX13Properties, SeasonalAdjustmentX13ChannelProperties, SeasonalAdjustmentX13CalculationTask>
{
    public const int CacheFormatVersion = 1;

    private readonly IFileAccessor m_fileAccessor;
    private readonly ITemporaryFileManager m_temporaryFileManager;
    private readonly ISeriesCatalog m_seriesCatalog;
    private readonly IWebConnector m_webConnector;
    /// <summary>
    /// Executes a built specification and returns the adjusted values, the component values, a
    /// report and a cacheability flag.
    /// </summary>
    private readonly X13Runner m_runner;
    /// <summary>
    /// Local result cache keyed by the specification hash. Each entry also keeps the full
    /// specification text, so a hash match can be confirmed.
    /// </summary>
    private readonly AnalysisResultCache m_analysisResultCache;
    private readonly IUsageCounter m_usageCounter;

    public SeasonalAdjustmentX13Analysis(
        IConverter converter,
        ILogger logger,
        IUsageCounter usageCounter,
        IFileAccessor fileAccessor,
        ITemporaryFileManager temporaryFileManager,
        ISeriesCatalog seriesCatalog,
        IWebConnector webConnector,
        RecordFactory recordFactory,
        Func<SeasonalAdjustmentX13CalculationTask> taskFunc,
        X13Runner runner,
        AnalysisResultCache analysisResultCache)
        : base(converter, logger, recordFactory, taskFunc)
    {
        m_usageCounter = usageCounter;
        m_fileAccessor = fileAccessor;
        m_temporaryFileManager = temporaryFileManager;
        m_seriesCatalog = seriesCatalog;
        m_webConnector = webConnector;
        m_runner = runner;
        m_analysisResultCache = analysisResultCache;

        // Counts one usage per constructed analysis instance.
        m_usageCounter.Increment("Framework.Analysis.SeasonalAdjustment.x13");
    }

    public override IAnalysisInformation AnalysisInformation => SeasonalAdjustmentX13AnalysisInformation;
    /// <summary>
    /// A single shared information instance, which the instance property above also returns.
    /// </summary>
    public static SeasonalAdjustmentX13AnalysisInformation SeasonalAdjustmentX13AnalysisInformation { get; } = new();

    public override async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
    {
        // Output list results are stored only after the base announcement succeeds. Otherwise
        // false is returned and the result is left untouched.
        if (await base.DoAnnounce(coordinator, taskId, analysisProperties, inputData, result).ConfigureAwait(false))
        {
            // The cast relies on CopyLists having set InternalSettings to a bag of
            // X13ListSettings. The bag has no order, so grouping and sorting below are what make
            // the output deterministic.
            foreach (var listGroup in ((ConcurrentBag<X13ListSettings>)result.InternalSettings).GroupBy(l => l.SourceListId))
            {
                var sourceList = result.Lists.ListFromListId(listGroup.Key);
                var sourceListDescription = sourceList.Description;

                foreach (var group in listGroup.GroupBy(l => l.ListId))
                {
                    // Each setting is paired with the position of its source channel in the source
                    // list and sorted by that position. For example, settings for source channels
                    // at positions 2 and 0 come out as 0, then 2. Channel metadata is taken from
                    // the same position, so ids and metadata stay aligned.
                    var orderdChannelMetadata = group
                        .Select(l => (Setting: l, Index: sourceList.ChannelIds.IndexOf(l.SourceChannelId)))
                        .OrderBy(v => v.Index)
                        .Select(v => (v.Setting.ChannelId, ChannelMetadata: sourceList.ListMeta.Items[v.Index]))
                        .ToList();

                    // The new list reuses the source list's description and its metadata, with the
                    // channel metadata replaced by the reordered entries.
                    result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(
                        group.Key,
                        sourceListDescription,
                        false,
                        orderdChannelMetadata.Select(c => c.ChannelId).ToList(),
                        new ListMetadata(sourceList.ListMeta, orderdChannelMetadata.Select(v => v.ChannelMetadata).ToList(), null)));
                }
            }

            return true;
        }

        return false;
    }

    protected override void CopyLists(CalculationResult inputData, CalculationResult result)
    {
        base.CopyLists(inputData, result);

        // A fresh concurrent bag is created per result because calculations run concurrently, so
        // settings for several channels may be added at once.
        result.InternalSettings = new ConcurrentBag<X13ListSettings>();
    }

    protected override bool UseConcurrentCalculations => true;
    protected override bool StoreChannelPropertiesInInternalSettings => true;

    protected override SeasonalAdjustmentX13ChannelProperties LoadChannelPropertiesAndStoreSettings(CalculationResult result, AnalysisProperties analysisProperties, ChannelCalculationResult channel)
    {
        var channelProperties = base.LoadChannelPropertiesAndStoreSettings(result, analysisProperties, channel);

        // An Auto method raises the document version needed to read the result.
        if (channelProperties.Method == SeasonalAdjustmentX13Method.Auto)
        {
            result.RequiredVersion = DocumentUpgrade.AutoX13AdjustmentVersion;
        }

        // Requesting seasonal or irregular components sets a different required version. When both
        // conditions hold, this later assignment overrides the Auto one.
        if (channelProperties.Method != SeasonalAdjustmentX13Method.None)
        {
            if (channelProperties.CalculateSeasonalComponent || channelProperties.CalculateIrregularComponent)
            {
                result.RequiredVersion = DocumentUpgrade.SeasonalAndIrregularAdjustmentVersion;
            }
        }

        return channelProperties;
    }

    protected override bool SupportsAsyncCalculation => true;

    protected override async Task<bool> CalculateTaskAsync(
        SeasonalAdjustmentX13CalculationTask calculationTask,
        IProgressReportTracker progressReporter,
        CancellationToken cancellationToken)
    {
        var inputSeries = calculationTask.InputCalculationResult.Series;
        var inputErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;

        var method = calculationTask.ChannelProperties.Method;
        // None passes the input through unchanged, including its error, and creates no report.
        if (method == SeasonalAdjustmentX13Method.None)
        {
            // Copy input to output result
            calculationTask.OutputCalculationResult.Series = inputSeries;
            calculationTask.OutputCalculationResult.ErrorMessage = inputErrorMessage;
            return true;  // No calculation performed
        }

        // Auto resolves to the configured default here. ChannelProperties.Method still reads Auto,
        // which the skip check and the specification rely on.
        if (method == SeasonalAdjustmentX13Method.Auto)
        {
            method = calculationTask.ChannelProperties.DefaultMethod;
        }

        // An input error takes precedence over one already on the output. It is copied to every
        // component result present, with a report flagged as erroneous. True is returned because
        // the channel was handled.
        var error = inputErrorMessage ?? calculationTask.OutputCalculationResult.ErrorMessage;
        if (error != null)
        {
            calculationTask.OutputCalculationResult.ErrorMessage = error;
            if (calculationTask.TrendCalculationResult != null)
            {
                calculationTask.TrendCalculationResult.ErrorMessage = error;
            }
            if (calculationTask.SeasonalComponentCalculationResult != null)
            {
                calculationTask.SeasonalComponentCalculationResult.ErrorMessage = error;
            }
            if (calculationTask.IrregularComponentCalculationResult != null)
            {
                calculationTask.IrregularComponentCalculationResult.ErrorMessage = error;
            }
            calculationTask.PartialHtmlReport = new X13PartialHtmlReport(calculationTask.OutputCalculationResult.Description, errorMessage: error) { HasErrors = true };
            return true;
        }

        // When no adjustment should be done, the input is passed through. The report is still
        // flagged with errors and carries the reason. The Auto-specific reason is used only when
        // the method is Auto and that reason is non-empty.
        if (!ShouldDoAdjustment(calculationTask.ChannelProperties, inputSeries?.MetaAttributes))
        {
            var reason = calculationTask.ChannelProperties.Method == SeasonalAdjustmentX13Method.Auto
                         && !string.IsNullOrEmpty(calculationTask.ChannelProperties.ReasonForNoAutoCalculation)
                             ? calculationTask.ChannelProperties.ReasonForNoAutoCalculation
                             : "The series is already adjusted";
            calculationTask.PartialHtmlReport = new X13PartialHtmlReport(calculationTask.OutputCalculationResult.Description, reason) { HasErrors = true };
            calculationTask.OutputCalculationResult.Series = inputSeries;
            calculationTask.OutputCalculationResult.ErrorMessage = inputErrorMessage;
            return true;
        }

        // Only X11 and SEATS are valid at this point. A default method of None or Auto throws
        // here, outside the try below, so component results get no error message in that case.
        var adjustmentMethod = method switch
        {
            SeasonalAdjustmentX13Method.X11 => X13Method.X11,
            SeasonalAdjustmentX13Method.SEATS => X13Method.SEATS,
            _ => throw new InvalidOperationException("Unknown calculation method for seasonal adjustment: " + method)
        };

        // The cache is consulted before running X-13. Both steps receive the progress reporter's
        // token rather than the method parameter.
        try
        {
            var spec = BuildSpecification(calculationTask, adjustmentMethod);
            if (await TryLoadResultFromCache(calculationTask, spec, progressReporter.CancellationToken).ConfigureAwait(false))
            {
                return true;
            }

            return await CalculateSeasonalAdjustment(calculationTask, spec, progressReporter.CancellationToken).ConfigureAwait(false);
        }
        catch (InvalidOperationException ex)
        {
            // An InvalidOperationException from building, cache lookup or the run marks each
            // present component with its message and is then rethrown. The output result is not
            // marked here.
            if (calculationTask.TrendCalculationResult != null)
            {
                calculationTask.TrendCalculationResult.ErrorMessage = ex.Message;
            }
            if (calculationTask.SeasonalComponentCalculationResult != null)
            {
                calculationTask.SeasonalComponentCalculationResult.ErrorMessage = ex.Message;
            }
            if (calculationTask.IrregularComponentCalculationResult != null)
            {
                calculationTask.IrregularComponentCalculationResult.ErrorMessage = ex.Message;
            }
            throw;
        }
    }

    protected override async Task DownloadAsync(
        SeasonalAdjustmentX13CalculationTask calculationTask,
        CachePreference cachePreference,
        CancellationToken cancellationToken)
    {
        // Holiday regressors are loaded only when a holiday type is selected, the channel has no
        // error, the input series exists, and a holiday table is available.
        if (string.IsNullOrEmpty(calculationTask.ChannelProperties.HolidayType))
        {
            return;
        }

        if (calculationTask.InputCalculationResult.ErrorMessage != null ||
            calculationTask.OutputCalculationResult.ErrorMessage != null ||
            calculationTask.InputCalculationResult.Series is null)
        {
            return;
        }

        var holidayInformation = calculationTask.ChannelProperties.Holidays;
        if (holidayInformation is null)
        {
            return;
        }

        // First throws InvalidOperationException if no holiday entry has the selected id.
        var holidaySeriesNames = holidayInformation.First(h => h.Id == calculationTask.ChannelProperties.HolidayType).Series;
        calculationTask.HolidayRegressors = await GetHolidayVector(calculationTask.InputCalculationResult.Series, holidaySeriesNames, cachePreference, cancellationToken).ConfigureAwait(false);
    }

    private Task<HolidayRegressor[]> GetHolidayVector(Series series, IReadOnlyList<string> holidaySeriesNames, CachePreference cachePreference, CancellationToken cancellationToken)
    {
        // Each catalog load task is mapped, by its index, to a regressor named after the loaded
        // series. Task.WhenAll keeps the order of the requested names. A failed load becomes a
        // DownloadException that names the holiday series at the same index.
        return Task.WhenAll(m_seriesCatalog.LoadSeriesAsync(holidaySeriesNames, new CalculationContext(cachePreference), cancellationToken).Select(async (task, i) =>
        {
            var seriesResult = (await task.ConfigureAwait(false)).Result(ex => new DownloadException("Failed to download holiday series + '" + holidaySeriesNames[i] + "': " + ex.Message));
            return new HolidayRegressor(seriesResult.Name, GetHolidayVector(series, seriesResult));
        }));
    }

    /// <summary>
    /// Builds one regressor value per series period. Each value is the holiday count of the period,
    /// divided by the holiday count of the year it falls in, minus the average share of that
    /// position within the year. For example, a March with 1 of the year's 2 holidays gives 0.5
    /// minus the mean entry for March.
    /// </summary>
    public static Vector GetHolidayVector(Series series, Series holidaySeries)
    {
        // The mean is a vector with one share per period of the year, summing to 1.
        var mean = CalculateHolidayMean(holidaySeries, series.Calendar);

        // The yearly calendar starts at the first observation and spans enough years to cover the
        // observations plus three. For example, 30 monthly observations with 12 per year give
        // ceil(2.5) + 3 = 6 years.
        var yearlyCalendar = CreateYearlyCalendar();
        // Yearly holiday totals, extended by their own three-year margin.
        var yearlyHolidaySeries = AggregateHolidaySeries(holidaySeries, yearlyCalendar, yearlyCalendar.StartIndex, yearlyCalendar.Count);
        // Per-period holiday counts for the observations, plus three years of extra periods, so
        // the regressor also covers a three-year forecast.
        var holidayRegressors = AggregateHolidaySeries(holidaySeries, series.Calendar, series.Observations.StartIndex, series.Observations.Count);

        var index = 0;
        // Walks the years in order and, for each year, the number of series periods it spans. The
        // running index therefore moves through the per-period counts one year at a time.
        for (var i = yearlyCalendar.StartIndex; i < yearlyCalendar.StartIndex + yearlyCalendar.Count; ++i)
        {
            var subCount = series.Calendar.GetRangeOfOtherSeries(yearlyCalendar, i).Count;
            for (var j = 0; j < subCount;)
            {
                // Once every regressor entry has been filled, the inner loop stops. The remaining
                // years then end immediately.
                if (index >= holidayRegressors.Count)
                {
                    break;
                }
                // A year with a zero total is skipped in the division, which avoids dividing by
                // zero. The mean share is still subtracted.
                if ((int)yearlyHolidaySeries[i] != 0)
                {
                    holidayRegressors[index] /= yearlyHolidaySeries[i];
                }
                // The mean entry is chosen by the running index modulo the number of periods per
                // year.
                holidayRegressors[index] -= mean[index % mean.Count];

                ++j;
                ++index;
            }
        }

        return holidayRegressors;

        SeriesCalendar CreateYearlyCalendar()
        {
            var observationPerYear = (int)series.Calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Yearly);
            var aggregatedYearlySeriesCount = (int)Math.Ceiling(series.Observations.Count / (double)observationPerYear) + 3;
            return new SeriesCalendar(SeriesCalendarFrequency.Yearly, Weekdays.All, series.Calendar.GetTimeFromIndex(series.Observations.StartIndex), 0, aggregatedYearlySeriesCount, null);
        }
    }

    /// <summary>
    /// Counts true holiday observations for each period of the given calendar, starting at
    /// startIndex. The count is extended by three years' worth of periods. For example, 30 monthly
    /// periods become 30 + 36 = 66 entries.
    /// </summary>
    public static Vector AggregateHolidaySeries(Series holidays, SeriesCalendar calendar, int startIndex, int count)
    {
        var adjustedCount = count + AdjustLengthToCoverThreeYearForecast();

        var aggregatedHolidaySeries = new Vector(adjustedCount);
        var index = 0;
        for (var t = startIndex; t < startIndex + adjustedCount; ++t)
        {
            aggregatedHolidaySeries[index] = GetHolidayTrueCount(holidays, calendar, t);
            ++index;
        }

        return aggregatedHolidaySeries;

        int AdjustLengthToCoverThreeYearForecast()
        {
            return 3 * (int)calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Yearly);
        }

    }

    /// <summary>
    /// Sums holiday counts for each position within the year over the whole span of the holiday
    /// series, then divides by the grand total. For example, 10 January and 30 December holidays
    /// give January 0.25 and December 0.75.
    /// </summary>
    public static Vector CalculateHolidayMean(Series holidays, SeriesCalendar calendar)
    {
        var calendarForAggregation = CreateCalendarSpanningHolidaysInGivenFrequency();

        var mean = new Vector(ObservationsPerYear());
        for (var t = calendarForAggregation.StartIndex; t < calendarForAggregation.Count; ++t)
        {
            SeriesCalendar.GetOrdinalWithinYear(calendarForAggregation.GetTimeFromIndex(t), calendarForAggregation.Frequency, out _, out var ordinal);
            mean[ordinal] += GetHolidayTrueCount(holidays, calendarForAggregation, t);
        }

        mean /= mean.Sum();
        return mean;

        SeriesCalendar CreateCalendarSpanningHolidaysInGivenFrequency()
        {
            // The number of target periods is the holiday observation count divided by holiday
            // observations per target period, rounded up. For example, 100 observations at 7 per
            // period give ceil(14.29) = 15 periods.
            var numberOfHolidaysInFrequency = holidays.Calendar.GetObservationCountInOtherFrequency(calendar.Frequency);
            var count = (int)Math.Ceiling((holidays.Calendar.Count / numberOfHolidaysInFrequency));
            return new SeriesCalendar(calendar.Frequency, Weekdays.All, holidays.Calendar.StartDate, 0, count, null);
        }

        int ObservationsPerYear()
        {
            return (int)calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Yearly);
        }
    }

    /// <summary>
    /// Counts the holiday observations in the range the given period covers that
    /// FormulaFunctions.IsTrue treats as true.
    /// </summary>
    private static int GetHolidayTrueCount(Series holidays, SeriesCalendar otherCalendar, int calendarIndex)
    {
        var count = 0;

        var (startIndex, rangeCount) = holidays.Calendar.GetRangeOfOtherSeries(otherCalendar, calendarIndex);
        for (var i = startIndex; i < startIndex + rangeCount; ++i)
        {
            count += FormulaFunctions.IsTrue(holidays.Observations[i]) ? 1 : 0;
        }

        return count;
    }

    /// <summary>
    /// The checks run in order. Missing metadata means no adjustment, so a null input series is
    /// never adjusted. A non-conditional channel always adjusts. Auto with a stored reason never
    /// adjusts. Otherwise the series is adjusted only if neither seasonal-adjustment attribute is
    /// present.
    /// </summary>
    public static bool ShouldDoAdjustment(SeasonalAdjustmentX13ChannelProperties channelProperties, MetaAttributeCollection? metaAttributes)
    {
        if (metaAttributes is null)
        {
            return false;
        }

        if (!channelProperties.IsConditional)
        {
            return true;
        }

        if (channelProperties.Method == SeasonalAdjustmentX13Method.Auto && !string.IsNullOrEmpty(channelProperties.ReasonForNoAutoCalculation))
        {
            return false;
        }

        return !metaAttributes.ContainsAny("SeasonAdj") && !metaAttributes.ContainsAny("AnalysisSeasonalAdjustment");
    }

    protected override bool CreatesNewCalendar => true;

    /// <summary>
    /// Runs X-13 and fills each component result that exists. It then caches the outcome and
    /// reports whether the run was not cancelled.
    /// </summary>
    private async Task<bool> CalculateSeasonalAdjustment(SeasonalAdjustmentX13CalculationTask calculationTask, X13Specification spec, CancellationToken cancellationToken)
    {
        var inputSeries = calculationTask.InputCalculationResult.Series;

        try
        {
            var resultX13 = await m_runner.DoCalculation(spec, cancellationToken).ConfigureAwait(false);
            SetCalculationResult(calculationTask.OutputCalculationResult, resultX13.AdjustedValues, "Seasonal adjustment", inputSeries?.PrimaryName);
            SetCalculationResult(calculationTask.TrendCalculationResult, resultX13.TrendValues, "Trend series", null);
            SetCalculationResult(calculationTask.SeasonalComponentCalculationResult, resultX13.SeasonalComponentValues, "Seasonal component", null);
            SetCalculationResult(calculationTask.IrregularComponentCalculationResult, resultX13.IrregularComponentValues, "Irregular component", null);
            calculationTask.PartialHtmlReport = resultX13.Report;
            calculationTask.IsCacheable = resultX13.IsCacheable;

            // A result series is built only when the input, the values and the channel metadata
            // all exist. Otherwise the report explains the failure. If the report has no path but
            // has an error message, that message goes to both this component and the main output.
            // If not, a generic per-component message is written to both the component and the
            // report.
            void SetCalculationResult(ChannelCalculationResult? resultChannel, ObservationValueCollection? values, string errorName, string? primaryName)
            {
                if (resultChannel is null)
                {
                    return;
                }

                if (inputSeries != null && values != null && resultChannel.MetaAttributes != null)
                {
                    resultChannel.Series = new Series(inputSeries.Name, primaryName, values, inputSeries.Calendar, resultChannel.MetaAttributes, null);
                }
                else if (resultX13.Report != null)
                {
                    if (resultX13.Report.Path is null && !string.IsNullOrEmpty(resultX13.Report.ErrorMessage))
                    {
                        resultChannel.ErrorMessage = calculationTask.OutputCalculationResult.ErrorMessage = resultX13.Report.ErrorMessage;
                    }
                    else
                    {
                        resultX13.Report.ErrorMessage = resultChannel.ErrorMessage = $"{errorName} could not be calculated. See report for this series.";
                    }

                    resultX13.Report.HasErrors = true;
                }
            }
        }
        catch (AggregateException ex)
        {
            // Cancellation returns false before anything is cached.
            if (ex.IsOperationCanceled())
            {
                return false;
            }

            // The message of the single inner exception, when there is only one, is copied to all
            // present results and to a fresh error report, and the error is logged.
            var errorMessage = ex.UnwrapIfSingle().Message;
            calculationTask.OutputCalculationResult.ErrorMessage = errorMessage;
            if (calculationTask.TrendCalculationResult != null)
            {
                calculationTask.TrendCalculationResult.ErrorMessage = errorMessage;
            }
            if (calculationTask.SeasonalComponentCalculationResult != null)
            {
                calculationTask.SeasonalComponentCalculationResult.ErrorMessage = errorMessage;
            }
            if (calculationTask.IrregularComponentCalculationResult != null)
            {
                calculationTask.IrregularComponentCalculationResult.ErrorMessage = errorMessage;
            }
            calculationTask.PartialHtmlReport = new X13PartialHtmlReport(calculationTask.OutputCalculationResult.Description, errorMessage: errorMessage);
            Logger.LogError(ex, "Error in Seasonal adjustment X-13");
        }

        // Reached after success and after non-cancellation failures. Storing happens only if
        // IsCacheable was set, which after a run comes from the runner's result.
        TryCacheResult(calculationTask, spec);

        // Returns false when cancellation was requested, even if the run completed without an
        // exception.
        return !cancellationToken.IsCancellationRequested;
    }

    protected override (Lazy<Task<string>>, IDisposable) GenerateHtmlReport(IEnumerable<IPartialHtmlReport> reports)
    {
        var reportList = reports.ToList();

        // With no reports there is nothing to show. Otherwise the aggregator builds its index
        // lazily on first access. It is also returned as the disposable, so the caller can release
        // what it holds.
        switch (reportList.Count)
        {
            case 0:
                return (null, null);
            default:
                var reportAggregator = new X13HtmlReportAggregator(m_fileAccessor, m_temporaryFileManager, reportList);
                return (new Lazy<Task<string>>(reportAggregator.GenerateIndex), reportAggregator);
        }
    }

    /// <summary>
    /// Tries the local cache first, then the server. Returns true only when the results have been
    /// filled from a cached entry.
    /// </summary>
    private async Task<bool> TryLoadResultFromCache(SeasonalAdjustmentX13CalculationTask task, X13Specification spec, CancellationToken cancellationToken)
    {
        var inputSeries = task.InputCalculationResult.Series;
        if (inputSeries is null)
        {
            return false;
        }

        bool foundLocalCache;
        X13CachedResult? cachedAnalysis;
        if (m_analysisResultCache.TryGetItem(spec.Hash, out cachedAnalysis))
        {
            // A hash match alone is not trusted. The full specification text must match, and
            // mismatches are counted as false positives.
            if (spec.Spec == cachedAnalysis.Properties)
            {
                foundLocalCache = true;
                m_usageCounter.Increment("Framework.Analysis.SeasonalAdjustment.x13.Cache.Read");
                m_analysisResultCache.MarkItemUsed(spec.Hash);
            }
            else
            {
                foundLocalCache = false; //Output is run-dependent (_e.g._ filenames); fallback to global
                m_usageCounter.Increment("Framework.Analysis.SeasonalAdjustment.X13.Cache.FalsePositive");
            }
        }
        else
        {
            foundLocalCache = false; //Not in local cache; fallback to global cache
        }

        if (!foundLocalCache)
        {
            // The server entry is checked against the output-invariant specification text, because
            // run-dependent parts of the full specification would never match.
            cachedAnalysis = await TryLoadFromServerCache(spec, cancellationToken).ConfigureAwait(false);
            if (cachedAnalysis is null)
            {
                return false;
            }

            if (cachedAnalysis.Properties != spec.SpecOutputInvariant)
            {
                m_usageCounter.Increment("Framework.Analysis.SeasonalAdjustment.X13.ServerCache.FalsePositive");
                return false; //Locally-invariant version of spec did not match; report unknown
            }

            m_usageCounter.Increment("Framework.Analysis.SeasonalAdjustment.X13.ServerCache.Read");
        }

        SetResults(task.OutputCalculationResult, cachedAnalysis.OutputError, cachedAnalysis.OutputSeries);
        SetResults(task.TrendCalculationResult, cachedAnalysis.TrendError, cachedAnalysis.TrendSeries);
        SetResults(task.SeasonalComponentCalculationResult, cachedAnalysis.SeasonalComponentTrendError, cachedAnalysis.SeasonalComponentTrendSeries);
        SetResults(task.IrregularComponentCalculationResult, cachedAnalysis.IrregularComponentTrendError, cachedAnalysis.IrregularComponentTrendSeries);
        task.PartialHtmlReport = new CachedX13PartialHtmlReport(task.InputCalculationResult.Description, m_fileAccessor, cachedAnalysis.Report, m_temporaryFileManager.GenerateTemporaryDirectoryPath());

        // A server hit is forced cacheable and stored locally under the full specification. A
        // later local lookup then matches on the full text.
        if (!foundLocalCache)
        {
            task.IsCacheable = true; //We'll want to write it to our local cache
            TryCacheResult(task, spec);
        }

        return true;

        // A blank or whitespace error counts as no error. A series is rebuilt from the cache only
        // when the result has metadata, using the input's names and calendar.
        void SetResults(ChannelCalculationResult? result, string? errorMessage, CachedSeries series)
        {
            if (result is null)
            {
                return;
            }

            result.ErrorMessage = string.IsNullOrWhiteSpace(errorMessage) ? null : errorMessage;
            if (result.MetaAttributes is not null)
            {
                result.Series = series.ToSeries(inputSeries.Name, inputSeries.PrimaryName, inputSeries.Calendar, result.MetaAttributes);
            }
        }
    }

    /// <summary>
    /// A request needs both the input series and its primary name. The query sends the escaped JSON
    /// cache parameters together with the output-invariant hash.
    /// </summary>
    private async Task<X13CachedResult?> TryLoadFromServerCache(X13Specification spec, CancellationToken cancellationToken)
    {
        if (spec.Series is null)
        {
            return null;
        }

        var primName = X13Runner.GetSeriesPrimName(spec.Series);
        if (primName is null)
        {
            return null;
        }

        try
        {
            var escapedParameters = X13Runner.GetJsonCacheParameter(spec);
            var dataHash = spec.HashOutputInvariant;
            var url = $"CalculationCache/fetch?code={primName}&type=X13&parameters={Uri.EscapeDataString(escapedParameters)}&data_hash={dataHash}";

            Logger.LogDebug($"Asking server for cached X13 calculation: {url}");
            using var result = await m_webConnector.DownloadJsonAsync(url, JsonRequestData.Get(null), cancellationToken).ConfigureAwait(false);
            // Any status other than OK is treated as a cache miss.
            if (result.StatusCode != HttpStatusCode.OK)
            {
                Logger.LogDebug($"No server cached X13 calculation for {primName}. Status {result.StatusCode} {result.ErrorText}");
                return null;
            }

            return await JsonSerializer.DeserializeAsync<X13CachedResult>(result.ResponseStream(), JsonSerializerOptions.Web, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Failed to load X13 cache from server");
            return null;
        }
    }

    /// <summary>
    /// Stores a snapshot of all four results and the serialized report under the specification
    /// hash. The full specification text is kept for later comparison, and absent components are
    /// stored from null series.
    /// </summary>
    private void TryCacheResult(SeasonalAdjustmentX13CalculationTask task, X13Specification spec)
    {
        if (!task.IsCacheable)
        {
            return;
        }

        var cachedAnalysis = new X13CachedResult(
            spec.Spec,
            new CachedSeries(task.OutputCalculationResult.Series),
            task.OutputCalculationResult.ErrorMessage,
            new CachedSeries(task.TrendCalculationResult?.Series),
            new CachedSeries(task.SeasonalComponentCalculationResult?.Series),
            new CachedSeries(task.IrregularComponentCalculationResult?.Series),
            task.TrendCalculationResult?.ErrorMessage,
            task.SeasonalComponentCalculationResult?.ErrorMessage,
            task.IrregularComponentCalculationResult?.ErrorMessage,
            CachedX13PartialHtmlReport.SerializeReportToCache(task.PartialHtmlReport));

        m_usageCounter.Increment("Framework.Analysis.SeasonalAdjustment.x13.Cache.Write");
        m_analysisResultCache.StoreItem(spec.Hash, cachedAnalysis);
    }

    /// <summary>
    /// Maps the task and channel options onto an X-13 specification. SEATS always uses automatic
    /// ARIMA, while X11 uses it only when configured. Component series are requested exactly for
    /// the component results that exist. Holidays come from the download step and stay null when
    /// that step was skipped.
    /// </summary>
    internal static X13Specification BuildSpecification(SeasonalAdjustmentX13CalculationTask calculationTask, X13Method adjustmentMethod)
    {
        var autoARIMA = adjustmentMethod == X13Method.SEATS || calculationTask.ChannelProperties.UseARIMA;

        return new X13Specification
        {
            Title = calculationTask.InputCalculationResult.Description,
            Series = calculationTask.InputCalculationResult.Series,
            InputChannelId = calculationTask.InputCalculationResult.Id,
            AdjustmentMethod = adjustmentMethod,
            IsAdjustmentMethodAuto = calculationTask.ChannelProperties.Method == SeasonalAdjustmentX13Method.Auto,
            GenerateTrendSeries = calculationTask.TrendCalculationResult != null,
            GenerateSeasonalComponentSeries = calculationTask.SeasonalComponentCalculationResult != null,
            GenerateIrregularComponentSeries = calculationTask.IrregularComponentCalculationResult != null,

            AutoARIMA = autoARIMA,
            AutoTradingDay = calculationTask.ChannelProperties.UseTradingDayDetection,
            AutoEaster = calculationTask.ChannelProperties.UseEasterDetection,
            AutoOutlier = calculationTask.ChannelProperties.UseAutoDetectOutlier,
            ConstantRegression = calculationTask.ChannelProperties.UseConstantRegression,
            IsStockSeries = calculationTask.ChannelProperties.IsStockSeries,
            Holidays = calculationTask.HolidayRegressors
        };
    }
}

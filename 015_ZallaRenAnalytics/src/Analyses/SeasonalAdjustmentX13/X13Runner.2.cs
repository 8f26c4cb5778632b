/*
 * Runs a seasonal adjustment by writing a spec file into a fresh temporary directory, launching an
 * external executable on that directory and parsing its tab-separated output files into
 * observation collections. DoCalculation validates and, if needed, trims the input series. It then
 * waits on a process-wide semaphore, runs the executable under the caller's token linked with a
 * fixed timeout, and returns an X13Result with a report or a failure message. TestSettings reads
 * hint JSON from the series, then calls DoCalculation repeatedly with fewer automatic options
 * until one run succeeds, and returns the settings, hashes and a cached result. The executable
 * path is resolved once and shared by every instance, and usage and performance reports go to
 * optional reporters when these are set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Numerics;
using ZallaRen.Communication;
using ZallaRen.Communication.AccountInformation;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.PerformanceReporting;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using Unity;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;

public sealed class X13Runner
{
    /// <summary>
    /// Shared by all instances, so it caps concurrent external runs across the process at processor
    /// count minus one, never below one; for example, 8 processors allow 7 runs at once and 1
    /// processor allows 1.
    /// </summary>
    private static readonly SemaphoreSlim SemaphoreWork =
        new SemaphoreSlim(Math.Max(1, Environment.ProcessorCount - 1));

    /// <summary>
    /// In milliseconds, as taken by the CancellationTokenSource constructor below, so each run is
    /// cancelled after 120 seconds.
    /// </summary>
    private const int X13RunTimeout = 120000;

    private readonly IFileAccessor                                m_fileAccessor;
    private readonly IX13Invoker                                  m_invoker;
    private readonly ILogger                                      m_logger;
    private readonly ITemporaryFileManager                        m_temporaryFileManager;

    public X13Runner(ITemporaryFileManager temporaryFileManager, IFileAccessor fileAccessor, IX13Invoker invoker,
                     ILogger               logger)
    {
        m_temporaryFileManager = temporaryFileManager;
        m_fileAccessor         = fileAccessor;
        m_invoker              = invoker;
        m_logger               = logger;
    }

    /// <summary>
    /// Optional, so it may stay null; ReportPerformance then does nothing.
    /// </summary>
    [OptionalDependency]
    public IPerformanceReporter? PerformanceReporter { get; set; }

    /// <summary>
    /// Optional, so it may stay null; ReportUsage then does nothing.
    /// </summary>
    [OptionalDependency]
    public IUserActionReporter? UserActionReporter { get; set; }

    /// <summary>
    /// Throws InvalidOperationException for invalid input before any file or semaphore work. Once
    /// the semaphore is held, every failure, cancellation or timeout is turned into an X13Result
    /// whose last argument is false, and the temporary directory is deleted on those paths. Only
    /// the success path leaves the directory in place, because the returned report reads from it.
    /// </summary>
    public async Task<X13Result> DoCalculation(X13Specification spec, CancellationToken cancellationToken)
    {
        if (spec.Series == null)
        {
            throw new InvalidOperationException("No series has been specified");
        }

        if (spec.Title == null)
        {
            throw new InvalidOperationException("No title has been specified");
        }

        // SEATS requires ARIMA processing to run
        if (spec.AdjustmentMethod == X13Method.SEATS && !spec.AutoARIMA)
        {
            throw new InvalidOperationException("ARIMA must be specified if the SEATS method is used");
        }

        if (spec.Holidays != null)
        {
            // IsVectorConstant treats empty and single-value vectors as constant, so such
            // regressors are rejected here as well.
            if (spec.Holidays.Any(h => IsVectorConstant(h.Data)))
            {
                throw new
                    InvalidOperationException("The selected holiday regressor does not have any variations in the current time span and frequency");
            }
        }

        // Keeps only the most recent observations. For example, with 1100 observations and a limit
        // of 1000, lengthReduction is 100, the sub-range starts at StartIndex + 100 and keeps 1000
        // values, and the calendar is rebuilt with the same offset so indices still map to the
        // right dates.
        int maxObservations = GetMaxObservations(spec);
        if (spec.Series.Observations.Count > maxObservations)
        {
            int                  lengthReduction    = spec.Series.Observations.Count - maxObservations;
            ObservationValueCollection observationValues =
                spec.Series.Observations.SubRange(spec.Series.Observations.StartIndex
                                                  + lengthReduction,
                                                maxObservations);
            SeriesCalendar calendar =
                new SeriesCalendar(spec.Series.Calendar,
                                   lengthReduction,
                                   0);
            // The with expression produces a new specification, so the caller's instance keeps the
            // untrimmed series; the rebuilt series carries no value labels.
            spec = spec with
            {
                Series = new Series(spec.Series.Name,
                                    spec.Series.PrimaryName,
                                    observationValues,
                                    calendar,
                                    spec.Series.MetaAttributes,
                                    (ValueLabels)null!),
            };
        }

        // If cancellation happens while waiting, WaitAsync throws before the try is entered, so no
        // Release is owed; after this point the finally releases on every path.
        await SemaphoreWork.WaitAsync(cancellationToken)
                                 .ConfigureAwait(false);
        try
        {
            string temporaryDirectoryPath = m_temporaryFileManager.GenerateTemporaryDirectoryPath();
            // The invoker only receives the directory, so the spec file and the output files read
            // below all live in this one per-call directory.
            string specFileName           = Path.Combine(temporaryDirectoryPath, "x13.spc");
            using (Stream specFile = m_fileAccessor.Create(specFileName, false, true))
            using (StreamWriter streamWriter = new StreamWriter(specFile, Encoding.ASCII))
            {
                // The writer is disposed at the end of this block, which flushes the file before
                // the executable is started.
                await streamWriter.WriteAsync(spec.Spec)
                        .ConfigureAwait(false);
            }

            using CancellationTokenSource cts        = new CancellationTokenSource(X13RunTimeout);
            // The timeout token is kept separately so the catch below can tell a timeout apart
            // from a caller cancellation after the linked token fires.
            CancellationToken             timeoutToken   = cts.Token;
            using CancellationTokenSource lts =
                CancellationTokenSource.CreateLinkedTokenSource(cancellationToken,
                                                                timeoutToken);
            // Fires when either the caller cancels or the 120-second timeout elapses.
            CancellationToken ct = lts.Token;

            Stopwatch sw = Stopwatch.StartNew();

            try
            {                
                int result = await
                                 m_invoker.Invoke(X13AsPath.Value, temporaryDirectoryPath, ct).ConfigureAwait(false)
                                          ;
                // A non-zero exit code is not thrown: it is logged, the directory is removed, and
                // the method returns a failed result with a generic message. An IOException during
                // cleanup is swallowed so the failure result is still returned.
                if (result != 0)
                {
                    m_logger.LogError($"The x13as failed with code {result}");
                    try
                    {
                        m_fileAccessor.DeleteDirectory(temporaryDirectoryPath, true);
                    }
                    catch (IOException)
                    {
                    }
                    return new X13Result(null,null, null, null,new X13PartialHtmlReport(spec.Title,"Seasonal adjustment failed unexpectedly"), false)
                        ;
                }

                sw.Stop();
                long elapsedMs = sw.ElapsedMilliseconds;
                // Runs over 20 seconds only log a warning and send a "slow" performance report;
                // the result is still used.
                if (elapsedMs > 20000)
                {
                    m_logger.LogWarning($"Elapsed time for x13as '{spec.Series.PrimaryName ?? spec.InputChannelId}': {sw.Elapsed}");
                    ReportPerformance(spec.Series, spec, "slow", elapsedMs);
                }
                
                // The output file names take their prefix from the method and their suffix from
                // the component: 11 is read as the adjusted series, 12 as trend, 10 as seasonal
                // and 13 as irregular. For example, an X11 run reads x13.d11 for the adjusted
                // values.
                string                 seriesFileName         = Path.Combine(temporaryDirectoryPath, $"{(spec.AdjustmentMethod == X13Method.SEATS ? "x13.s" : "x13.d")}11")
                    ;
                // Always read, while the three components below are read only when the matching
                // Generate flag is set and are null otherwise.
                ObservationValueCollection? seasonallyAdjustedValues = ReadValues(spec.Series, seriesFileName);
                seriesFileName = Path.Combine(temporaryDirectoryPath, $"{(spec.AdjustmentMethod == X13Method.SEATS ? "x13.s" : "x13.d")}12")
                    ;
                ObservationValueCollection? trendValues =
                    spec.GenerateTrendSeries ? ReadValues(spec.Series, seriesFileName) : null;
                seriesFileName = Path.Combine(temporaryDirectoryPath, $"{(spec.AdjustmentMethod == X13Method.SEATS ? "x13.s": "x13.d")}10")
                    ;
                ObservationValueCollection? seasonalComponentValues =
                    spec.GenerateSeasonalComponentSeries
                        ? ReadValues(spec.Series,
                                     seriesFileName)
                        : null;
                seriesFileName = Path.Combine(temporaryDirectoryPath, $"{(spec.AdjustmentMethod == X13Method.SEATS ? "x13.s": "x13.d")}13")
                    ;
                ObservationValueCollection? irregularComponentValues =
                    spec.GenerateIrregularComponentSeries
                        ? ReadValues(spec.Series,
                                     seriesFileName)
                        : null;

                // ReadValues returns null only on an IOException. A missing adjusted file
                // therefore counts as a "failed" report, but the result is still built as
                // successful with null adjusted values; callers such as TestSettings check
                // AdjustedValues for null.
                if (seasonallyAdjustedValues == null)
                {
                    ReportPerformance(spec.Series, spec, "failed");
                }
                else
                {
                    ReportUsage(spec.Series, spec);
                }
                // The report is built over the temporary directory and the file accessor, which is
                // why that directory is not deleted on this path.
                return new X13Result(seasonallyAdjustedValues,
                                     trendValues,
                                     seasonalComponentValues,
                                     irregularComponentValues,
                                     new X13PartialHtmlReport(temporaryDirectoryPath,
                                                              Encoding.ASCII,
                                                              m_fileAccessor,
                                                              spec.Title),
                                     true);
            }
            catch (TaskCanceledException e)
            {
                // The stopwatch is stopped here so that the elapsed time logged for a timeout
                // covers only the run.
                sw.Stop();

                try
                {
                    m_fileAccessor.DeleteDirectory(temporaryDirectoryPath, true);
                }
                catch (IOException)
                {
                }

                // The caller's token is checked before the timeout token, so if both have fired
                // the result is reported as a cancellation, not a timeout.
                if (cancellationToken.IsCancellationRequested)
                {
                    m_logger.LogDebug(e, "Calculation was cancelled");
                    return new X13Result(null,
                                         null,
                                         null,
                                         null,
                                         new X13PartialHtmlReport(spec.Title, "Calculation was cancelled"),
                                         false);
                }

                if (timeoutToken.IsCancellationRequested)
                {
                    m_logger.LogWarning(e, $"x13as for '{spec.Series.PrimaryName ?? spec.InputChannelId}' timed out: {sw.Elapsed}");
                    ReportPerformance(spec.Series, spec, "timeout");
                    return new
                        X13Result(null,
                                  null,
                                  null,
                                  null,
                                  new
                                      X13PartialHtmlReport(spec.Title,
                                                           "Calculation was canceled due to taking too long time to complete with the current settings"),
                                  false);
                }

                // Reached when the linked token fired but neither source shows cancellation, for
                // example when the invoker cancels for its own reasons.
                m_logger.LogError(e, "Could not perform calculation");
                return new X13Result(null,
                                     null,
                                     null,
                                     null,
                                     new X13PartialHtmlReport(spec.Title, "Could not perform calculation"),
                                     false);
            }
            catch (Exception e)
            {
                
                // Catches everything else, including parse errors thrown by ReadValues and a
                // failure to resolve X13AsPath, and returns a failed result instead of throwing.
                try
                {
                    m_fileAccessor.DeleteDirectory(temporaryDirectoryPath, true);
                }
                catch (IOException)
                {
                }

                m_logger.LogError(e, "Could not perform calculation");
                return new X13Result(null,
                                     null,
                                     null,
                                     null,
                                     new X13PartialHtmlReport(spec.Title, "Could not perform calculation"),
                                     false);
            }
        }
        finally
        {
            // Released here rather than in the inner blocks so that returns from every catch and
            // from the success path all give the slot back.
            SemaphoreWork.Release();
        }
    }

    /// <summary>
    /// Reports only when a reporter is set and GetSeriesPrimName returns a name. The spec's
    /// settings dictionary is extended with the primary name under "primname", the reason under "e"
    /// and, when given, the elapsed milliseconds under "t".
    /// </summary>
    private void ReportPerformance(Series series, X13Specification spec, string reason, long? elapsedTime = default)
    {
        if (PerformanceReporter != null)
        {
            string? seriesPrimName = GetSeriesPrimName(series);
            if (seriesPrimName != null)
            {
                Dictionary<string, object> settings = spec.GetSettingsDictionary()!;
                settings["primname"] = seriesPrimName;
                settings["e"]        = reason;
                if (elapsedTime.HasValue)
                {
                    settings["t"] = elapsedTime.Value;
                }


                // Started with CancellationToken.None and not awaited, with exceptions ignored, so
                // reporting neither delays nor fails the calculation and is not cancelled with it.
                PerformanceReporter.ReportPerformance("analysisError.x13",
                                                      settings,
                                                      CancellationToken.None)
                                 .IgnoreExceptionsAndResult();
            }
        }
    }

    /// <summary>
    /// Sends the spec's settings as usage for the "X13" analysis, but only for series that
    /// GetSeriesPrimName accepts.
    /// </summary>
    private void ReportUsage(Series series, X13Specification spec)
    {
        if (UserActionReporter != null)
        {
            string? seriesPrimName = GetSeriesPrimName(series);
            if (seriesPrimName != null)
            {
                Dictionary<string, object> settings = spec.GetSettingsDictionary()!;

                UserActionReporter.ReportAnalysisUsage("X13", seriesPrimName, settings);
            }
        }
    }

    /// <summary>
    /// Returns the primary name only when the series looks unaltered from its source; otherwise it
    /// returns null, which suppresses both kinds of reporting. A series is rejected when it has no
    /// primary name, carries an AnalysesDescription attribute, has an OriginalFrequency that
    /// differs from its Frequency, or has a first or last date that differs from OriginalStartDate
    /// or OriginalEndDate. Each check applies only when its attributes are present.
    /// </summary>
    public static string? GetSeriesPrimName(Series series)
    {
        if (series.PrimaryName == null)
        {
            return null;
        }
        if (series.MetaAttributes.HasAttribute("AnalysesDescription"))
        {
            return null;
        }
        // Both attributes must be present for this check to reject the series; if either is
        // missing, the series passes.
        if (series.MetaAttributes.TryGetFirstValue<string>("OriginalFrequency",
                                                           out string? of)
            && series.MetaAttributes.TryGetFirstValue<string>("Frequency",
                                                               out var f)
            && of != f
           )
        {
            return null;
        }
        // The last date is taken at StartIndex + Count - 1, the index of the final observation.
        DateTime end = series.Calendar.GetTimeFromIndex(series.Observations.StartIndex
                                                        + series.Observations.Count
                                                        - 1);
        DateTime start = series.Calendar.GetTimeFromIndex(series.Observations.StartIndex);

        if (series.MetaAttributes.TryGetFirstValue<DateTime>("OriginalStartDate",
                                                             out DateTime originalStart)
            && start != originalStart
           )
        {
            return null;
        }
        if (series.MetaAttributes.TryGetFirstValue<DateTime>("OriginalEndDate",
                                                             out DateTime originalEnd)
            && end != originalEnd
           )
        {
            return null;
        }
        return series.PrimaryName;
    }

    /// <summary>
    /// Compares every element against the first using approximate equality. For Count 0 or 1 the
    /// loop does not run, so the method returns true.
    /// </summary>
    private static bool IsVectorConstant(Vector v)
    {
        for (int i = 1; i < v.Count; ++i)
        {
            if (!NumericalUtilities.AreValuesApproximatelyEqual(v[0], v[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Reads one output file into a collection aligned with the input series. It has the same
    /// StartIndex and count, and each value takes the Properties of the input observation at the
    /// same position. An IOException is logged and turned into null. Format problems throw
    /// InvalidOperationException, which DoCalculation catches as a general failure.
    /// </summary>
    private ObservationValueCollection? ReadValues(Series series, string seriesFileName)
    {
        if (series == null)
        {
            throw new InvalidOperationException("No series has been specified");
        }

        try
        {
            ObservationValueCollection observationValues = series.Observations;
            int                        startIndex        = observationValues.StartIndex;
            int                        valueCount        = observationValues.Count;
            ObservationValue[]         values            = new ObservationValue[valueCount];
            using Stream               finalDataFile     = m_fileAccessor.Open(seriesFileName, true, false);
            using StreamReader         reader            = new StreamReader(finalDataFile, Encoding.ASCII);

            // Ignore date header 
            reader.ReadLine();
            // Ignore value header 
            reader.ReadLine();
            // Exactly valueCount data lines are read after the two header lines, and any further
            // lines in the file are ignored.
            for (int i = 0; i < valueCount; ++i)
            {
                // A file shorter than the input throws. For example, with 120 observations and
                // only 100 data lines, the message reads "Expected 120 observations, but found
                // only 100".
                string line = reader.ReadLine() ??
                              throw new
                                  InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                                                          "Expected {0} observations, but found only {1}",
                                                                          valueCount,
                                                                          i));
                // Each data line must split on the tab separator into exactly two fields, and only
                // the second field is used as the value.
                string[] parts = line.Split(StringConstants.TabSeparator);
                if (parts.Length != 2)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                                                       "Error parsing observation on line {0}: '{1}'",
                                                                       i,
                                                                       line));
                }
                // The invariant culture is used so that a '.' decimal separator parses the same
                // way whatever the user's locale.
                if (!double.TryParse(parts[1],
                                     NumberStyles.Float,
                                     CultureInfo.InvariantCulture,
                                     out double v))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                                                      "Error parsing number on line {0}: '{1}'",
                                                                      i,
                                                                      line));
                }
                // The index is offset by startIndex because the input collection is indexed from
                // StartIndex, not from zero.
                values[i] = new ObservationValue(v,
                                                 observationValues[i + startIndex]
                                                     .Properties);
            }
            return new ObservationValueCollection(values, series.Observations.StartIndex);
        }
        catch (IOException e)
        {
            m_logger.LogInfo(e, $"Failed to read seasonally adjusted data stream '{seriesFileName}'");
            return null;
        }
    }

    /// <summary>
    /// Searches for a combination of automatic options under which the series can be adjusted, and
    /// returns the first one that succeeds. The returned settings string is null when every option
    /// is enabled; otherwise it is the hint JSON updated with the four Use flags. The outputHash
    /// comes from HashOutputInvariant, the inputHash from GetJsonCacheParameter, and the cache
    /// entry holds the successful run's series and report. Throws InvalidDataException if no
    /// combination succeeds.
    /// </summary>
    public async Task<(string? settings, string outputHash, string inputHash, X13CachedResult cache)> TestSettings(X13Specification spec,
                                                             ISeriesCatalog                 seriesCatalog,
                                                             CancellationToken              cancellationToken)
    {
        if (spec.Series == null)
        {
            throw new InvalidOperationException("No series has been specified");
        }

        List<object> hints;

        // Missing metadata or a missing X13Hints attribute both give an empty hint list, and hints
        // then fall back to an empty JSON object.
        if (spec.Series.MetaAttributes == null
            || !spec.Series.MetaAttributes.TryGetValues("X13Hints", out hints))
        {
            hints = new
                List<object>();
        }

        // Only the first hint value is parsed as JSON, and a null parse result becomes an empty
        // object. The keys read from it are HolidayType, Method and UseConstantRegression.
        JsonObject json = hints.Count >0 ? JsonNode.Parse(hints.First().ToString() ?? string.Empty)?.AsObject()??new JsonObject() : new JsonObject();

        JsonNode? value;

        HolidayRegressor[]? holidays;

        // When a holiday series name is hinted, that series is loaded through the catalog and
        // turned into a regressor aligned with the input series; otherwise no holidays are used.
        if (json.TryGetPropertyValue("HolidayType", out value) && value != null)
        {
            string holiday = value.GetValue<string>();
            holidays = await Task.WhenAll(seriesCatalog.LoadSeriesAsync(new[] { holiday },
                                                                        new
                                                                            CalculationContext(CachePreference.DownloadIfOlder),
                                                                        cancellationToken)
                                                        .Select(async (
                                                                        task,
                                                                        
                                                                      i) =>
                                 {
                                     DownloadResult<Series> result =
                                         await task
                                             .ConfigureAwait(false);
                                     // A failed download is rethrown as a DownloadException that
                                     // names the holiday series, which ends TestSettings before
                                     // any calculation.
                                     Series series = result.Result(ex => new
                                                                              DownloadException("Failed to download holiday series + '"
                                                                                                    + holiday
                                                                                                    + "': "
                                                                                                    + ex.Message));

                                     return new HolidayRegressor(series.Name,
                                                                 SeasonalAdjustmentX13Analysis
                                                                     .GetHolidayVector(spec.Series,
                                                                         series));
                                 })).ConfigureAwait(false);
        }
        else
        {
            holidays = null;
        }

        // Copying first keeps the caller's specification unchanged while the properties below are
        // set on the copy.
        X13Specification tmpSpec = spec with {};
        // Only a Method hint that parses to SEATS selects SEATS; an absent, unparsable or any
        // other value falls back to X11.
        tmpSpec.AdjustmentMethod = (json.TryGetPropertyValue("Method", out value) && value != null
                                    && Enum.TryParse(value.GetValue<string>(),
                                                     out SeasonalAdjustmentX13Method m)
                                        ? (m == SeasonalAdjustmentX13Method.SEATS ? X13Method.SEATS : X13Method.X11)
                                        : X13Method.X11);
        // Constant regression is enabled only when the hint is present and true.
        tmpSpec.ConstantRegression =
            json.TryGetPropertyValue("UseConstantRegression", out value) && value != null
            && value.GetValue<bool>();

        tmpSpec.Holidays = holidays;
        spec = tmpSpec;

        // Walks the numeric flag values downward from All to None, so the run with every automatic
        // option is tried first and plain combinations last. Each iteration runs a full
        // calculation, so a series that fails throughout costs up to one run per value.
        for (X13Flags flags = X13Flags.All; flags >= X13Flags.None; --flags)
        {
            // The four automatic options are set from the current bits on a fresh copy, so
            // settings from a previous iteration do not carry over.
            spec = spec with
                   {
                       AutoARIMA = (flags & X13Flags.ARIMA) != 0,
                       AutoTradingDay = (flags & X13Flags.TradingDay) != 0,
                       AutoEaster = (flags & X13Flags.Easter) != 0,
                       AutoOutlier = (flags & X13Flags.Outlier) != 0,
                   };
            // SEATS requires ARIMA, so combinations without it are skipped for that method.
            if (spec.AdjustmentMethod == X13Method.SEATS && !spec.AutoARIMA)
            {
                continue;
            }
            if (flags == X13Flags.None)
            {
                m_logger.LogInfo($"Attempting seasonal adjustment on {spec.Series.Name} with: None");
            }
            else
            {
                List<string> usedMethods = new List<string>();
                if (spec.AutoARIMA)
                {
                    usedMethods.Add("ARIMA");
                }
                if (spec.AutoTradingDay)
                {
                    usedMethods.Add("Trading day");
                }
                if (spec.AutoEaster)
                {
                    usedMethods.Add("Easter");
                }
                if (spec.AutoOutlier)
                {
                    usedMethods.Add("Outlier");
                }
                m_logger.LogInfo($"Attempting seasonal adjustment on {spec.Series.Name} with: {string.Join(", ", usedMethods)}");            
            }

            // Once the caller's token is cancelled, the next call's semaphore wait throws, so
            // cancellation ends the loop with an exception rather than running the remaining
            // combinations.
            X13Result result = await DoCalculation(spec, cancellationToken).ConfigureAwait(false);
            using X13PartialHtmlReport? report = result.Report;
            // A run counts as valid only if it produced a report without errors and a non-null
            // adjusted series.
            if (report != null && !report.HasErrors && result.AdjustedValues != null)
            {
                string jsonCacheParameter = GetJsonCacheParameter(spec);
                // Trend, seasonal and irregular entries become empty CachedSeries when their
                // values are null, and the report is serialized from the directory that contains
                // its path.
                X13CachedResult errorFreeResult = new X13CachedResult(spec.SpecOutputInvariant,
                                                                      GetCachedSeries(result.AdjustedValues,
                                                                                      spec.Series),
                                                                      string.Empty,
                                                                      GetCachedSeries(result.TrendValues,
                                                                          spec.Series),
                                                                      GetCachedSeries(result
                                                                                          .SeasonalComponentValues,
                                                                                      spec.Series),
                                                                      GetCachedSeries(result
                                                                                          .IrregularComponentValues,
                                                                                      spec.Series),
                                                                      string.Empty,
                                                                      string.Empty,
                                                                      string.Empty,
                                                                      X13PartialHtmlReport
                                                                          .SerializeReportToCache(Path.GetDirectoryName(report
                                                                                                                            .Path)!,
                                                                           report.ErrorMessage));
                // When every option works, no hint needs to be stored, so the settings part of the
                // tuple is null.
                if (flags == X13Flags.All)
                {
                    return (null, spec.HashOutputInvariant, jsonCacheParameter, errorFreeResult);
                }
                m_logger.LogInfo("Found valid settings for seasonal adjustment");

                // These keys are written into the hint JSON object itself, so the returned string
                // keeps the original hints, such as Method and HolidayType, next to the chosen
                // flags.
                json["UseARIMA"] = spec.AutoARIMA;
                json["UseTradingDayDetection"] = spec.AutoTradingDay;
                json["UseEasterDetection"] = spec.AutoEaster;
                json["UseAutoDetectOutlier"] = spec.AutoOutlier;
                return (json.ToString(), spec.HashOutputInvariant, jsonCacheParameter, errorFreeResult);

            }
        }
        throw new InvalidDataException("Series is invalid for X13 calculations");
    }

    /// <summary>
    /// Null values give an empty CachedSeries. Otherwise the observations are serialized with a
    /// factor of 1.0, and the start date is looked up from the original series' calendar at the
    /// values' StartIndex.
    /// </summary>
    private static CachedSeries GetCachedSeries(ObservationValueCollection? observationValues, Series originalSeries)
    {
        if (observationValues == null)
        {
            return new CachedSeries();
        }

        return new CachedSeries()
               {
                   Observations = observationValues.ToString(1.0),
                   StartDate    = originalSeries.Calendar.GetTimeFromIndex(observationValues.StartIndex),
               };
    }

    /// <summary>
    /// Builds a stable cache key from the spec settings. FormatVersion is set to 1 and "mode" is
    /// dropped, so settings that differ only in mode share one key.
    /// </summary>
    public static string GetJsonCacheParameter(X13Specification spec)
    {
        Dictionary<string, object> d = spec.GetSettingsDictionary()!;
        d["FormatVersion"] = 1;
        d.Remove("mode");
        // Copying into a SortedDictionary orders the keys before serializing, so equal settings
        // always give the same JSON text regardless of insertion order.
        return JsonSerializer.Serialize(new SortedDictionary<string, object>(d));
    }

    #region X13 path resolution

    /// <summary>
    /// Resolved on first use and then shared. Because Lazy caches the exception thrown by its
    /// factory, a failed lookup makes every later run fail the same way; DoCalculation turns that
    /// into a failed result.
    /// </summary>
    private static readonly Lazy<string> X13AsPath = new Lazy<string>(() =>
                                                                      {
                                                                          // Only 64-bit operating systems are supported; on
                                                                          // others, every access throws
                                                                          // PlatformNotSupportedException.
                                                                          if (!Environment.Is64BitOperatingSystem)
                                                                          {
                                                                              throw new
                                                                                  PlatformNotSupportedException();
                                                                          }
                                                                          string folderPath;
                                                                          try
                                                                          {
                                                                              // The search starts from the folder that holds the
                                                                              // executing assembly, found through its CodeBase URI
                                                                              // converted to a local path.
                                                                              folderPath = Path.GetDirectoryName(new
                                                                                Uri(Assembly
                                                                                    .GetExecutingAssembly()
                                                                                    .CodeBase)
                                                                                .LocalPath);
                                                                          }
                                                                          catch (Exception ex)
                                                                          {
                                                                              ILogger logger =
                                                                                  UnityBootstrapper
                                                                                      .CreateLogger(typeof(X13Specification));
                                                                              logger.LogError(ex,$"Failed to locate x13as.exe, CodeBase={Assembly.GetExecutingAssembly().CodeBase}")
                                                                                  ;
                                                                              throw;
                                                                          }
                                                                          // Three locations are tried in order: next to the
                                                                          // assembly, then in an x64 subfolder, then under
                                                                          // runtimes\win-x64\native. The first file that
                                                                          // exists wins.
                                                                          string path1 = Path.Combine(folderPath, "x13as.exe");
                                                                          if (File.Exists(path1))
                                                                          {
                                                                              return path1;
                                                                          }
                                                                          // ReSharper disable once StringLiteralTypo
                                                                          string path2 = Path.Combine(folderPath, Path.Combine("x64", "x13as.exe"));
                                                                          if (File.Exists(path2))
                                                                          {
                                                                              return path2;
                                                                          }
                                                                          // ReSharper disable once StringLiteralTypo
                                                                          string path3 = Path.Combine(folderPath,Path.Combine("runtimes\\win-x64\\native","x13as.exe"));
                                                                          if (File.Exists(path3))
                                                                          {
                                                                              return path3;
                                                                          }
                                                                          // Reached only when none of the three files exists;
                                                                          // all three candidate paths are logged before
                                                                          // throwing.
                                                                          ILogger lgr = UnityBootstrapper.CreateLogger(typeof(X13Specification));
                                                                          lgr.LogError($"Failed to locate x13as.exe, tried '{path1}', '{path2}' and '{path3}', CodeBase={Assembly.GetExecutingAssembly().CodeBase}")
                                                                              ;
                                                                          throw new
                                                                              InvalidOperationException("Failed to locate x13as.exe");
                                                                      });

    #endregion

    #region Calculations

    /// <summary>
    /// Only X11 and SEATS have limits, and any other method throws InvalidOperationException before
    /// the semaphore is taken.
    /// </summary>
    private int GetMaxObservations(X13Specification spec)
    {
        int maxObservations;
        switch (spec.AdjustmentMethod)
        {
            case X13Method.X11:
                maxObservations = CalculateMaxObservationsForX13(spec);
                break;
            case X13Method.SEATS:
                maxObservations = CalculateMaxObservationsForSeats(spec);
                break;
            default:
                throw new InvalidOperationException();
        }
        return maxObservations;
    }

    /// <summary>
    /// The X11 limit is the smaller of a time-based limit and a model limit. The model limit is
    /// 1020 - 12 * outputYears, which gives 996 with AutoARIMA and 1008 without.
    /// </summary>
    private static int CalculateMaxObservationsForX13(X13Specification spec)
    {
        int maxObservationsForTimeConstraint = CalculateMaxObservationsForTimeConstraint(1, spec);
        int outputYears = spec.AutoARIMA ? 2 : 1;
        int maxObservationsForModelConstraint = 1020 - outputYears * 12;
        return Math.Min(maxObservationsForTimeConstraint, maxObservationsForModelConstraint);
    }

    /// <summary>
    /// SEATS uses a fixed cap of 780 and a larger reduction, 6, in the time-based limit.
    /// </summary>
    private static int CalculateMaxObservationsForSeats(X13Specification spec)
        => Math.Min(780, CalculateMaxObservationsForTimeConstraint(6, spec));

    /// <summary>
    /// Multiplies the calendar's daily-observation count by 85 minus the reduction. For example, if
    /// the calendar reports 30, the X11 time limit is 30 * 84 = 2520, so the model limit of 996 or
    /// 1008 decides. For SEATS the time limit is 30 * 79 = 2370, so 780 decides.
    /// </summary>
    private static int CalculateMaxObservationsForTimeConstraint(int empericalReduction, X13Specification spec)
    {
        // The count is truncated to int before multiplying, so a fractional count loses its
        // fraction.
        int daysInYear = (int)spec.Series.Calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Daily, Weekdays.All);
        int maxFrequency = 85;
        int maxObservationsForTimeConstraint = daysInYear * (maxFrequency - empericalReduction);
        return maxObservationsForTimeConstraint;
    }
    #endregion
}

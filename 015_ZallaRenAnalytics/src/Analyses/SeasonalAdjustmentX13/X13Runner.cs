/*
 * Runs the external x13as seasonal adjustment program on a series, turns its output files into
 * observation collections, and searches for automatic-detection settings under which that program
 * succeeds. DoCalculation validates the specification and trims the series to its newest allowed
 * observations. It then writes the specification text to a fresh temporary directory, runs the
 * program with a two-minute timeout linked to the caller's token, and reads the adjusted, trend,
 * seasonal and irregular output files through ReadValues. A static semaphore shared by all
 * instances caps how many runs proceed at once. TestSettings applies hints stored in the series
 * metadata, then calls DoCalculation with fewer detection flags each time until a run succeeds,
 * and returns the settings, hashes and a cacheable copy of the result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Hashing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;
using ZallaRen.Analytics.Analyses.AnalysisCache;
using ZallaRen.Analytics.Common;
using ZallaRen.Analytics.Transformations;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Numerics;
using ZallaRen.Communication;
using ZallaRen.Communication.AccountInformation;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.PerformanceReporting;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using Unity;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13 {
	/// <summary>Implements running X13 in a way that can be controlled at the application level.</summary>
	public sealed class X13Runner {
		private readonly ITemporaryFileManager m_temporaryFileManager;
		private readonly IFileAccessor m_fileAccessor;
		private readonly IX13Invoker m_invoker;
		private readonly ILogger m_logger;

		/// <summary>Constructs a new calculation object.</summary>
		/// <param name="temporaryFileManager">Provides temporary directory fucntionality.</param>
		/// <param name="fileAccessor">Accesses files on the file system.</param>
		/// <param name="invoker">Provides the ability to invoke the X13 calculation engine.</param>
		public X13Runner(ITemporaryFileManager temporaryFileManager, IFileAccessor fileAccessor,
			IX13Invoker invoker, ILogger logger) {
			m_temporaryFileManager = temporaryFileManager;
			m_fileAccessor = fileAccessor;
			m_invoker = invoker;
			m_logger = logger;
		}

		/// <summary>Optional reporter of internal performance measures.</summary>
		/// <remarks>
		/// This reporter is pretty much a placeholder for something that will be cleanly injected
		/// into the application for performance measuring purposes.
		///
		/// This placeholder is currently only supporting recording problems happening in X13, but
		/// could possibly be used for other things in the future.
		/// </remarks>
		[OptionalDependency]
		public IPerformanceReporter? PerformanceReporter { get; set; }

		/// <summary>Optional reporter of user actions.</summary>
		[OptionalDependency]
		public IUserActionReporter? UserActionReporter { get; set; }

		/// <summary>Process a seasonal adjustment specification and returns the seasonally adjusted series.</summary>
		/// <param name="spec">The seasonal adjustment specification to use when generating the result</param>
		/// <param name="cancellationToken">Used to signal that the task should not be considered to be timed out anymore and therefore exit as soon as possible</param>
		/// <returns>The calculated result</returns>
		public async Task<X13Result> DoCalculation(X13Specification spec,
			CancellationToken cancellationToken) {
			// These checks and the holiday check below throw before the semaphore is taken and
			// outside the try blocks. They reach the caller as exceptions rather than as an error
			// report, and TestSettings does not catch them either.
			if(spec.Series is null) {
				throw new InvalidOperationException("No series has been specified");
			}

			if(spec.Title is null) {
				throw new InvalidOperationException("No title has been specified");
			}

			// TestSettings skips flag combinations that would trip this check.
			if(spec.AdjustmentMethod == X13Method.SEATS && !spec.AutoARIMA) {
				throw new InvalidOperationException("ARIMA must be specified if the SEATS method is used");
			}

			if(spec.Holidays is not null) {
				// IsVectorConstant also treats a vector with zero or one value as constant, so
				// such a regressor is rejected here too.
				if(spec.Holidays.Any(h => IsVectorConstant(h.Data))) {
						throw new InvalidOperationException("The selected holiday regressor does not have any variations in the current time span and frequency");
				}
			}

			// The limit depends on method and frequency. For a monthly series (12 observations per
			// year), X13 with AutoARIMA gives min(12*84 = 1008, 1020-24 = 996) = 996. X13 without
			// AutoARIMA gives min(1008, 1008) = 1008, and SEATS gives min(780, 12*79 = 948) = 780.
			var maxObservations = GetMaxSeriesObservations();

			// Any method other than X13 or SEATS throws here, before any file is written.
			int GetMaxSeriesObservations() => spec.AdjustmentMethod switch {
				X13Method.X13 => GetMaxX13Observations(),
				X13Method.SEATS => Math.Min(780, GetMaxObservations(6)),
				_ => throw new InvalidOperationException()
			};

			// Caps X13 runs by both a year-based count and a fixed total, with twelve more
			// observations held back when automatic ARIMA is on.
			int GetMaxX13Observations() {
				var maxObservationsFromYears = GetMaxObservations(1);
				const int maxTotalObservations = 1020;
				var reservedObservations = spec.AutoARIMA ? 24 : 12;
				var limit = maxTotalObservations - reservedObservations;
				return Math.Min(maxObservationsFromYears, limit);
			}

			int GetMaxObservations(int empericalReduction) {
				// Gives observations per year, e.g. 4 for a quarterly series, so X13 on quarterly
				// data allows 4 * (85 - 1) = 336 observations.
				var observationsPerYear = (int)spec.Series.Calendar.GetObservationCountInOtherFrequency(
					SeriesCalendarFrequency.Annual, Weekdays.All);
				const int maxYears = 85;
				return observationsPerYear * (maxYears - empericalReduction);
			}

			// cut the series according to maxObservations
			if(spec.Series.Observations.Count > maxObservations) {
				// Keeps the newest observations. With 1100 monthly observations and a limit of
				// 996, adjust is 104, so the sub-range starts 104 positions later and holds 996
				// values.
				var adjust = spec.Series.Observations.Count - maxObservations;

				var observations = spec.Series.Observations.SubRange(
					spec.Series.Observations.StartIndex + adjust,
					maxObservations
				);

				// The calendar start moves by the same amount, so index-to-date mapping stays
				// aligned with the trimmed observations.
				var calendar = new SeriesCalendar(
					spec.Series.Calendar,
					startIndexAdjustment: adjust,
					countAdjustment: 0
				);

				// The record copy leaves the caller's specification and series untouched. Metadata
				// is carried over unchanged, so an OriginalStartDate attribute no longer matches
				// the trimmed start, and GetSeriesPrimName then suppresses reporting.
				spec = spec with {
					Series = new Series(
						spec.Series.Name,
						spec.Series.PrimaryName,
						observations,
						calendar,
						spec.Series.MetaAttributes
					)
				};
			}

			// The semaphore has processor count minus one slots, but at least one, e.g. 7 slots on
			// 8 processors. It is taken before the try, so the finally releases only a slot
			// actually acquired; cancellation while waiting throws to the caller.
			await SemaphoreWork.WaitAsync(cancellationToken).ConfigureAwait(false);

			try {
				// Each run gets its own directory, so concurrent runs never share spec or output
				// files.
				var temporaryDirectoryPath = m_temporaryFileManager.GenerateTemporaryDirectoryPath();

				var specFile = Path.Combine(temporaryDirectoryPath, "x13.spc");

				// Disposing the writer before the invoke flushes the ASCII spec text to disk,
				// because x13as is given only the directory.
				using(var specFileStream = m_fileAccessor.Create(specFile, false, true))
				using(var specFileWriter = new StreamWriter(specFileStream, Encoding.ASCII)) {
					await specFileWriter.WriteAsync(spec.Spec).ConfigureAwait(false);
				}

				// The timeout is 120000 ms. The linked token fires on either this timeout or the
				// caller's token, so the catch below checks each source separately.
				using var downloadTimeout = new CancellationTokenSource(120000);
				var downloadTimeoutCt = downloadTimeout.Token;
				using var linked = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, downloadTimeoutCt);
				var linkedCt = linked.Token;
				// Builds output names from a method prefix and a table number, e.g. "11" gives
				// x13.d11 for X13 and x13.s11 for SEATS.
				string GetFilePath(string num) => Path.Combine(temporaryDirectoryPath, $"{(spec.AdjustmentMethod == X13Method.X13 ? "x13.d" : "x13.s")}{num}");

				var stopwatch = Stopwatch.StartNew();
				try {
					// X13AsPath.Value is resolved inside this try. A failure to locate the
					// executable therefore ends in the general catch below with a "Could not
					// perform calculation" report.
					var exitCode = await m_invoker.Invoke(X13AsPath.Value, temporaryDirectoryPath, linkedCt).ConfigureAwait(false);
					// A nonzero exit code removes the directory and returns a result with no
					// series. An IOException during deletion is swallowed so the error report is
					// still returned.
					if(exitCode != 0) {
						m_logger.LogError($"The x13as failed with code {exitCode}");
						try {
							m_fileAccessor.DeleteDirectory(temporaryDirectoryPath, true);
						} catch(IOException) {
						}

						return new X13Result(null, null, null, null,
							new X13PartialHtmlReport(spec.Title, "Seasonal adjustment failed unexpectedly"));
					}

					stopwatch.Stop();
					var elapsedMilliseconds = stopwatch.ElapsedMilliseconds;
					// Runs over 20 seconds are logged and reported as slow, but their values are
					// still returned.
					if(elapsedMilliseconds > 20000) {
						m_logger.LogWarning($"Elapsed time for x13as '{spec.Series.PrimaryName ?? spec.InputChannelId}': {stopwatch.Elapsed}");
						ReportPerformance(spec.Series, spec, "slow", elapsedMilliseconds);
					}

					// Table 11 is always read, while the other three are read only when requested
					// and otherwise stay null. A missing file yields null, not an exception.
					var adjustedValues = ReadValues(spec.Series, GetFilePath("11"));

					var trendValues = spec.GenerateTrendSeries
						? ReadValues(spec.Series, GetFilePath("12"))
						: null;

					var seasonalValues = spec.GenerateSeasonalComponentSeries
						? ReadValues(spec.Series, GetFilePath("10"))
						: null;

					var irregularValues = spec.GenerateIrregularComponentSeries
						? ReadValues(spec.Series, GetFilePath("13"))
						: null;

					// Missing adjusted values are reported as a failure, yet the result is still
					// returned with whatever components were read.
					if(adjustedValues is null) {
						ReportPerformance(spec.Series, spec, "failed");
					} else {
						ReportUsage(spec.Series, spec);
					}

					// On success the temporary directory is kept, since the report is constructed
					// from it. TestSettings disposes that report after each attempt.
					return new X13Result(adjustedValues, trendValues, seasonalValues, irregularValues,
						new X13PartialHtmlReport(temporaryDirectoryPath, Encoding.ASCII, m_fileAccessor, spec.Title!),
						true);
				} catch(TaskCanceledException ex) {
					// Cleanup runs for every cancellation outcome before the returned message is
					// chosen.
					stopwatch.Stop();
					try {
						m_fileAccessor.DeleteDirectory(temporaryDirectoryPath, true);
					} catch(IOException) {
					}

					// The caller's token is checked first, so if the caller cancelled and the
					// timeout also fired, the run is reported as cancelled, not timed out.
					if(cancellationToken.IsCancellationRequested) {

						m_logger.LogDebug(ex, "Calculation was cancelled");
						return new X13Result(null, null, null, null,
							new X13PartialHtmlReport(spec.Title, "Calculation was cancelled"));
					}

					// Only a timeout goes to the performance reporter; caller cancellation is
					// logged at debug level only.
					if(downloadTimeoutCt.IsCancellationRequested) {
						m_logger.LogWarning(ex, $"x13as for '{spec.Series.PrimaryName ?? spec.InputChannelId}' timed out: {stopwatch.Elapsed}");

						ReportPerformance(spec.Series, spec, "timeout");

						return new X13Result(null, null, null, null,
							new X13PartialHtmlReport(spec.Title, "Calculation was canceled due to taking too long time to complete with the current settings")
						);
					}

					// Reached when the cancellation came from neither token, e.g. from inside the
					// invoker.
					m_logger.LogError(ex, "Could not perform calculation");

					return new X13Result(null, null, null, null,
						new X13PartialHtmlReport(spec.Title, "Could not perform calculation"));
				} catch(Exception ex) {
					// Any other exception, including parse errors from ReadValues, becomes an
					// error report after the directory is removed.
					try {
						m_fileAccessor.DeleteDirectory(temporaryDirectoryPath, true);
					} catch(IOException) {
					}

					m_logger.LogError(ex, "Could not perform calculation");

					return new X13Result(null, null, null, null,
						new X13PartialHtmlReport(spec.Title, "Could not perform calculation"));
				}
			} finally {
				// Runs on every path after the semaphore was acquired, including the early returns
				// inside the inner try.
				SemaphoreWork.Release();
			}
		}

		/// <summary>
		/// Sends nothing when no reporter is injected or when GetSeriesPrimName rejects the series.
		/// The headers start from the spec's settings dictionary and add primname, the reason as e
		/// and, for slow runs, the elapsed milliseconds as t.
		/// </summary>
		private void ReportPerformance(Series series, X13Specification spec, string reason, long? elapsedTime = null) {
			if(PerformanceReporter is null) {
				return;
			}

			var primName = GetSeriesPrimName(series);
			if(primName is null) {
				return;
			}

			var headers = spec.GetSettingsDictionary();
			headers["primname"] = primName;
			headers["e"] = reason;
			if(elapsedTime.HasValue) {
				headers["t"] = elapsedTime.Value;
			}

			// The returned task is not awaited and its exceptions are ignored, so reporting never
			// delays or fails the calculation.
			PerformanceReporter.ReportPerformance("analysisError.x13", headers)
				.IgnoreExceptionsAndResult();
		}

		/// <summary>
		/// Reports a successful run under the name X13, rejecting the same series that
		/// ReportPerformance rejects.
		/// </summary>
		private void ReportUsage(Series series, X13Specification spec) {
			if(UserActionReporter is null) {
				return;
			}

			var primName = GetSeriesPrimName(series);
			if(primName is null) {
				return;
			}

			var dict = spec.GetSettingsDictionary();
			UserActionReporter.ReportAnalysisUsage("X13", primName, dict);
		}

		/// <summary>
		/// Returns the primary name only when the series still looks original. Any sign of a
		/// derived, resampled or trimmed series returns null, which both reporters treat as "do not
		/// report".
		/// </summary>
		public static string? GetSeriesPrimName(Series series) {
			if(series.PrimaryName is null) {
				return null;
			}

			// if the series is from EstatMgmt we should not attempt seasonal adjustment
			if(series.MetaAttributes.HasAttribute("AnalysesDescription")) {
				return null;
			}

			// If the frequency is different the series has been resampled, not ok
			if(
				series.MetaAttributes.TryGetFirstValue("OriginalFrequency", out string? originalFrequency) &&
				series.MetaAttributes.TryGetFirstValue("Frequency", out string? frequency) &&
				originalFrequency != frequency
			) {
				return null;
			}

			// Both dates are compared exactly against the metadata, so a shift by even one
			// observation counts as adjusted.
			var seriesEnd = series.Calendar.GetTimeFromIndex(series.Observations.StartIndex + series.Observations.Count - 1);
			var seriesStart = series.Calendar.GetTimeFromIndex(series.Observations.StartIndex);

			// If the original start date is specified and doesn't match the series has been adjusted
			if(series.MetaAttributes.TryGetFirstValue("OriginalStartDate", out DateTime originalStart) && seriesStart != originalStart) {
				return null;
			}
			// if the original end date os specified and doesn't match the series has been adjusted
			if(series.MetaAttributes.TryGetFirstValue("OriginalEndDate", out DateTime originalEnd) && seriesEnd != originalEnd) {
				return null;
			}

			return series.PrimaryName;
		}

		/// <summary>
		/// Compares every value with the first using approximate equality. A vector of zero or one
		/// values skips the loop and counts as constant.
		/// </summary>
		private static bool IsVectorConstant(Vector v) {
			for(var i = 1; i < v.Count; i++) {
				if(!NumericalUtilities.AreValuesApproximatelyEqual(v[0], v[i])) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The series supplies the expected row count, the start index and each observation's
		/// properties. The file must therefore hold one row per input observation, in the same
		/// order.
		/// </summary>
		private ObservationValueCollection? ReadValues(Series series, string seriesFileName) {
			if(series is null) {
				throw new InvalidOperationException("No series has been specified");
			}

			try {
				var observations = series.Observations;
				var startIndex = observations.StartIndex;
				var count = observations.Count;
				var result = new ObservationValue[count];

				// We've just ran x13, so the file should be there. IOException is caught below
				// in case the file was deleted in the meantime.
				using(var seriesFileStream = m_fileAccessor.Open(seriesFileName, true, false))
				using(var seriesFileReader = new StreamReader(seriesFileStream, Encoding.ASCII)) {
					// The first two lines are the headers of the TSV file. They should always be
					// there, so their existance is not checked.
					seriesFileReader.ReadLine(); // Remove headers
					// Each later line must have exactly two tab-separated fields, and the second
					// is parsed as an invariant-culture number.
					seriesFileReader.ReadLine(); // Remove headers

					for(var i = 0; i < count; i++) {
						// Too few rows throws. For example, a 120-observation series whose file
						// ends after 100 data rows reports "Expected 120 observations, but found
						// only 100"; rows beyond count are never read.
						var line = seriesFileReader.ReadLine() ??
											 throw new InvalidOperationException(
												 string.Format(CultureInfo.CurrentCulture,
													 "Expected {0} observations, but found only {1}",
													 count, i));

						var parts = line.Split(StringConstants.TabSeparator);
						if(parts.Length != 2) {
							throw new InvalidOperationException(
								string.Format(CultureInfo.CurrentCulture, "Error parsing observation on line {0}: '{1}'",
									i, line));
						}

						if(!double.TryParse(parts[1], NumberStyles.Float, NumberFormatInfo.InvariantInfo,
							   out var v)) {
							throw new InvalidOperationException(
								string.Format(CultureInfo.CurrentCulture, "Error parsing number on line {0}: '{1}'",
									i, line));
						}

						// Indexing adds startIndex because the collection's indices begin there.
						// Each output value keeps the properties of the matching input
						// observation.
						var properties = observations[i + startIndex].Properties;
						result[i] = new ObservationValue(v, properties);
					}
				}

				// Using the input start index lines the output up with the series, trimmed or not.
				return new ObservationValueCollection(result, series.Observations.StartIndex);
			} catch(IOException ex) {
				m_logger.LogInfo(ex, $"Failed to read seasonally adjusted data stream '{seriesFileName}'");
				return null;
			}
		}

		/// <summary>The path to X13 seasonal adjustment engine.</summary>
		private static Lazy<string> X13AsPath { get; } = new(() => {
			// The factory runs once, on first use. A Lazy built this way also caches a thrown
			// exception, so after a failed lookup every later access rethrows without searching
			// again.
			if(!Environment.Is64BitOperatingSystem) {
				throw new PlatformNotSupportedException();
			}

			string? dir;
			try {
				// The directory of the executing assembly's code base is the root of the search.
				dir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
			} catch(Exception ex) {
				var logger = LoggerFactory.CreateLogger(typeof(X13Specification));
				logger.LogError(ex,$"Failed to locate x13as.exe, CodeBase={Assembly.GetExecutingAssembly().CodeBase}");
				throw;
			}

			// Three locations are tried in order: beside the assembly, in an x64 subfolder, and in
			// runtimes\win-x64\native. The first one that exists is used.
			var path = Path.Combine(dir, "x13as.exe");
			if(File.Exists(path)) {
				return path;
			}

			var path2 = Path.Combine(dir, Path.Combine("x64", "x13as.exe"));
			if(File.Exists(path2)) {
				return path2;
			}

			var path3 = Path.Combine(dir, Path.Combine("runtimes\\win-x64\\native", "x13as.exe"));
			if(File.Exists(path3)) {
				return path3;
			}

			// All three tried paths are logged before throwing, so the search can be checked from
			// the log.
			var logger2 = LoggerFactory.CreateLogger(typeof(X13Specification));
			logger2.LogError($"Failed to locate x13as.exe, tried '{path}', '{path2}' and '{path3}', CodeBase={Assembly.GetExecutingAssembly().CodeBase}");
			throw new InvalidOperationException("Failed to locate x13as.exe");
		});

		/// <summary>
		/// Searches for settings with which the seasonal adjustment succeeds. The returned JSON settings
		/// are null when the default settings can be used.
		/// </summary>
		public async Task<(string? JsonSettings, string settingHash, string specHash, X13CachedResult? CachedResult)> TestSettings(
			X13Specification spec, ISeriesCatalog seriesCatalog, CancellationToken cancellationToken) {
			// Returns null JSON when all detection flags succeed; otherwise it returns the series'
			// hint JSON updated with the working flags. Both hashes and the cached result come
			// from the spec that succeeded.
			if(spec.Series is null) {
				throw new InvalidOperationException("No series has been specified");
			}

			JsonObject json;

			// Only the first X13Hints value is used. Missing metadata or no values give an empty
			// object, as does text that parses to null.
			if(spec.Series.MetaAttributes is null || !spec.Series.MetaAttributes.TryGetValues("X13Hints", out List<object>? list)) {
				list = new List<object>();
			}

			json = list.Count > 0
				? JsonNode.Parse(list.First().ToString() ?? string.Empty)?.AsObject() ?? new JsonObject()
				: new JsonObject();

			// The copy keeps the assignments below from altering the caller's instance.
			var initialSpec = spec with { };

			JsonNode? value;
			// A Method hint of Methods_X13 selects X13, and any other parseable value selects
			// SEATS. A missing or unparseable hint defaults to X13.
			initialSpec.AdjustmentMethod = json.TryGetPropertyValue("Method", out value) &&
			                               value is not null &&
			                               Enum.TryParse<SeasonalAdjustmentX13Method>(value.GetValue<string>(), out var hint)
				                               ? hint == SeasonalAdjustmentX13Method.Methods_X13 ? X13Method.X13 : X13Method.SEATS
				                               : X13Method.X13;
			// Constant regression is on only when the hint is present and true.
			initialSpec.ConstantRegression = json.TryGetPropertyValue("UseConstantRegression", out value) &&
			                                 value is not null &&
			                                 value.GetValue<bool>();

			// Loads the one holiday series named by HolidayType and aligns it to the target
			// series. A failed load surfaces as a DownloadException carrying the failure's
			// message, and without HolidayType the spec gets null holidays.
			async Task<HolidayRegressor[]?> GetHolidays() {
				if(json.TryGetPropertyValue("HolidayType", out value) && value is not null) {
					var holiday = value.GetValue<string>();

					return await Task.WhenAll(seriesCatalog.LoadSeriesAsync(new[] { holiday },
						new CalculationContext(CachePreference.DownloadIfOlder), cancellationToken).Select(
						async (task, i) => {
							var r = await task.ConfigureAwait(false);

							var s = r.Result(
								ex => new DownloadException("Failed to download holiday series + '" + holiday + "': " +
								                            ex.Message)
							);
							return new HolidayRegressor(s.Name,
								SeasonalAdjustmentX13Analysis.GetHolidayVector(spec.Series, s));
						}
					)).ConfigureAwait(false);
				}

				return null;
			}

			initialSpec.Holidays = await GetHolidays().ConfigureAwait(false);

			spec = initialSpec;

			// Base, none
			var setting = X13Flags.All;
			// Decrements the numeric flag value from All down to None, so every value in between
			// is tried in descending order, and the first success ends the search.
			for(; setting >= X13Flags.None; setting--) {
				spec = spec with {
					AutoARIMA=(setting & X13Flags.ARIMA) != 0,
					AutoTradingDay = (setting & X13Flags.TradingDay) != 0,
					AutoEaster = (setting & X13Flags.Easter) != 0,
					AutoOutlier = (setting & X13Flags.Outlier) != 0
				};

				// SEATS requires ARIMA, so combinations without it are skipped for that method.
				if(spec.AdjustmentMethod == X13Method.SEATS && !spec.AutoARIMA) {
					continue;
				}

				if(setting == X13Flags.None) {
					m_logger.LogInfo($"Attempting seasonal adjustment on {spec.Series.Name} with: None");
				} else {
					var settingFlags = new List<string>();

					if(spec.AutoARIMA) {
						settingFlags.Add("ARIMA");
					}

					if(spec.AutoTradingDay) {
						settingFlags.Add("Trading day");
					}

					if(spec.AutoEaster) {
						settingFlags.Add("Easter");
					}

					if(spec.AutoOutlier) {
						settingFlags.Add("Outlier");
					}
					m_logger.LogInfo($"Attempting seasonal adjustment on {spec.Series.Name} with: {string.Join(", ", settingFlags)}");
				}

				// Each attempt is a full DoCalculation run, with its own semaphore slot and
				// timeout. Validation exceptions it throws, such as for a constant holiday
				// regressor, escape this loop.
				var x13Output = await DoCalculation(spec, cancellationToken).ConfigureAwait(false);
				// The report is disposed at the end of each iteration, after its directory has
				// been serialized into the cached result below.
				using var rep = x13Output.Report;
				// Success needs both an error-free report and adjusted values; anything else moves
				// on to the next lower flag value.
				if(rep is { HasErrors: false } && x13Output.AdjustedValues is not null) {
					// The cache key comes from the settings that worked, not from the starting
					// spec.
					var specCacheString = GetJsonCacheParameter(spec);

					var result = new X13CachedResult(spec.SpecOutputInvariant,
						GetCachedSeries(x13Output.AdjustedValues, spec.Series),
						string.Empty,
						GetCachedSeries(x13Output.TrendValues, spec.Series),
						GetCachedSeries(x13Output.SeasonalComponentValues, spec.Series),
						GetCachedSeries(x13Output.IrregularComponentValues, spec.Series),
						string.Empty, // Adjustment values = e
						string.Empty, // Updated Model Span = qm2
						string.Empty, // Model forecast = q

						// Reports
						X13PartialHtmlReport.SerializeReportToCache(Path.GetDirectoryName(rep.Path),
							rep.ErrorMessage)
					);

					// We've found the settings which we do not need to changed on the analytic properties.
					if(setting == X13Flags.All) {
						// Success with every flag means the defaults already work, so no JSON is
						// returned.
						return (null, spec.HashOutputInvariant, specCacheString, result);
					}

					m_logger.LogInfo("Found valid settings for seasonal adjustment");
					// Only the four Use* keys are written. Method, UseConstantRegression and
					// HolidayType keep their hinted values.
					json["UseARIMA"] = spec.AutoARIMA;
					json["UseTradingDayDetection"] = spec.AutoTradingDay;
					json["UseEasterDetection"] = spec.AutoEaster;
					json["UseAutoDetectOutlier"] = spec.AutoOutlier;

					return (json.ToString(), spec.HashOutputInvariant, specCacheString, result);
				}
			}

			// Reached only when every tried combination, down to None, failed.
			throw new InvalidDataException("Series is invalid for X13 calculations");
		}

		/// <summary>
		/// A null component gives an empty CachedSeries. Otherwise the values are stringified with
		/// the 1d argument and dated from the original series' calendar at the result's start
		/// index.
		/// </summary>
		private static CachedSeries GetCachedSeries(ObservationValueCollection? observationValues, Series originalSeries) {
			if(observationValues == null)
				return new CachedSeries();

			return new CachedSeries() {
				Observations = observationValues.ToString(1d),
				StartDate = originalSeries.Calendar.GetTimeFromIndex(observationValues.StartIndex)
			};
		}

		/// <summary>
		/// Sorting the keys makes the serialized string independent of insertion order, so equal
		/// settings always produce equal keys. The FormatVersion entry becomes part of every key.
		/// </summary>
		public static string GetJsonCacheParameter(X13Specification spec) {
			var dict = spec.GetSettingsDictionary();
			dict["FormatVersion"] = 1;
			dict.Remove("mode"); // We don't want 'ON'/'OFF' to be part of the cache key.

			return JsonSerializer.Serialize(new SortedDictionary<string, object?>(dict));
		}

		// Limits the concurrent calls to x13as.exe.
		// Leaves one processor free to avoid maxing out CPU resources.
		private static readonly SemaphoreSlim SemaphoreWork = new(
			Math.Max(1, Environment.ProcessorCount - 1)
		);
	}
}

/*
 * Serves series and entities to the browse framework from Excel data read over OleDb, using the
 * definitions held by the collection source. LoadSeriesAsyncOverride runs the OleDb work on an STA
 * thread. It uses the current thread if that is already STA; otherwise it starts a new thread and
 * completes per-name TaskCompletionSources in request order. LoadSeries queries the definition's
 * data range and converts the last column to scaled values. It optionally pairs them with dates
 * from the first column, drops leading missing values, truncates to the frequency's length limit,
 * and builds the series. Entities and the navigation tree come from the same definition collection
 * and do not touch the workbook.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ZallaRen.Browse.TreeModel;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Providers;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Providers.Excel
{
    public sealed class ExcelSeriesProvider : BrowseProviderBase
    {
        private readonly IUsageCounter m_usageCounter;
        private readonly IDictionaryAttributeCollectionSource m_dictionarySource;
        private readonly IEntityDefinitionCollectionSource m_entityDefinitionCollectionSource;
        private readonly IErrorSink m_errorSink;
        private readonly IExcelDateParser m_dateInterpreter;

        private readonly IConnectionProvider<ExcelSeriesDefinition> m_connectionProvider;

        public ExcelSeriesProvider(
            ILogger logger,
            [NotNull] IConnectionProvider<ExcelSeriesDefinition> connectionProvider,
            [NotNull] IExcelSeriesDefinitionCollectionSource definitionCollectionSource,
            [NotNull] IDictionaryAttributeCollectionSource dictionarySource,
            [NotNull] IEntityDefinitionCollectionSource entityDefinitionCollectionSource,
            [NotNull] IErrorSink errorSink,
            [NotNull] IUsageCounter usageCounter,
            [NotNull] IExcelDateParser dateInterpreter)
            : base(logger)
        {
            DefinitionCollectionSource = definitionCollectionSource;
            m_dictionarySource = dictionarySource;
            m_entityDefinitionCollectionSource = entityDefinitionCollectionSource;
            m_errorSink = errorSink;
            m_connectionProvider = connectionProvider;
            m_usageCounter = usageCounter;
            m_dateInterpreter = dateInterpreter;
        }

        protected override IEnumerable<Task<DownloadResult<Series>>> LoadSeriesAsyncOverride(
            IEnumerable<ItemRequest> names,
            CalculationContext calculationContext,
            CancellationToken cancellationToken)
        {
            ArgumentNullExceptionEx.ThrowIfNull(names, nameof(names));

            // Read once so that every name in the batch resolves against the same version of the
            // definitions.
            var updatedCollection = DefinitionCollectionSource.SeriesDefinitionCollection;

            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                // We're in an STA thread, which means we can just call our worker method directly.
                var results = DownloadSeriesWorker(names, updatedCollection);
                // The work is already done synchronously here; each result is only wrapped in a
                // completed task.
                return results.Select(TaskUtilities.CreateCompletedTask);
            }

            // We CAN return the results to the caller directly, but then our thread can be reused.
            // Create a TaskCompletionSource per series in the same order as the series to return to the caller immediately.
            var tcs = names.Select(n => new TaskCompletionSource<DownloadResult<Series>>()).ToList();

            // Kick off a thread to do all of our OleDB work.
            var thread = new Thread(() =>
            {
                List<DownloadResult<Series>> results;
                try
                {
                    results = DownloadSeriesWorker(names, updatedCollection);
                }
                catch (Exception ex)
                {
                    // Any exception that escapes the worker fails every task in the batch with the
                    // same exception.
                    foreach (var t in tcs)
                    {
                        t.SetException(ex);
                    }

                    return;
                }

                // Index alignment holds because the worker adds exactly one result per name, in
                // order. This requires names to yield the same sequence each time it is
                // enumerated, since it is enumerated both here and above.
                for (var i = 0; i < tcs.Count; i++)
                {
                    tcs[i].SetResult(results[i]);
                }
            });
            // The apartment state has to be set before Start, because it cannot be changed once
            // the thread is running.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Returns without waiting for the thread. The cancellation token is not passed to the
            // worker.
            return tcs.Select(t => t.Task);
        }

        /// <remarks>
        /// <para>
        /// <b>Important:</b> This method must be called with the thread's apartment state set to STA. 
        /// </para>
        /// <para>
        /// Please see https://www.microsoft.com/en-us/download/details.aspx?id=11988 for an explanation why the
        /// Microsoft Office Access OleDB provider uses STA.
        /// </para>
        /// </remarks>
        private List<DownloadResult<Series>> DownloadSeriesWorker(IEnumerable<ItemRequest> names, ExcelSeriesDefinitionCollection updatedCollection)
        {
            // Errors for each name become failed DownloadResults rather than exceptions, so the
            // list always ends up with one entry per request.
            var result = new List<DownloadResult<Series>>();
            foreach (var (name, backadjustWeekends) in names)
            {
                DownloadResult<Series> downloadResult;
                var nameString = name.Name;

                // The lookup uses the name without its prefix, while the prefixed name becomes the
                // series name.
                if (updatedCollection.TryGetSpecification(name.NameWithoutPrefix, out var specification))
                {
                    try
                    {
                        var newSeries = LoadSeries(nameString, specification);
                        downloadResult = DownloadResult.Create(newSeries, DownloadItemCacheStatus.Miss);
                    }
                    catch (OleDbException ex) when (ex.HResult == unchecked((int)0x80040E37))
                    {
                        // The exception filter picks out one specific HResult and reports the
                        // configured data range. Because this catch precedes the general OleDb
                        // catch, every other OleDb error gets the message about the file being
                        // unavailable.
                        downloadResult = new DownloadResult<Series>(new DownloadException("Could not read series, please verify data exists where it was specified: " + specification.DataRange.DisplayText, ex));
                    }
                    catch (OleDbException ex)
                    {
                        downloadResult = new DownloadResult<Series>(new DownloadException("Could not read Excel file, perhaps it is opened exclusively by some one. Please save and close the source document.", ex));
                    }
                    catch (InvalidOperationException ex) when (ex.Message.Equals("Unable to find any suitable OleDb provider for Microsoft Excel.", StringComparison.OrdinalIgnoreCase))
                    {
                        // This case is recognised only by its exact message text, compared
                        // case-insensitively, and that message is passed through unchanged.
                        downloadResult = new DownloadResult<Series>(new DownloadException(ex.Message, ex));
                    }
                    catch (Exception ex)
                    {
                        // An existing DownloadException is kept as-is; anything else is wrapped
                        // with the series name.
                        downloadResult = new DownloadResult<Series>(ex as DownloadException ?? new DownloadException("Failed to download series " + name, ex));
                    }
                }
                else
                {
                    downloadResult = new DownloadResult<Series>(new DownloadException(string.Format(CultureInfo.InvariantCulture, "Could not locate in-house series with name '{0}'", name)));
                }

                result.Add(downloadResult);
            }

            return result;
        }

        protected override IEnumerable<Task<DownloadResult<IEntity>>> LoadEntitiesAsyncOverride(
            IEnumerable<ItemRequest> names,
            CalculationContext calculationContext,
            CancellationToken cancellationToken)
        {
            // Entities only wrap the definition, so no OleDb access or STA thread is needed here.
            var updatedCollection = DefinitionCollectionSource.SeriesDefinitionCollection;

            var result = names
                .Select(name =>
                {
                    if (updatedCollection.TryGetSpecification(name.Name.NameWithoutPrefix, out var specification))
                    {
                        var newSeries = new ExternalProviderEntity(specification, this);
                        return new DownloadResult<IEntity>(newSeries, DownloadItemCacheStatus.Miss);
                    }

                    return new DownloadResult<IEntity>(new DownloadException(string.Format(CultureInfo.InvariantCulture, "Could not locate in-house series with name '{0}'", name)));
                })
                .Select(TaskUtilities.CreateCompletedTask);
            return result;
        }

        private Series LoadSeries(string prefixedName, ExcelSeriesDefinition specification)
        {
            var attributes = specification.MetaAttributes;
            // Scale is a power of ten. For example, Scale 3 gives 1000, turning a cell value of
            // 2.5 into 2500, and Scale -2 gives 0.01.
            double scaleFactor = 1f;
            int scale;
            if (attributes.TryGetFirstValue("Scale", out scale))
            {
                scaleFactor = Math.Pow(10, scale);
            }

            var frequency = EnumPoly.Parse<SeriesCalendarFrequency>(attributes.GetFirstValue<string>("Frequency"), true);
            var skipLeadingMissingValues = false;
            var values = new List<ObservationValue>();
            var dateValues = new List<(DateTime date, ObservationValue value)>();

            var realCount = 0;

            using (var connection = m_connectionProvider.CreateConnection(new[] { specification }))
            {
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    // Closing brackets are removed so the range text cannot end the bracketed
                    // table name early.
                    cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM [{0}]", specification.DataRange.Query?.Replace("]", string.Empty));
                    using (var reader = cmd.ExecuteReader())
                    {
                        var totalColumns = reader.FieldCount;

                        // The value is always read from the last column. When HasDates is set, the
                        // date comes from column 0.
                        var valueColumnIndex = totalColumns - 1;
                        ObservationValue value;
                        while (reader.Read())
                        {
                            GetObservationValue(reader.GetValue(valueColumnIndex), scaleFactor, out value);

                            // Despite its name, the flag stays false until the first non-missing
                            // value, and later missing values are kept as gaps. For example, rows
                            // missing, missing, 4, missing, 5 yield 4, missing, 5.
                            if (value.IsMissing && !skipLeadingMissingValues)
                            {
                                continue;
                            }

                            skipLeadingMissingValues = true;

                            if (specification.HasDates)
                            {
                                // Rows that produce no date are dropped and not counted. The flag
                                // has already been set, so the rows that follow are still kept.
                                if (!TryGetDate(reader.GetValue(0), out var candidate) || candidate == null)
                                {
                                    continue;
                                }

                                dateValues.Add(new ValueTuple<DateTime, ObservationValue>(candidate.Value, value));
                            }
                            else
                            {
                                values.Add(value);
                            }

                            ++realCount;
                        }
                    }
                }
            }

            // A daily series defaults to the business week (Monday to Friday). A DayMask attribute
            // overrides the default for any frequency.
            var customWeekendMask = frequency == SeriesCalendarFrequency.Daily ? Weekdays.MondayToFriday : Weekdays.All;
            if (attributes.TryGetFirstValue("DayMask", out int calendarDays))
            {
                // The integer attribute is cast straight to the Weekdays flags and replaces the
                // frequency default.
                customWeekendMask = (Weekdays)calendarDays;
            }

            if (!SeriesCalendar.IsLengthWithinBounds(realCount, frequency))
            {
                // realCount is capped here, and the Take calls below use it to cut the collected
                // values to that length.
                realCount = SeriesCalendar.MaxLengthForFrequency(frequency);
                m_errorSink.ReportWarning("The Excel series {0} is too long and was truncated. A series with frequency '{1}' cannot have more than {2} observations", prefixedName, frequency, realCount);
            }

            var seriesCreator = new ExcelSeriesCreator(prefixedName, specification.MetaAttributes, frequency, customWeekendMask);

            Series newSeries;

            if (!specification.HasDates)
            {
                newSeries = seriesCreator.CreateSeries(values.Take(realCount).ToList());
            }
            else
            {
                newSeries = seriesCreator.CreateSeries(dateValues.Take(realCount).ToList());
            }

            m_usageCounter.Increment(@"MainApp.ExcelDB.Load");

            return newSeries;
        }

        /// <summary>
        /// DBNull gives a missing value. A non-empty string is parsed with the current culture, and
        /// a failed parse gives a missing value. Anything else is unboxed as double, so boxed
        /// values of other types and empty strings throw InvalidCastException and also become
        /// missing.
        /// </summary>
        private static void GetObservationValue(object value, double scaleFactor, out ObservationValue observationValue)
        {
            if (value.Equals(DBNull.Value))
            {
                observationValue = ObservationValue.Missing;
                return;
            }

            try
            {
                double numValue;
                if (value is string s && !string.IsNullOrEmpty(s))
                {
                    if (!double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out numValue))
                    {
                        observationValue = ObservationValue.Missing;
                        return;
                    }
                }
                else
                {
                    numValue = (double)value;
                }

                // The scale factor is applied to every numeric value, whether it came from text or
                // from a number.
                observationValue = new ObservationValue(scaleFactor * numValue);
            }
            catch (InvalidCastException)
            {
                observationValue = ObservationValue.Missing;
            }
        }

        /// <summary>
        /// DBNull and non-string values other than DateTime return false. A DateTime is returned
        /// directly. A non-empty string is tried first as an OA-style value and then as a date
        /// string.
        /// </summary>
        private bool TryGetDate(object candidate, out DateTime? date)
        {
            date = null;
            if (candidate.Equals(DBNull.Value))
            {
                return false;
            }

            if (candidate is DateTime returnDate)
            {
                date = new DateTime?(returnDate);
                return true;
            }

            try
            {
                if (!(candidate is string s) || string.IsNullOrEmpty(s))
                {
                    return false;
                }

                if (m_dateInterpreter.TryParseExcelDate(s, ExcelDateKind.StringOA, out returnDate))
                {
                    date = returnDate;
                    return true;
                }

                if (m_dateInterpreter.TryParseExcelDate(s, ExcelDateKind.StringDate, out returnDate))
                {
                    date = returnDate;
                    return true;
                }
            }
            catch (InvalidCastException)
            {
                return false;
            }

            return true;
        }

        public override void Configure(SeriesProviderDescriptor descriptor)
        {
            base.Configure(descriptor);
            // The descriptor's configuration path is forwarded so that the definitions load from
            // the file this provider was configured with.
            DefinitionCollectionSource.UpdateConfigurationPath(descriptor.ConfigurationPath);
        }

        public override Task<bool> IsReadOnly() => TaskUtilities.CompletedFalse;

        public override bool AllowManualRefresh => true;

        protected override Task<INavigationTree> LoadTreeOverride(string name, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            // Only these two tree names produce a tree; any other name completes with null.
            if (name == "selectseries" || name == "inhouse")
            {
                return Task.Factory.StartNew
                (
                    () =>
                    {
                        // Runs on the default scheduler, so reading the collection, which may
                        // reload the configuration, happens off the caller's thread.
                        var seriesCollection = DefinitionCollectionSource.SeriesDefinitionCollection;
                        if (seriesCollection == null)
                        {
                            return null;
                        }

                        // The dictionary's indexer is used directly, so both the "Region" and
                        // "Category" attributes must exist.
                        var region = this.m_dictionarySource.AttributeCollection["Region"];
                        var category = this.m_dictionarySource.AttributeCollection["Category"];

                        var node = new ExcelNavigationTreeNode(this, seriesCollection, m_entityDefinitionCollectionSource, region, category);
                        // The identity comes from the collection's LastChanged, so a reload with a
                        // new timestamp gives the tree a new identity.
                        return (INavigationTree)new ExcelNavigationTree(Descriptor.Prefix, seriesCollection.LastChanged.GetHashCode(), new[] { node });
                    },
                    CancellationToken.None,
                    TaskCreationOptions.None,
                    TaskScheduler.Default
                );
            }

            return Task.FromResult<INavigationTree>(null);
        }

        public IExcelSeriesDefinitionCollectionSource DefinitionCollectionSource { get; }

        /// <summary>
        /// Holds the values passed in and adds no behaviour of its own.
        /// </summary>
        private sealed class ExcelNavigationTree : INavigationTree
        {
            public ExcelNavigationTree(string providerPrefix, int identity, IReadOnlyCollection<INavigationTreeNode> children)
            {
                ProviderPrefix = providerPrefix;
                Identity = identity;
                Children = children;
            }

            public IReadOnlyCollection<INavigationTreeNode> Children { get; }

            public int Identity { get; }

            public string ProviderPrefix { get; }
        }
    }
}

/*
 * Extends each channel's time series with forecast values and fills the gaps in the extended
 * range. PreCalculation runs over all tasks first. It turns each channel's configured forecasts
 * into indexed observations, stores them by channel id, and grows a shared calendar so the
 * furthest forecast index fits. CalculateTask then merges each channel's forecasts into its series
 * on that calendar and applies the chosen missing-value method from the observation before the
 * forecasts to the series end. PostCalculation clears the shared map and calendar, so the three
 * steps belong together in that order for each run.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Forecast;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable

namespace ZallaRen.Analytics.Analyses.Forecast
{
    public class ForecastAnalysis : CalculatorWithChannelsBase<ForecastProperties, ForecastChannelProperties, ChannelCalculationTask<ForecastProperties, ForecastChannelProperties>>
    {
        /// <summary>
        /// Forecast observations keyed by input channel id, built in PreCalculation. A channel gets
        /// an entry only when its forecasts produced at least one observation. PostCalculation sets
        /// this back to null.
        /// </summary>
        private Dictionary<string, IReadOnlyCollection<(int index, ObservationValue value)>>? m_channelForecastMap;
        /// <summary>
        /// Shared calendar for every output series. It is taken from the last non-error input
        /// series seen in PreCalculation, and may be replaced by a longer calendar there so that
        /// forecasts fit.
        /// </summary>
        private SeriesCalendar? m_calendar;

        public ForecastAnalysis(IConverter converter, ILogger logger, RecordFactory recordFactory, IUsageCounter usageCounter)
            : base(converter, logger, recordFactory, () => new ChannelCalculationTask<ForecastProperties, ForecastChannelProperties>())
        {
            // Counts each construction of this analysis under the forecast usage key.
            usageCounter.Increment("Framework.Analysis.Forecast");
        }

        /// <summary>
        /// Gets the analysis information.
        /// </summary>
        /// <value>
        /// the analysis information.
        /// </value>
        public override IAnalysisInformation AnalysisInformation
        {
            get
            {
                return ForecastAnalysisInformation;
            }
        }

        /// <summary>
        /// Single shared instance, also returned by AnalysisInformation.
        /// </summary>
        public static ForecastAnalysisInformation ForecastAnalysisInformation { get; } = new();

        /// <summary>
        /// Channels without a list id, or with custom settings, keep the properties just loaded.
        /// For other list channels, the missing-value method and the forecast preference are taken
        /// from the list's internal channel settings.
        /// </summary>
        protected override ForecastChannelProperties LoadChannelPropertiesAndStoreSettings(CalculationResult result, AnalysisProperties analysisProperties, ChannelCalculationResult channel)
        {
            var loaded = AnalysisHelper.LoadChannelPropertiesAndStoreSettings<ForecastChannelProperties>(Converter, result, analysisProperties, channel);

            if (channel.ListId == null || loaded.IsCustom)
            {
                return loaded;
            }

            var internalSettings = result.FindInternalChannelSettings(channel.ListId);

            var forExtensions = new ForecastChannelProperties();
            internalSettings.AnalysisChannelProperties.LoadRecord(forExtensions, Converter);

            loaded.ListId = channel.ListId;
            loaded.MissingValueMethod = forExtensions.MissingValueMethod;
            loaded.Forecast.PreferForecasts = forExtensions.Forecast.PreferForecasts;
            // Stores the merged properties back as this channel's internal settings, so later
            // lookups see the values taken from the list.
            result.StoreInternalChannelSettings(new InternalChannelSettings(analysisProperties.GetOrCreateChannelProperties(channel.Id), channel, null, loaded));

            return loaded;
        }

        protected override bool CalculateTask(ChannelCalculationTask<ForecastProperties, ForecastChannelProperties> calculationTask, IProgressReportTracker progressReporter)
        {
            // An input error is copied to the output and the task still returns true, with no
            // output series set.
            calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
            if (calculationTask.OutputCalculationResult.ErrorMessage != null)
            {
                return true;
            }

            var input = calculationTask.InputCalculationResult.Series!;

            // The series is rebuilt on m_calendar, which may be longer than the input's own
            // calendar after PreCalculation. It takes the output's meta attributes.
            var series = new Series(input.Name, input.PrimaryName, input.Observations, m_calendar, calculationTask.OutputCalculationResult.MetaAttributes, null);

            // With no calendar, or no stored forecasts for this channel, the rebuilt series is the
            // result and no gap filling happens.
            if (m_calendar == null || !m_channelForecastMap!.TryGetValue(calculationTask.InputCalculationResult.Id, out var forecast))
            {
                calculationTask.OutputCalculationResult.Series = series;
                return true;
            }

            var converter = new ForecastConverter(calculationTask.ChannelProperties!.Forecast);

            var seriesWithForecasts = converter.Convert(series, m_calendar, forecast);

            // Starting from the first forecast index, this finds the index that
            // GetPreviousValueIndex reports as the preceding value. Gap filling starts from there.
            var previousObservationIndex = ForecastConverter.GetPreviousValueIndex(forecast.First().index, seriesWithForecasts.Observations, forecast);

            // Counts the positions from that index to one past the series end. Example: StartIndex
            // 10 and Count 20 end at 30; with a previous index of 25, futureCount is 5.
            var futureCount = (seriesWithForecasts.Observations.StartIndex + seriesWithForecasts.Observations.Count) - previousObservationIndex;

            switch (calculationTask.ChannelProperties.MissingValueMethod)
            {
                // Auto resolves to None when the meta attributes match ContainsAny("Class",
                // "flow"), and to PreviousValue otherwise.
                case MissingValueMethod.Auto:
                    if (GetMissingValueMethodForAuto(calculationTask.OutputCalculationResult.MetaAttributes) != MissingValueMethod.PreviousValue)
                    {
                        goto case MissingValueMethod.None;
                    }

                    goto case MissingValueMethod.PreviousValue;

                // None keeps the merged series with its gaps as they are.
                case MissingValueMethod.None:
                    calculationTask.OutputCalculationResult.Series = seriesWithForecasts;
                    break;

                case MissingValueMethod.PreviousValue:
                    // Each filling converter gets previousObservationIndex and futureCount, the
                    // range from the last observation before the forecasts to the series end.
                    calculationTask.OutputCalculationResult.Series = new MissingToPreviousValueConverter(previousObservationIndex, futureCount).Convert(seriesWithForecasts, seriesWithForecasts.Calendar);
                    break;

                case MissingValueMethod.ZeroValue:
                    calculationTask.OutputCalculationResult.Series = new MissingToZeroValueConverter(previousObservationIndex, futureCount).Convert(seriesWithForecasts, seriesWithForecasts.Calendar);
                    break;

                case MissingValueMethod.LinearInterpolation:
                    calculationTask.OutputCalculationResult.Series = new MissingToLinearInterpolationValueConverter(previousObservationIndex, futureCount).Convert(seriesWithForecasts, seriesWithForecasts.Calendar);
                    break;

                case MissingValueMethod.NextValue:
                    calculationTask.OutputCalculationResult.Series = new MissingToNextValueConverter(previousObservationIndex, futureCount).Convert(seriesWithForecasts, seriesWithForecasts.Calendar);
                    break;

                default:
                    // Any method outside the five handled values throws instead of producing a
                    // series.
                    throw new ArgumentException("unknown missing value method");
            }

            return true;
        }

        protected override bool PreCalculation(IReadOnlyCollection<ChannelCalculationTask<ForecastProperties, ForecastChannelProperties>> calculationTasks, ICalculationCoordinator coordinator)
        {
            // A new map each run, so forecasts from an earlier run are not reused.
            m_channelForecastMap = new Dictionary<string, IReadOnlyCollection<(int index, ObservationValue value)>>();
            foreach (var channel in calculationTasks)
            {
                if (channel.InputCalculationResult.ErrorMessage != null)
                {
                    continue;
                }

                var input = channel.InputCalculationResult.Series!;

                // This is overwritten for every non-error channel, including those without
                // forecasts, so the last such channel's calendar is used.
                this.m_calendar = channel.InputCalculationResult.Series!.Calendar;
                var seriesForecast = channel.ChannelProperties!.Forecast;
                if (!seriesForecast.HasForecasts)
                {
                    continue;
                }

                var converter = new ForecastConverter(seriesForecast);
                // Turns the configured forecasts into (index, value) pairs against the calendar
                // and the input observations, using the channel's date and value methods.
                var forecastValues = converter.ConvertToObservations(seriesForecast.Forecasts, m_calendar, input.Observations, seriesForecast.DateMethod, seriesForecast.ValueMethod);

                // Empty results are not stored. CalculateTask therefore treats such a channel as
                // having no forecasts and never calls First on an empty collection.
                if (forecastValues.Count == 0)
                {
                    continue;
                }

                // Dictionary.Add throws if two tasks share an input id.
                m_channelForecastMap.Add(channel.InputCalculationResult.Id, forecastValues);
            }

            var lookup = m_channelForecastMap.Values;
            if (lookup.Count > 0 && !(m_calendar is null))
            {
                // Takes each channel's last pair as its furthest index, so the pairs are expected
                // in ascending index order.
                var max = lookup.Max(pair => pair.Last().index);

                // This is one past the calendar's final index.
                var current = m_calendar.StartIndex + m_calendar.Count;

                if (max >= current)
                {
                    // The number of indices still needed to reach max. Example: StartIndex 0 and
                    // Count 100 give current 100; with max 104, required is 104 - 99 = 5.
                    var required = max - (current - 1);

                    m_calendar = new SeriesCalendar(m_calendar, 0, required);
                }
            }

            return true;
        }

        protected override bool PostCalculation(IEnumerable<ChannelCalculationTask<ForecastProperties, ForecastChannelProperties>> calculationTasks, ICalculationCoordinator coordinator)
        {
            // Drops the per-run state so that nothing carries over into the next run.
            m_channelForecastMap = null;
            m_calendar = null;
            return true;
        }

        /// <summary>
        /// Always true, because output series are built on m_calendar rather than on their input
        /// calendars.
        /// </summary>
        protected override bool CreatesNewCalendar
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Rule used by MissingValueMethod.Auto in CalculateTask.
        /// </summary>
        private static MissingValueMethod GetMissingValueMethodForAuto(MetaAttributeCollection metaAttributeCollection)
        {
            return metaAttributeCollection.ContainsAny("Class", "flow")
                ? MissingValueMethod.None
                : MissingValueMethod.PreviousValue;
        }
    }

    /// <summary>
    /// Fixed metadata for the forecast analysis: a statistical analysis with time series in and out
    /// and no transitive capabilities.
    /// </summary>
    public class ForecastAnalysisInformation : AnalysisInformationBase
    {
        /// <summary>
        /// Gets the analysis name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public override string AnalysisName { get; } = "Forecast";

        /// <summary>
        /// Gets the analysis group.
        /// </summary>
        /// <value>
        /// The group.
        /// </value>
        public override AnalysisGroupKind AnalysisGroup { get; } = AnalysisGroupKind.Statistical;

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <value>
        /// The name of the display.
        /// </value>
        public override string DisplayName { get; } = "Forecast";

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public override string Description { get; } = "Adds forecasts to time series";

        /// <summary>
        /// Gets the input capabilities.
        /// </summary>
        /// <value>
        /// the input capabilities.
        /// </value>
        public override AnalysisDataCapabilities InputCapabilities { get; } = AnalysisDataCapabilities.TimeSeries;

        /// <summary>
        /// Gets the output capabilities.
        /// </summary>
        /// <value>
        /// the output capabilities.
        /// </value>
        public override AnalysisDataCapabilities OutputCapabilities { get; } = AnalysisDataCapabilities.TimeSeries;

        /// <summary>
        /// Gets the transitive capabilities.
        /// </summary>
        /// <value>
        /// the transitive capabilities.
        /// </value>
        public override AnalysisDataCapabilities TransitiveCapabilities { get; } = AnalysisDataCapabilities.None;
    }
}

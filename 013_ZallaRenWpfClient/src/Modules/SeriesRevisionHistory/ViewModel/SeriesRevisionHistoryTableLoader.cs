/*
 * Turns a series that carries revisions into table columns, one per revision state, plus a title
 * for the grid. The name-based CreateChannels loads the series with the AvoidCache preference and
 * hands it to the series-based overload. That overload fetches the complete history, builds
 * channels via GetChannels and asks the title generator for titles. GetChannels gives each
 * revision a numbered channel and a format from GetSeriesFormatSuggestion, which derives decimals
 * and rounding from a sample of values made by GetValueSample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Controls.SeriesGridControl;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel
{
    public class SeriesRevisionHistoryTableLoader : ISeriesRevisionHistoryTableLoader
    {
        private readonly ISeriesWithRevisionsCatalog m_seriesCatalog;
        private readonly ITitleGenerator m_titleGenerator;

        /// <summary>
        /// Significant digits used for automatic formatting; the path with automatic formatting
        /// disabled uses 14 instead.
        /// </summary>
        private const int DefaultSignificantDigits = 5;


        public SeriesRevisionHistoryTableLoader(ISeriesWithRevisionsCatalog seriesCatalog, ITitleGenerator titleGenerator)
        {
            m_seriesCatalog = seriesCatalog;
            m_titleGenerator = titleGenerator;
        }

        public async Task<(ISeriesWithRevisions, IEnumerable<ITablePresentationChannel>, TitleGeneratorResult)?> CreateChannels(string seriesName, bool showValueErrors, bool disableAutomaticFormatting, bool skipIntegrityCheck = false)
        {
            // LoadSeriesAsync yields one task per requested name; Single takes the only one, and
            // the AvoidCache preference is passed along with it.
            var seriesResult = await m_seriesCatalog.LoadSeriesAsync(new [] { seriesName }, new CalculationContext(CachePreference.AvoidCache), CancellationToken.None).Single().ConfigureAwait(false);
            // A missing series gives null rather than an exception, which the caller treats as
            // nothing to show.
            if (seriesResult.Data == null) 
                return null;
            var series = seriesResult.Data;
            var (channels, titleResult) = await CreateChannels(series, showValueErrors, disableAutomaticFormatting, skipIntegrityCheck).ConfigureAwait(false);
            return (series, channels, titleResult);
        }

        public async Task<(IEnumerable<ITablePresentationChannel>, TitleGeneratorResult)> CreateChannels(ISeriesWithRevisions seriesWithRevisions, bool showValueErrors, bool disableAutomaticFormatting, bool skipIntegrityCheck = false)
        {
            // Thrown before any loading, so a caller that retries with skipIntegrityCheck gets
            // this same exception again.
            if (!seriesWithRevisions.SupportsCompleteHistory)
                throw new InvalidOperationException("The series does not support showing all revisions");

            IReadOnlyList<(DateTime revisionTime, Series series)> history;
            // Only the concrete type offers an integrity check and takes showValueErrors; other
            // implementations get their history asynchronously and ignore both flags.
            if (seriesWithRevisions is SeriesWithRevisions seriesWithRevisionsImpl)
            {
                if (!skipIntegrityCheck)
                {
                    var integrityOk = seriesWithRevisionsImpl.CheckIntegrity();
                    if (!integrityOk)
                        throw new InvalidOperationException("Integrity issues");
                }

                history = seriesWithRevisionsImpl.GetCompleteHistory(showValueErrors);
            }
            else
            {
                history = await seriesWithRevisions.GetCompleteHistory().ConfigureAwait(false);
            }

            var channels = GetChannels(history, disableAutomaticFormatting);
            // Titles come from the series' meta attributes alone, wrapped as a one-element
            // sequence.
            var titleResult = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries", seriesWithRevisions.MetaAttributes.Yield()).ConfigureAwait(false);
            return (channels, titleResult);
        }

        private static List<ITablePresentationChannel> GetChannels(
            IReadOnlyList<(DateTime revisionTime, Series series)> history,
            bool disableAutomaticFormatting)
        {
            var index = 0;
            var channels = new List<ITablePresentationChannel>();
            // Channels follow the history order, so the first history entry becomes column 0.
            foreach (var (revisionTime, series) in history)
            {
                // Each revision gets the running index as both channel id and display index, e.g.
                // three revisions give ids "0", "1", "2"; a revision time of DateTime.MinValue is
                // labelled Start, others show local time in the current culture's short date and
                // time pattern.
                var columnProperties = new TableChannelViewProperties
                {
                    Series = series,
                    AnalysisChannelId = index.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    IsIncluded = true,
                    DisplayIndex = index,
                    Description = revisionTime == DateTime.MinValue
                        ? "Start"
                        : revisionTime.ToLocalTime().ToString("g", System.Globalization.CultureInfo.CurrentCulture),
                    UseAutomaticValueSettings = true,
                };
                // Null start and end indexes mean the format sample covers every observation here.
                columnProperties.InitializeFormat(false, GetSeriesFormatSuggestion(series, columnProperties.AnalysisChannelId, DefaultSignificantDigits, null, null, disableAutomaticFormatting));
                channels.Add(columnProperties);
                index++;
            }

            return channels;
        }

        private static SingleSeriesTableFormatSuggestion GetSeriesFormatSuggestion(Series series, string channelId, int significantDigits, int? suggestedStartIndex, int? suggestedEndIndex, bool disableAutomaticFormatting)
        {
            var roundToSignificantDigits = 0;
            var dpCount = 0;
            // With no observations both values stay 0, meaning no decimal places and no rounding.
            if (series.Observations.Count > 0)
            {
                var sample = GetValueSample(series, suggestedStartIndex, suggestedEndIndex);
                // With automatic formatting off, values are not rounded and decimal places are
                // suggested from 14 significant digits; otherwise the utility returns both a
                // rounding and a precision for the requested digits.
                if (disableAutomaticFormatting)
                {
                    roundToSignificantDigits = 0;
                    dpCount = NumericalUtilities.SuggestDoubleFormatting(sample, 14);
                }
                else
                {
                    NumericalUtilities.SuggestDoubleFormatting(sample, significantDigits,
                        out roundToSignificantDigits, out var precision);
                    dpCount = precision;
                }
            }

            return new SingleSeriesTableFormatSuggestion(channelId, dpCount, roundToSignificantDigits);
        }

        private static double[] GetValueSample(Series series, int? suggestedStartIndex, int? suggestedEndIndex)
        {
            // Without bounds the sample is every observation's value in order.
            if (!suggestedStartIndex.HasValue && !suggestedEndIndex.HasValue)
                return series.Observations.Select(observation => observation.Value).ToArray();

            var seriesPeriodCalendar = series.Calendar;
            var observations = series.Observations;

            var sample = new List<double>();
            var startIndex = suggestedStartIndex ?? seriesPeriodCalendar.StartIndex;
            // The end is exclusive: a calendar starting at 10 with 4 periods samples indices 10 to
            // 13, and missing observations are skipped.
            var endIndex = suggestedEndIndex ?? seriesPeriodCalendar.StartIndex + seriesPeriodCalendar.Count;
            for (var index = startIndex; index < endIndex; index++)
            {
                var observationValue = observations[index];
                if (!observationValue.IsMissing)
                    sample.Add(observationValue.Value);
            }

            return sample.ToArray();
        }

    }
}

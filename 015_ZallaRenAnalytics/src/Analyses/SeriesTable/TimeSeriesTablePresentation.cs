/*
 * Presents time series as a table: each channel's input series and error message pass through
 * unchanged, and after calculation the successful series are gathered in setting-id order. The
 * title generator then supplies a common title and per-series titles, and a formatting instruction
 * is stored in the result's internal settings. The instruction holds one visible index range
 * shared by all series, taken from the table properties and the first series' calendar. It also
 * holds a precision suggestion per series, computed in parallel. CreateTableFormatInstruction is
 * public and static and uses no instance state.
 */
using System.Globalization;

using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Numerics;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.SeriesTable;

/// <summary>
/// Class TimeSeriesTablePresentation.
/// </summary>
public sealed class TimeSeriesTablePresentation
	: CalculatorWithChannelsBase<TableProperties, TableChannelProperties, ChannelCalculationTask<TableProperties, TableChannelProperties>>
{
	/// <summary>
	/// Significant digits used for precision suggestions when automatic formatting is enabled.
	/// </summary>
	private const int DefaultSignificantDigits = 5;

	private readonly ITitleGenerator m_titleGenerator;
	private readonly IConverter m_valueConverter;

	/// <summary>
	/// Initializes a new instance of the <see cref="TimeSeriesTablePresentation"/> class.
	/// </summary>
	/// <param name="converter">The converter.</param>
	/// <param name="logger">The logger.</param>
	/// <param name="recordFactory">The record factory.</param>
	/// <param name="titleGenerator">The title generator.</param>
	public TimeSeriesTablePresentation(
		IConverter converter,
		ILogger logger,
		RecordFactory recordFactory,
		ITitleGenerator titleGenerator)
		: base(converter, logger, recordFactory, () => new ChannelCalculationTask<TableProperties, TableChannelProperties>())
	{
		m_titleGenerator = titleGenerator;

		this.m_valueConverter = converter;
	}

	protected override async Task PostCalculationTasks(
		AnalysisProperties analysisProperties,
		CalculationResult result,
		ICalculationCoordinator coordinator)
	{
		var seriesMeta = new List<MetaAttributeCollection>();

		var seriesList = new List<Pair<string, Series>>();

		// Settings without a parent result are skipped. A channel with an error message or no
		// series is left out of both lists at once, so seriesList and seriesMeta stay aligned
		// position by position with the titles.
		foreach (var setting in result.InternalChannelSettings.Where(a => a.ParentCalculationResult != null).OrderBy(a => a.Id))
		{
			var channel = setting.ParentCalculationResult;

			if (string.IsNullOrEmpty(channel.ErrorMessage) && channel.Series != null)
			{
				seriesList.Add(Pair.Create(channel.Id, channel.Series));

				seriesMeta.Add(channel.MetaAttributes);
			}
		}

		var commonProperties = new TableProperties();

		// Table options such as the start and end times and the shortest-range flags are read from
		// the analysis properties with the converter.
		analysisProperties.LoadRecord(commonProperties, this.m_valueConverter);

		var titles = await this.m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
			"TimeSeries",
			seriesMeta,
			cancellationToken: coordinator.CancellationToken).ConfigureAwait(false);

		// A null common title becomes an empty string.
		result.InternalSettings = CreateTableFormatInstruction(
			commonProperties,
			new SeriesTableFormattingInstruction.SeriesTitleGeneratorResult(
				titles.CommonTitle ?? string.Empty,
				titles.UniqueTitles),
			seriesList);
	}

	public static SeriesTableFormattingInstruction CreateTableFormatInstruction(
		TableProperties commonProperties,
		SeriesTableFormattingInstruction.SeriesTitleGeneratorResult titleResult,
		List<Pair<string, Series>> seriesList)
	{
		// One suggestion slot per series, filled by index.
		var formatSuggestions = new SingleSeriesTableFormatSuggestion[seriesList.Count];

		int? suggestedStartIndex = null;
		int? suggestedEndIndex = null;

		// With no series the range ends stay null and the suggestion array is empty.
		if (seriesList.Count > 0)
		{
			var range = FigureOutIndexRange(commonProperties, seriesList);

			suggestedStartIndex = range.First;
			suggestedEndIndex = range.Second;

			// Each iteration writes only its own array slot and only reads the shared inputs.
			Parallel.For(
				0,
				formatSuggestions.Length,
				i =>
				{
					var seriesc = seriesList[i];
					formatSuggestions[i] = GetSeriesFormatSuggestion(seriesc.Second, seriesc.First, commonProperties.DisableAutomaticFormatting, DefaultSignificantDigits, suggestedStartIndex, suggestedEndIndex);
				});
		}

		return new SeriesTableFormattingInstruction(titleResult, suggestedStartIndex, suggestedEndIndex, formatSuggestions);
	}

	private static SingleSeriesTableFormatSuggestion GetSeriesFormatSuggestion(
		Series series,
		string channelId,
		bool disableAutomaticFormatting,
		int significantDigits,
		int? suggestedStartIndex,
		int? suggestedEndIndex)
	{
		var formatPrecision = 0;
		var precision = 0;

		// An empty series keeps both precisions at 0.
		if (series.Observations.Count > 0)
		{
			if (disableAutomaticFormatting)
			{
				precision = 0;
				// With automatic formatting disabled, precision stays 0 and only the format
				// precision is suggested, from the visible values and a fixed argument instead of
				// significantDigits.
				formatPrecision = NumericalUtilities.SuggestDoubleFormatting(GetValueSample(series, suggestedStartIndex, suggestedEndIndex), 14);
			}
			else
			{
				//if one of the indexes is present then it means the user changed the range of visible values so we should take this into account
				if (!suggestedStartIndex.HasValue && !suggestedEndIndex.HasValue)
				{
					// No range was chosen, so the suggestion uses every observation.
					NumericalUtilities.SuggestDoubleFormatting(series.Observations, significantDigits, out precision, out formatPrecision);
				}
				else
				{
					NumericalUtilities.SuggestDoubleFormatting(GetValueSample(series, suggestedStartIndex, suggestedEndIndex).ToList(), significantDigits, out precision, out formatPrecision);
				}
			}
		}

		return new SingleSeriesTableFormatSuggestion(channelId, formatPrecision, precision);
	}

	private static IEnumerable<double> GetValueSample(Series series, int? suggestedStartIndex, int? suggestedEndIndex)
	{
		var calendar = series.Calendar;
		var observations = series.Observations;

		// A null end falls back to the calendar's span with an exclusive end. For example,
		// StartIndex 10 and Count 5 visit indexes 10 through 14.
		var startIndex = suggestedStartIndex ?? calendar.StartIndex;
		var endIndex = suggestedEndIndex ?? calendar.StartIndex + calendar.Count;

		// The values are produced lazily, and missing observations are skipped.
		for (var index = startIndex; index < endIndex; index++)
		{
			var observation = observations[index];
			if (!observation.IsMissing)
			{
				yield return observation.Value;
			}
		}
	}

	/// <summary>
	/// Times are converted to indexes with the first series' calendar, and each end stays null when
	/// no rule sets it.
	/// </summary>
	private static Pair<int?, int?> FigureOutIndexRange(
		TableProperties commonProperties,
		List<Pair<string, Series>> seriesList)
	{
		var series = seriesList[0];

		var calendar = series.Second.Calendar;

		int? startIndex = null, endIndex = null;

		var startTime = commonProperties.StartTime;

		var endTime = commonProperties.EndTime;

		// StartAtShortest takes the latest start among all series. For example, starts 3, 7 and 5
		// give a start index of 7.
		if (commonProperties.StartAtShortest)
		{
			var samplingStart = int.MinValue;
			foreach (var currentSeries in seriesList)
			{
				var seriesStart = currentSeries.Second.Observations.StartIndex;
				if (seriesStart > samplingStart)
				{
					samplingStart = seriesStart;
				}
			}

			if (samplingStart != int.MinValue)
			{
				startIndex = samplingStart;
			}
		}
		else
		{
			// A time is converted only if the calendar has a frequency or the time already carries
			// an index.
			var allowSettingIndex = calendar.Frequency != SeriesCalendarFrequency.None || startTime.HasIndex;
			if (!startTime.IsEmpty && allowSettingIndex)
			{
				startIndex = startTime.GetCalendarIndex(calendar);
			}
		}

		// EndAtShortest takes the earliest exclusive end, StartIndex + Count. For example, series
		// (0, 10) and (2, 5) end at 10 and 7, so the end index is 7.
		if (commonProperties.EndAtShortest)
		{
			var samplingEnd = int.MaxValue;
			foreach (var currentSeries in seriesList)
			{
				var observations = currentSeries.Second.Observations;
				var seriesEnd = observations.StartIndex + observations.Count;
				if (samplingEnd > seriesEnd)
				{
					samplingEnd = seriesEnd;
				}
			}

			if (samplingEnd != int.MaxValue)
			{
				endIndex = samplingEnd;
			}
		}
		else
		{
			var allowSettingIndex = calendar.Frequency != SeriesCalendarFrequency.None || endTime.HasIndex;
			if (!endTime.IsEmpty && allowSettingIndex)
			{
				// The end time's calendar index is inclusive, and adding 1 makes it exclusive,
				// matching the loop bound in GetValueSample.
				endIndex = endTime.GetCalendarIndex(calendar, true) + 1;
			}
		}

		return Pair.Create(startIndex, endIndex);
	}

	/// <summary>
	/// Calculates the task.
	/// </summary>
	/// <param name="calculationTask">The calculation task.</param>
	/// <param name="progressReporter">The progress reporter.</param>
	/// <returns>System.Boolean.</returns>
	protected override bool CalculateTask(ChannelCalculationTask<TableProperties, TableChannelProperties> calculationTask, IProgressReportTracker progressReporter)
	{
		// The table does no computation of its own: each channel's error and series are copied
		// from input to output, and PostCalculationTasks reads them later.
		calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;

		calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;

		return true;
	}

	#region Implementation of IAnalysisCalculator

	/// <summary>
	/// Gets the <see cref="IAnalysisInformation" /> for the class.
	/// </summary>
	/// <value>The analytic information.</value>
	public override IAnalysisInformation AnalysisInformation => TablePresentationInformation;

	/// <summary>
	/// Gets the analysis description.
	/// </summary>
	/// <value>The analysis description.</value>
	public static TimeSeriesTablePresentationInformation TablePresentationInformation { get; } = new TimeSeriesTablePresentationInformation();

	#endregion
}

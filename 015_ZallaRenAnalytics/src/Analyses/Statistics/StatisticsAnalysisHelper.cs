using System;
using System.Globalization;
using System.Linq;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.AnalyticsProperties.Analyses.Statistics;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.Analytics.Analyses.Statistics
{
	/// <summary>
	/// Provides helper methods for performing calculation tasks.
	/// </summary>
	public static class StatisticsAnalysisHelper
	{
		#region Calculate Difference Series

		/// <summary>
		/// Returns a copy of the series shifted by a constant, keeping its start index, calendar
		/// and labels but taking the given attributes.
		/// </summary>
		public static Series CalculateDiffSeries(Series series, ObservationValue diff, MetaAttributeCollection attributes)
		{
			var observations = series.Observations;

			var returnValues = new ObservationValue[observations.Count];

			// The span path reads the backing storage directly, so span[0] is the first stored
			// observation; the indexer path below needs absolute indices, hence the added
			// StartIndex.
			if (observations.TryGetSpan(out var span))
			{
				for (int i = 0; i < returnValues.Length; ++i)
				{
					// NB ObservationValue + ObservationValue here returns the properties of the higher one (and missing if either is missing)
					returnValues[i] = span[i] + diff;
				}
			}
			else
			{
				for (int i = 0; i < returnValues.Length; ++i)
				{
					returnValues[i] = observations[i + observations.StartIndex] + diff;
				}
			}

			var newCollection = new ObservationValueCollection(returnValues, observations.StartIndex);

			return new Series(series.Name, series.PrimaryName, newCollection, series.Calendar, attributes, series.Labels);
		}

		#endregion

		#region Calculate Line Series
		/// <summary>
		/// Straight line through the observations at the two absolute indices; with extrapolate it
		/// spans the whole series, otherwise only startIndex..endIndex inclusive.
		/// </summary>
		public static Series CalculateLine(Series inputSeries, int startIndex, int endIndex, MetaAttributeCollection metaAttributes, bool extrapolate)
		{
			// Equal indices would divide by zero when computing the slope.
			if (endIndex <= startIndex)
			{
				throw new ArgumentException(@"Start index must start before end index", nameof(startIndex));
			}

			var vectorCalculations = inputSeries.Observations;

			var startValue = vectorCalculations[startIndex];
			var endValue = vectorCalculations[endIndex];

			// The line carries the union of both endpoint properties so every point reflects
			// either endpoint's flags.
			var properties = startValue.Properties | endValue.Properties;
			// Example: values 10 at index 5 and 16 at index 8 give slope (16 - 10) / 3 = 2 per
			// step.
			var slope = (endValue.Value - startValue.Value) / (endIndex - startIndex);

			ObservationValue[] returnValues;
			int fillStartIndex;
			int calculationOffset;

			if (extrapolate)
			{
				returnValues = new ObservationValue[vectorCalculations.Count];
				// Array slot i corresponds to absolute index StartIndex + i, so subtracting this
				// offset makes slot (startIndex - StartIndex) land exactly on startValue.
				calculationOffset = startIndex - vectorCalculations.StartIndex;
				fillStartIndex = vectorCalculations.StartIndex;
			}
			else
			{
				// Inclusive range: indices 5..8 give 4 points.
				returnValues = new ObservationValue[endIndex - startIndex + 1];
				calculationOffset = 0;
				fillStartIndex = startIndex;
			}

			for (int i = 0; i < returnValues.Length; ++i)
			{
				// Example: series starting at 2, startIndex 5, slope 2 gives slot 0 = startValue -
				// 6, slot 3 = startValue.
				returnValues[i] = startValue + new ObservationValue((i - calculationOffset) * slope, properties);
			}

			var newCollection = new ObservationValueCollection(returnValues, fillStartIndex);

			return new Series(inputSeries.Name, inputSeries.PrimaryName, newCollection, inputSeries.Calendar, metaAttributes, inputSeries.Labels);
		}
		#endregion

		#region Calculate Mean Series

		/// <summary>
		/// Calculates the mean series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateMeanSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes)
		{
			return CalculateMeanSeries(inputSeries, startIndex, count, metaAttributes, true);
		}

		/// <summary>
		/// Calculates the mean series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateMeanSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes, bool extrapolate)
		{
			var vectorCalculations = inputSeries.Observations;

			ObservationValueCollection observationCollection;

			// Extrapolating repeats the single statistic over the whole series; otherwise only
			// over the startIndex..startIndex+count window it was computed from.
			if (extrapolate)
			{
				// Needed for plot line if curve is recalculated to valid later on
				observationCollection = ObservationValueCollection.WithValue(
					DataSeries.VectorCalculations.Mean(inputSeries.Observations, startIndex, count),
					vectorCalculations.StartIndex, vectorCalculations.Count);
			}
			else
			{
				observationCollection = ObservationValueCollection.WithValue(
					DataSeries.VectorCalculations.Mean(inputSeries.Observations, startIndex, count),
					startIndex, count);
			}

			return new Series(inputSeries.Name, inputSeries.PrimaryName, observationCollection, inputSeries.Calendar, metaAttributes, inputSeries.Labels);
		}
		#endregion

		#region Calculate Median Series

		/// <summary>
		/// Calculates the median series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateMedianSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes)
		{
			return CalculateMedianSeries(inputSeries, startIndex, count, metaAttributes, true);
		}

		/// <summary>
		/// Calculates the median series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateMedianSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes, bool extrapolate)
		{
			var vectorCalculations = inputSeries.Observations;

			ObservationValueCollection observationCollection;

			if (extrapolate)
			{
				// Needed for plot line if curve is recalculated to valid later on
				observationCollection = ObservationValueCollection.WithValue(
					DataSeries.VectorCalculations.Median(inputSeries.Observations, startIndex, count),
					vectorCalculations.StartIndex, vectorCalculations.Count);
			}
			else
			{
				observationCollection = ObservationValueCollection.WithValue(
					DataSeries.VectorCalculations.Median(inputSeries.Observations, startIndex, count),
					startIndex, count);
			}

			return new Series(inputSeries.Name, inputSeries.PrimaryName, observationCollection, inputSeries.Calendar, metaAttributes, inputSeries.Labels);
		}
		#endregion

		#region Calculate Minimum Series

		/// <summary>
		/// Calculates the minimum series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateMinSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes)
		{
			return CalculateMinSeries(inputSeries, startIndex, count, metaAttributes, true);
		}

		/// <summary>
		/// Calculates the minimum series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateMinSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes, bool extrapolate)
		{
			var vectorCalculations = inputSeries.Observations;

			ObservationValueCollection observationCollection;

			if (extrapolate)
			{
				// Needed for plot line if curve is recalculated to valid later on
				observationCollection = ObservationValueCollection.WithValue(
					DataSeries.VectorCalculations.Min(inputSeries.Observations, startIndex, count),
					vectorCalculations.StartIndex, vectorCalculations.Count);
			}
			else
			{
				observationCollection = ObservationValueCollection.WithValue(
					DataSeries.VectorCalculations.Min(inputSeries.Observations, startIndex, count),
					startIndex, count);
			}

			return new Series(inputSeries.Name, inputSeries.PrimaryName, observationCollection, inputSeries.Calendar, metaAttributes, inputSeries.Labels);
		}
		#endregion

		#region Calculate Maximum Series

		/// <summary>
		/// Calculates the maximum series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateMaxSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes)
		{
			return CalculateMaxSeries(inputSeries, startIndex, count, metaAttributes, true);
		}

		/// <summary>
		/// Calculates the maximum series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateMaxSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes, bool extrapolate)
		{
			var vectorCalculations = inputSeries.Observations;

			ObservationValueCollection observationCollection;

			if (extrapolate)
			{
				// Needed for plot line if curve is recalculated to valid later on
				observationCollection = ObservationValueCollection.WithValue(
					DataSeries.VectorCalculations.Max(inputSeries.Observations, startIndex, count),
					vectorCalculations.StartIndex, vectorCalculations.Count);
			}
			else
			{
				observationCollection = ObservationValueCollection.WithValue(
					DataSeries.VectorCalculations.Max(inputSeries.Observations, startIndex, count),
					startIndex, count);
			}

			return new Series(inputSeries.Name, inputSeries.PrimaryName, observationCollection, inputSeries.Calendar, metaAttributes, inputSeries.Labels);
		}
		#endregion

		#region Calculate Linear Regression

		/// <summary>
		/// Calculates the linear regression series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateLinearRegressionSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes)
		{
			return CalculateLinearRegressionSeries(inputSeries, startIndex, count, metaAttributes, true);
		}

		/// <summary>
		/// Calculates the linear regression series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateLinearRegressionSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes, bool extrapolate)
		{
			// An empty window yields an empty series at startIndex instead of fitting a regression
			// to no points.
			if (count == 0)
			{
				return new Series(inputSeries.Name, inputSeries.PrimaryName,
						  ObservationValueCollection.WithValue(ObservationValue.Missing, startIndex, 0),
						  inputSeries.Calendar, metaAttributes, inputSeries.Labels);
			}

			// directly compute indices into the vector

			var vectorCalculations = inputSeries.Observations;
			var eq = DataSeries.VectorCalculations.CalculateLinearRegression(inputSeries.Observations, startIndex, count);

			ObservationValueCollection observations;
			if (extrapolate)
			{
				// The regression's x origin is startIndex, so the series start lies at the
				// negative offset StartIndex - startIndex.
				observations = eq.CalculateObservations(vectorCalculations.StartIndex - startIndex, vectorCalculations.Count);
				// Re-bases the computed values onto absolute series indices.
				observations = new ObservationValueCollection(observations, vectorCalculations.StartIndex);
			}
			else
			{
				observations = eq.CalculateObservations(0, count);
				observations = new ObservationValueCollection(observations, startIndex);
			}

			return new Series(inputSeries.Name, inputSeries.PrimaryName, observations,
			                  inputSeries.Calendar, metaAttributes, inputSeries.Labels);
		}
		#endregion

		#region Calculate Exponential Regression

		/// <summary>
		/// Calculates the exponential regression series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateExponentialRegressionSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes)
		{
			return CalculateExponentialRegressionSeries(inputSeries, startIndex, count, metaAttributes, true);
		}

		/// <summary>
		/// Calculates the exponential regression series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateExponentialRegressionSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes, bool extrapolate)
		{
			if (count == 0)
			{
				return new Series(inputSeries.Name, inputSeries.PrimaryName,
						  ObservationValueCollection.WithValue(ObservationValue.Missing, startIndex, 0),
						  inputSeries.Calendar, metaAttributes, inputSeries.Labels);
			}

			// directly compute indices into the vector

			var vectorCalculations = inputSeries.Observations;

			// The minimum decides whether values must be shifted before taking logarithms, since
			// Math.Log is undefined for zero and negatives.
			var min = DataSeries.VectorCalculations.Min(vectorCalculations, startIndex, count).Value;

			double level;

			// Zero is treated like a negative because the log of zero is negative infinity.
			if ((min < 0.0) || NumericalUtilities.AreValuesApproximatelyEqual(0.0, min))
			{
				// Example: min -3 gives level 4, so the smallest shifted value is exactly 1 and
				// its log is 0.
				level = 1.0 - min; // regression on log(x + level)
			}
			else
			{
				level = 0.0;
			}

			var logCollection = DataSeries.VectorCalculations.CalculateForEach(
				vectorCalculations, x => Math.Log(x + level), startIndex, startIndex, count);

			// The fit runs in log space, making the back-transformed line exponential; level is
			// subtracted again after Math.Exp.
			var lineEq = DataSeries.VectorCalculations.CalculateLinearRegression(logCollection, startIndex, logCollection.Count);

			// The line is always evaluated over the whole series; extrapolate only decides how
			// much of it is converted back below.
			var linRegressionObservations = lineEq.CalculateObservations(
				vectorCalculations.StartIndex - startIndex, vectorCalculations.Count);

			linRegressionObservations = new ObservationValueCollection(
				linRegressionObservations, vectorCalculations.StartIndex);

			ObservationValueCollection observations;

			if (extrapolate)
			{
				observations = DataSeries.VectorCalculations.CalculateForEach(
					linRegressionObservations, x => Math.Exp(x) - level,
					vectorCalculations.StartIndex, vectorCalculations.StartIndex, vectorCalculations.Count);
			}
			else
			{
				observations = DataSeries.VectorCalculations.CalculateForEach(
					linRegressionObservations, x => Math.Exp(x) - level,
					startIndex, startIndex, count);
			}

			return new Series(inputSeries.Name, inputSeries.PrimaryName, observations,
							  inputSeries.Calendar, metaAttributes, inputSeries.Labels);
		}
		#endregion

		#region Calculate Percentile

		/// <summary>
		/// Calculates the percentile series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculatePercentileSeries(Series inputSeries, double percentile,
			int startIndex, int count, MetaAttributeCollection metaAttributes)
		{
			return CalculatePercentileSeries(inputSeries, percentile, startIndex, count, metaAttributes, true);
		}

		/// <summary>
		/// Calculates the percentile series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculatePercentileSeries(Series inputSeries, double percentile,
									 int startIndex, int count, MetaAttributeCollection metaAttributes, bool extrapolate)
		{
			var vectorCalculations = inputSeries.Observations;

			ObservationValueCollection observationCollection;

			if (extrapolate)
			{
				observationCollection = ObservationValueCollection.WithValue(
					DataSeries.FormulaFunctions.Percentile(inputSeries.Observations,
						new ObservationValue(percentile), startIndex, count),
					vectorCalculations.StartIndex, vectorCalculations.Count);
			}
			else
			{
				observationCollection = ObservationValueCollection.WithValue(
					DataSeries.FormulaFunctions.Percentile(inputSeries.Observations,
						new ObservationValue(percentile), startIndex, count),
					startIndex, count);
			}

			return new Series(inputSeries.Name, inputSeries.PrimaryName, observationCollection,
							  inputSeries.Calendar, metaAttributes, inputSeries.Labels);
		}
		#endregion

		#region Calculate Standardize

		/// <summary>
		/// Calculates the standardized series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculateStandardizeSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes)
		{
			// Computes (x - mean) / stdDev over the window; both statistics come from the same
			// window as the values they scale.
			var vectorCalculations = inputSeries.Observations;

			var mean = DataSeries.FormulaFunctions.Mean(vectorCalculations, startIndex, count);
			var stdDev = DataSeries.FormulaFunctions.StdDev(vectorCalculations, startIndex, count);

			var result = DataSeries.FormulaFunctions.Divide(
				DataSeries.FormulaFunctions.Subtract(vectorCalculations,
					new DataSeries.SingleValueVector(mean, startIndex, count), startIndex, count),
					new DataSeries.SingleValueVector(stdDev, startIndex, count), startIndex, count);

			var observationCollection = DataSeries.VectorCalculations.ToObservationValueCollection(result);

			return new Series(inputSeries.Name, inputSeries.PrimaryName, observationCollection, inputSeries.Calendar, metaAttributes, inputSeries.Labels);
		}
		#endregion

		#region Calculate Percent Rank

		/// <summary>
		/// Calculates the percentile rank series of a given input series. Solely handles series.
		/// </summary>
		public static Series CalculatePercentRankSeries(Series inputSeries, int startIndex, int count, MetaAttributeCollection metaAttributes)
		{
			var vectorCalculations = inputSeries.Observations;

			var observationCollection = DataSeries.VectorCalculations.ToObservationValueCollection(
				DataSeries.FormulaFunctions.PercentRank(null, vectorCalculations, vectorCalculations, startIndex, count));

			return new Series(inputSeries.Name, inputSeries.PrimaryName, observationCollection, inputSeries.Calendar, metaAttributes, inputSeries.Labels);
		}
		#endregion

		/// <summary>
		/// Empty times are accepted; ordinal calendars only accept times that report
		/// WorksWithOrdinal.
		/// </summary>
		public static bool IsRangeValidForCalendar(GenesisCalendar calendar, PointInTime time, out string errorMessage)
		{
			errorMessage = null;

			if (time.IsEmpty)
			{
				return true;
			}

			if (calendar.Frequency == SeriesCalendarFrequency.Ordinal && !time.WorksWithOrdinal)
			{
				errorMessage = "Only absolute indices and relative references can be used with an ordinal time series";
				return false;
			}

			return true;
		}

		public static ObservationValueCollection GetRange(Series series, PointInTime rangeStart, PointInTime rangeEnd)
		{
			var calendar = series.Calendar;

			var start = series.Observations.StartIndex;
			// The start index is resolved without the flag that GetRangeCount passes as true for
			// the end.
			var rangeStartIndex = rangeStart != null && !rangeStart.IsEmpty ? rangeStart.GetCalendarIndex(calendar, false) : start;

			// StartIndex value required if rangeStart is empty or filterStart points to before the series start.

			var effectiveRangeIndex = rangeStartIndex < start ? start : rangeStartIndex;
			var rangeCount          = GetRangeCount(series, rangeEnd, effectiveRangeIndex);

			// A negative count means the end falls before the effective start; the messages
			// distinguish an end before the series start from a start after the end.
			if (rangeCount < 0)
			{
				if (rangeStartIndex < start)
				{
					if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
					{
						throw new InvalidDateRangeException(string.Format(CultureInfo.CurrentCulture,
																	   "Invalid range: end '{0}' is before series start '{1}'", rangeEnd,
																	   calendar.StartIndex.ToString("d", CultureInfo.CurrentCulture)));
					}
					
					throw new InvalidDateRangeException(string.Format(CultureInfo.CurrentCulture,
																   "Invalid date range: end '{0}' is before series start date '{1}'", rangeEnd,
																   calendar.StartDate.ToString("d", CultureInfo.CurrentCulture)));
				}

				throw new InvalidDateRangeException(string.Format(CultureInfo.CurrentCulture,
															   "Invalid date range: start '{0}' is after end '{1}'", rangeStart, rangeEnd));
			}

			// Subrange takes care of trimming the range to the end of the series if indexEnd out of the range.
			return series.Observations.SubRange(effectiveRangeIndex, rangeCount);
		}

		/// <summary>
		/// Returns the inclusive number of points from startIndex to rangeEnd, with the end clamped
		/// to the last observation; without an end it counts to the series end.
		/// </summary>
		public static int GetRangeCount(Series inputSeries, PointInTime rangeEnd, int startIndex)
		{
			// if rangeEnd is in the future, we will just take the rest of the collection after startIndex
			if (rangeEnd != null && !rangeEnd.IsEmpty)
			{
				var rangeEndIndex = rangeEnd.GetCalendarIndex(inputSeries.Calendar, true);

				// Clamps an end beyond the data to the last stored index.
				if (rangeEndIndex >= inputSeries.Observations.StartIndex + inputSeries.Observations.Count)
				{
					rangeEndIndex = inputSeries.Observations.StartIndex + inputSeries.Observations.Count - 1;
				}

				// Example: startIndex 10, end 14 gives 5; an end before startIndex gives zero or a
				// negative count, which GetRange rejects.
				return (rangeEndIndex - startIndex) + 1;
			}

			return inputSeries.Observations.Count - (startIndex - inputSeries.Observations.StartIndex);
		}
	}
}

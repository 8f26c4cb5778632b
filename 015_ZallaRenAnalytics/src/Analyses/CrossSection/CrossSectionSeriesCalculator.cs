using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;
using ZallaRen.DataSeries;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Analyses.CrossSection
{
	/// <summary>
	/// Calculator for CrossSection calculations of Series operations.
	/// </summary>
	public class CrossSectionSeriesCalculator
	{
		/// <summary>
		/// Caps parallel work at one thread per core for the correlation passes.
		/// </summary>
		private static readonly ParallelOptions ProcessorCountParallelism = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount };

		private readonly List<Series> m_inputChannels;
		private readonly SeriesCalendar m_calendar;
		private readonly ValueLabels m_labels;

		/// <summary>
		/// Initialize a new <see cref="CrossSectionSeriesCalculator"/>.
		/// </summary>
		/// <param name="inputChannels">The input <see cref="Series"/>.</param>
		/// <param name="calendar">The calendar for the calculated output and all input <see cref="Series"/>.</param>
		/// <param name="labels">The <see cref="ValueLabels"/> table to calculate for.</param>
		public CrossSectionSeriesCalculator(List<Series> inputChannels, SeriesCalendar calendar, ValueLabels labels)
		{
			m_inputChannels = inputChannels;
			m_calendar = calendar;
			m_labels = labels;
		}

		/// <summary>
		/// Calculates the cross section <see cref="Series"/> of this channel settings group.
		/// </summary>
		/// <param name="operation">The cross section operation to calculate.</param>
		/// <param name="metaAttributes">The meta attributes to be applied to the output series.</param>
		/// <param name="includeOnlyCommonValues">Indication to either use only observations found in all input channels, or to use all dates.</param>
		/// <param name="calculationTracker">The tracker for monitoring progress and cancellation requests.</param>
		/// <returns>The calculated cross section results</returns>
		public CrossSectionCalculationResult CalculateCrossSectionSeries(CrossSectionOperation operation, MetaAttributeCollection metaAttributes, bool includeOnlyCommonValues, IProgressReportTracker calculationTracker)
		{
			Func<CrossSectionOperation, ObservationValueCollection, ObservationValue> calculator;
			switch (operation.Function)
			{
				case CrossSectionFunction.High:
					calculator = CalculateHigh;
					break;
				case CrossSectionFunction.Low:
					calculator = CalculateLow;
					break;
				case CrossSectionFunction.Mean:
					calculator = CalculateMean;
					break;
				case CrossSectionFunction.Median:
					calculator = CalculateMedian;
					break;
				case CrossSectionFunction.StandardDeviation:
					calculator = CalculateStandardDeviation;
					break;
				case CrossSectionFunction.Sum:
					calculator = CalculateSum;
					break;
				case CrossSectionFunction.Product:
					calculator = CalculateProduct;
					break;
				case CrossSectionFunction.Percentile:
					calculator = CalculatePercentile;
					break;
				case CrossSectionFunction.CountValid:
					calculator = CalculateCountValid;
					break;
				case CrossSectionFunction.Count:
					calculator = CalculateCount;
					break;
				case CrossSectionFunction.AverageCorrelation:
					// Average correlation builds its own result over a series intersection, so it
					// returns here instead of using the per-date calculator path.
					return this.CalculateAverageCorrelation(operation, metaAttributes, calculationTracker, includeOnlyCommonValues, false);
				case CrossSectionFunction.AverageAbsoluteCorrelation:
					return this.CalculateAverageCorrelation(operation, metaAttributes, calculationTracker, includeOnlyCommonValues, true);
				case CrossSectionFunction.LowerPercentileMean:
					calculator = CalculateLowerPercentileMean;
					break;
				case CrossSectionFunction.UpperPercentileMean:
					calculator = CalculateUpperPercentileMean;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(operation));
			}

			// A non-null message from Validate ends the run before any series is computed.
			CrossSectionCalculationResult calculationResult = new CrossSectionCalculationResult() { ErrorMessage = operation.Validate() };
			if (calculationResult.ErrorMessage != null)
			{
				return calculationResult;
			}

			int start = m_calendar.StartIndex;

			ObservationValue[] values = new ObservationValue[m_calendar.Count];
			// Scratch arrays are pooled so each parallel iteration reuses one sized to the channel
			// count instead of allocating per date.
			ConcurrentStack<ObservationValue[]> pool = new ConcurrentStack<ObservationValue[]>();
			Parallel.For(0, m_calendar.Count, i =>
				{
					if (!pool.TryPop(out var parallelValues))
					{
						parallelValues = new ObservationValue[m_inputChannels.Count];
					}

					bool hasMissing = false;
					for (int j = 0; j < m_inputChannels.Count; j++)
					{
						// Observations are addressed by absolute index, so the loop offset i is
						// shifted by the calendar start.
						ObservationValue value = m_inputChannels[j].Observations[i + start];
						// With includeOnlyCommonValues, one missing channel makes the whole date
						// missing; otherwise missing values are passed on for the calculator to
						// skip.
						if (value.IsMissing && includeOnlyCommonValues)
						{
							hasMissing = true;
							break;
						}

						parallelValues[j] = value;
					}

					if (hasMissing)
					{
						values[i] = ObservationValue.Missing;
					}
					else
					{
						// The scratch array is pushed back after this call, so the collection must
						// not be kept beyond it.
						values[i] = calculator(operation, new ObservationValueCollection(parallelValues, 0));
					}

					pool.Push(parallelValues);
				});

			calculationResult.Series = this.CreateResultSeries(operation, metaAttributes, values);

			return calculationResult;
		}

		private Series CreateResultSeries(CrossSectionOperation operation, MetaAttributeCollection metaAttributes, ObservationValue[] values)
		{
			// Leading and trailing missing dates are cut off; the collection start is shifted so
			// remaining values keep their calendar positions. For example, values missing at 0 and
			// 1 with calendar start 10 give a collection starting at 12.
			int sectionStart = values.IndexOf(x => !x.IsMissing);
			int sectionEnd = values.LastIndexOf(x => !x.IsMissing);
			if (sectionStart >= 0 && sectionEnd >= 0)
			{
				var slice = new ObservationValue[sectionEnd - sectionStart + 1];
				for (int i = 0; i < slice.Length; i++)
				{
					slice[i] = values[sectionStart + i];
				}

				ObservationValueCollection trimmedCollection = new ObservationValueCollection(slice, sectionStart + m_calendar.StartIndex);
				return new Series(operation.FunctionName, null, trimmedCollection, m_calendar, metaAttributes, m_labels);
			}
			else
			{
				// When every value is missing, the full all-missing array is kept rather than an
				// empty series.
				ObservationValueCollection trimmedCollection = new ObservationValueCollection(values, m_calendar.StartIndex);
				return new Series(operation.FunctionName, null, trimmedCollection, m_calendar, metaAttributes, m_labels);
			}
		}

		/// <summary>
		/// Calculates the cross section high value for the supplied collection of input values.
		/// </summary>
		/// <param name="operation">* Not used *</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateHigh(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			return FormulaFunctions.High(inputValues, inputValues.StartIndex, inputValues.Count);
		}

		/// <summary>
		/// Calculates the cross section low value for the supplied collection of input values.
		/// </summary>
		/// <param name="operation">* Not used *</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateLow(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			return FormulaFunctions.Low(inputValues, inputValues.StartIndex, inputValues.Count);
		}

		/// <summary>
		/// Calculates the cross section mean value for the supplied collection of input values.
		/// </summary>
		/// <param name="operation">* Not used *</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateMean(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			return FormulaFunctions.Mean(inputValues, inputValues.StartIndex, inputValues.Count);
		}

		/// <summary>
		/// Calculates cross section median for the supplied collection of input values.
		/// </summary>
		/// <param name="operation">* Not used *</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateMedian(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			return FormulaFunctions.Median(inputValues, inputValues.StartIndex, inputValues.Count);
		}

		/// <summary>
		/// Calculates cross section sum for the supplied collection of input values.
		/// </summary>
		/// <param name="operation">* Not used *</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateSum(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			// An empty input gives Missing; an input where every value is missing yields NaN as
			// the sum.
			if (inputValues.Count <= 0)
			{
				return ObservationValue.Missing;
			}

			ObservationProperties properties = ObservationProperties.None;
			double sum = double.NaN;
			double compensation = 0d;
			int maxIndex = inputValues.StartIndex + inputValues.Count;
			for (int i = inputValues.StartIndex; i < maxIndex; i++)
			{
				ObservationValue itemValue = inputValues[i];
				if (itemValue.IsMissing)
				{
					continue;
				}

				// The first valid value seeds the sum so that NaN marks that nothing has been
				// added yet.
				if (double.IsNaN(sum))
				{
					sum = itemValue.Value;
				}
				else
				{
					// Kahan compensated summation: compensation carries the rounding error lost in
					// the previous addition and is taken off the next term.
					double adjusted = itemValue.Value - compensation;
					double total = sum + adjusted;
					compensation = total - sum - adjusted;
					sum = total;
				}

				// Output properties are the union of the properties of every value that
				// contributed.
				properties |= itemValue.Properties;
			}

			return new ObservationValue(sum, properties);
		}

		/// <summary>
		/// Calculates cross section product for the supplied collection of input values.
		/// </summary>
		/// <param name="operation">* Not used *</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateProduct(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			// Missing values are skipped; the result stays Missing only if every input is missing.
			ObservationValue product = ObservationValue.Missing;
			int count = inputValues.Count;
			for (int i = 0, j = inputValues.StartIndex; i < count; i++, j++)
			{
				ObservationValue itemValue = inputValues[j];
				if (itemValue.IsMissing)
				{
					continue;
				}

				if (product.IsMissing)
				{
					product = itemValue;
				}
				else
				{
					product *= itemValue;
				}
			}

			return product;
		}

		/// <summary>
		/// Calculates cross section standard deviation for the supplied collection of input values.
		/// </summary>
		/// <param name="operation">* Not used *</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateStandardDeviation(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			return FormulaFunctions.StdDev(inputValues, inputValues.StartIndex, inputValues.Count);
		}

		/// <summary>
		/// Calculates the cross section lower percentile mean for the supplied collection of input values.
		/// </summary>
		/// <param name="operation">Specifies the percentile value to calculate for.</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateLowerPercentileMean(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			var percentile = new ObservationValue(operation.Parameter);
			return FormulaFunctions.LowerTailMean(inputValues, percentile, inputValues.StartIndex, inputValues.Count);
		}

		/// <summary>
		/// Calculates the cross section upper percentile mean for the supplied collection of input values.
		/// </summary>
		/// <param name="operation">Specifies the percentile value to calculate for.</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateUpperPercentileMean(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			// The parameter is converted to its complement, so a parameter of 10 asks for the tail
			// above the 90th percentile.
			var percentile = new ObservationValue(100 - operation.Parameter);
			return FormulaFunctions.UpperTailMean(inputValues, percentile, inputValues.StartIndex, inputValues.Count);
		}

		/// <summary>
		/// Calculates the cross section percentile for the supplied collection of input values.
		/// </summary>
		/// <param name="operation">Specifies the percentile value to calculate for.</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculatePercentile(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			var percentile = new ObservationValue(operation.Parameter);
			return FormulaFunctions.Percentile(inputValues, percentile, inputValues.StartIndex, inputValues.Count);
		}

		/// <summary>
		/// Calculates the cross section number of input series.
		/// </summary>
		/// <param name="operation">* Not used *</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateCount(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			return FormulaFunctions.Count(inputValues, inputValues.StartIndex, inputValues.Count);
		}

		/// <summary>
		/// Calculates the cross section number of valid (non missing) input series.
		/// </summary>
		/// <param name="operation">* Not used *</param>
		/// <param name="inputValues">The collection of values to calculate.</param>
		private static ObservationValue CalculateCountValid(CrossSectionOperation operation, ObservationValueCollection inputValues)
		{
			return FormulaFunctions.CountValid(inputValues, inputValues.StartIndex, inputValues.Count);
		}

		private CrossSectionCalculationResult CalculateAverageCorrelation(CrossSectionOperation operation, MetaAttributeCollection metaAttributes, IProgressReportTracker calculationTracker, bool includeOnlyCommonValues, bool absolute)
		{
			if (m_inputChannels.Count < 2)
			{
				return new CrossSectionCalculationResult { ErrorMessage = "Too few series included for average correlation" };
			}

			CrossSectionCalculationResult calculationResult = new CrossSectionCalculationResult { ErrorMessage = operation.Validate() };
			if (calculationResult.ErrorMessage != null)
			{
				return calculationResult;
			}

			SeriesIntersection intersection;
			try
			{
				// The intersection constructor throws InvalidOperationException when there are no
				// usable values, which is reported as an error result.
				intersection = new SeriesIntersection(m_inputChannels.Select(x => x.Observations), m_calendar, PointInTime.Empty, PointInTime.Empty, includeOnlyCommonValues);
			}
			catch (System.InvalidOperationException)
			{
				return new CrossSectionCalculationResult { ErrorMessage = "No common values in the estimation range." };
			}

			int inputVectorCount = m_inputChannels.Count;
			var vectors = new Vector[inputVectorCount];
			Parallel.For(0, inputVectorCount, ProcessorCountParallelism, i =>
			{
				vectors[i] = intersection.GetVector(m_inputChannels[i].Observations, 0);
			});

			if (calculationTracker.CancellationPending)
			{
				// A null result signals cancellation, distinct from an error result.
				return null;
			}

			// Number of distinct series pairs; for 4 series this is 4 * 3 / 2 = 6.
			int valueCount = inputVectorCount * (inputVectorCount - 1) / 2;
			int seriesLength = vectors[0].Count;
			// Number of complete windows; for 100 observations and a window of 20 this is 81.
			int workload = seriesLength - operation.Length + 1;

			if (workload <= 0)
			{
				return new CrossSectionCalculationResult { ErrorMessage = "The window length is longer than the length of the input series" };
			}

			Vector values = new Vector(workload);

			// About one bin per 500 windows, capped by the core count; for 2000 windows on 8 cores
			// this gives 4 bins.
			int binCount = System.Math.Max(1, System.Math.Min(workload / 500, ProcessorCountParallelism.MaxDegreeOfParallelism));
			if (binCount > 1 && workload > binCount * 10)
			{
				// Move "as little data as possible" to speed up calculation
				// Take the bins, and move them a window length
				// earlier, and calculate one extra length into the future.
				// This is all taken into account and corrected for in the
				// CalculateCorrelation function.
				calculationTracker.Steps = seriesLength + (binCount - 1) * (operation.Length - 1);
				int lengthPerBin = workload / binCount;
				Parallel.For(
					0,
					binCount,
					ProcessorCountParallelism,
					i =>
				{
					// Bins overlap by windowLength - 1 observations so each bin can fill its first
					// window; the last bin runs to the end of the series.
					int start = i * lengthPerBin;
					int length;
					if (i == binCount - 1)
					{
						length = seriesLength - start;
					}
					else
					{
						length = lengthPerBin + operation.Length - 1;
					}

					if (includeOnlyCommonValues)
					{
						CalculateCorrelationForOnlyCommonValues(operation.Length, calculationTracker, valueCount, start, length, vectors, values, absolute);
					}
					else
					{
						CalculateCorrelationForAllValues(operation.Length, calculationTracker, valueCount, start, length, vectors, values, absolute);
					}
				});
			}
			else
			{
				calculationTracker.Steps = seriesLength;
				if (includeOnlyCommonValues)
				{
					CalculateCorrelationForOnlyCommonValues(operation.Length, calculationTracker, valueCount, 0, seriesLength, vectors, values, absolute);
				}
				else
				{
					CalculateCorrelationForAllValues(operation.Length, calculationTracker, valueCount, 0, seriesLength, vectors, values, absolute);
				}
			}

			if (calculationTracker.CancellationPending)
			{
				return null;
			}

			calculationResult.Series = new Series(operation.FunctionName, null, intersection.GetValues(values), m_calendar, metaAttributes, m_labels);
			return calculationResult;
		}

		private static void CalculateCorrelationForOnlyCommonValues(int windowLength, IProgressReportTracker calculationTracker, int valueCount, int startIndex, int observations, Vector[] vectors, Vector values, bool absolute)
		{
			// Each bin has its own running sums, so bins write disjoint output positions without
			// sharing state.
			var states = new CorrelationState[valueCount];

			bool anyValid = false;
			for (int i = 0; i < observations; ++i)
			{
				if (calculationTracker.CancellationPending)
				{
					// Leave neatly with less work by returning prematurely.
					return;
				}

				int index = i + startIndex;

				// exclude last add or subtract for position before calculation window
				int posSubtract = index - windowLength;

				// Output starts only once the window is full, at i == windowLength - 1, which is
				// relative to the bin start.
				if (!anyValid)
				{
					// the first window will only move forward to i == windowLength - 1
					anyValid = i >= windowLength - 1;
				}

				var sum = default(SumKahan);

				int stateIndex = 0;
				for (int j = 0; j < vectors.Length - 1; ++j)
				{
					Vector x = vectors[j];

					for (int k = j + 1; k < vectors.Length; ++k)
					{
						Vector y = vectors[k];

						double currentX = x[index], currentY = y[index];

						// Every observation is added and the one leaving the window subtracted,
						// keeping sums over exactly windowLength values.
						states[stateIndex].Add(currentX, currentY);

						// subtract contribution from a position outside the calculation window
						if (i >= windowLength)
						{
							states[stateIndex].Subtract(x[posSubtract], y[posSubtract]);
						}

						if (anyValid)
						{
							double calculatedValue = states[stateIndex].Calculate(windowLength);
							sum.Add(absolute ? Math.Abs(calculatedValue) : calculatedValue);
						}

						++stateIndex;
					}
				}

				if (anyValid)
				{
					// The result is stored at the first position of the window ending at index,
					// matching the workload-sized output vector.
					values[posSubtract + 1] = sum.Sum / valueCount;
				}

				calculationTracker.Tick(1);
			}
		}

		private static void CalculateCorrelationForAllValues(int windowLength, IProgressReportTracker calculationTracker, int valueCount, int startIndex, int observations, Vector[] vectors, Vector values, bool absolute)
		{
			// Here values may be NaN; pairs with a NaN at the current position are skipped, with
			// only the leaving observation removed from their states.
			var states = new CorrelationState[valueCount];

			bool anyValid = false;
			for (int i = 0; i < observations; ++i)
			{
				if (calculationTracker.CancellationPending)
				{
					// Leave neatly with less work by returning prematurely.
					return;
				}

				int posCurrent = i + startIndex;

				// exclude last add or subtract for position before calculation window
				int posSubtract = posCurrent - windowLength;

				if (!anyValid)
				{
					// the first window will only move forward to i == windowLength - 1
					anyValid = i >= windowLength - 1;
				}

				var sum = default(SumKahan);
				int stateIndex = 0;
				int actualCount = 0;

				for (int j = 0; j < vectors.Length - 1; ++j)
				{
					var vectorX = vectors[j];
					double currentX = vectorX[posCurrent];
					if (double.IsNaN(currentX))
					{
						// Skips every pair that uses series j so stateIndex stays aligned with the
						// pair order.
						if (i >= windowLength && !double.IsNaN(vectorX[posSubtract]))
						{
							for (int k = j + 1; k < vectors.Length; ++k)
							{
								double yLeaving = vectors[k][posSubtract];
								if (!double.IsNaN(yLeaving))
								{
									states[stateIndex + k - j - 1].Subtract(vectorX[posSubtract], yLeaving);
								}
							}
						}

						stateIndex += vectors.Length - j - 1;
						continue;
					}

					double currentSubtractX = i >= windowLength ? vectorX[posSubtract] : double.NaN;
					double nextSubtractX = anyValid
						? vectorX[posSubtract + 1]
						: double.NaN;

					for (int k = j + 1; k < vectors.Length; ++k)
					{
						var vectorY = vectors[k];
						double currentY = vectorY[posCurrent];
						if (double.IsNaN(currentY))
						{
							if (!double.IsNaN(currentSubtractX) && !double.IsNaN(vectorY[posSubtract]))
							{
								states[stateIndex].Subtract(currentSubtractX, vectorY[posSubtract]);
							}

							++stateIndex;
							continue;
						}

						states[stateIndex].Add(currentX, currentY);

						// subtract contribution from a position outside the calculation window
						bool calculate;
						if (i >= windowLength)
						{
							// decrease
							double yOutsideWindow = vectorY[posSubtract];
							if (!double.IsNaN(currentSubtractX) && !double.IsNaN(yOutsideWindow))
							{
								states[stateIndex].Subtract(currentSubtractX, yOutsideWindow);
								calculate = anyValid;
							}
							else
							{
								// When the leaving position had a NaN, nothing is subtracted; the
								// pair is used only if the new window start has values in both
								// series.
								calculate = anyValid && !double.IsNaN(nextSubtractX) && !double.IsNaN(vectorY[posSubtract + 1]);
							}
						}
						else
						{
							calculate = anyValid && !double.IsNaN(nextSubtractX) && !double.IsNaN(vectorY[posSubtract + 1]);
						}

						if (calculate)
						{
							++actualCount;
							double calculatedValue = states[stateIndex].Calculate(windowLength);
							sum.Add(absolute ? Math.Abs(calculatedValue) : calculatedValue);
						}

						++stateIndex;
					}
				}

				if (anyValid)
				{
					// Averages only over pairs actually calculated; if none were, this divides by
					// zero and gives NaN.
					values[posSubtract + 1] = sum.Sum / actualCount;
				}

				calculationTracker.Tick(1);
			}
		}

		/// <summary>
		/// Collects sums used to calculate pairwise correlation
		/// </summary>
		private struct CorrelationState
		{
			private SumKahan m_sumX2;
			private SumKahan m_sumX;
			private SumKahan m_sumY2;
			private SumKahan m_sumY;
			private SumKahan m_sumXy;

			public void Add(double x, double y)
			{
				m_sumX.Add(x);
				m_sumX2.Add(x * x);
				m_sumY.Add(y);
				m_sumY2.Add(y * y);
				m_sumXy.Add(x * y);
			}

			public void Subtract(double x, double y)
			{
				m_sumX.Add(-x);
				m_sumX2.Add(-(x * x));
				m_sumY.Add(-y);
				m_sumY2.Add(-(y * y));
				m_sumXy.Add(-(x * y));
			}

			/// <summary>
			/// Pearson correlation from running sums over n values; n is the full window length,
			/// even when missing values reduced the number actually summed.
			/// </summary>
			public readonly double Calculate(int n)
			{
				double correlation = (n * m_sumXy.Sum - m_sumX.Sum * m_sumY.Sum) / (Math.Sqrt((n * m_sumX2.Sum) - (m_sumX.Sum * m_sumX.Sum)) * Math.Sqrt((n * m_sumY2.Sum) - (m_sumY.Sum * m_sumY.Sum)));
				return correlation;
			}
		}
	}
}

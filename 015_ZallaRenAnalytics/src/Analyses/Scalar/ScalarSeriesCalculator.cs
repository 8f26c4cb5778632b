/*
 * Reduces a group of input series to one number each and returns those numbers as a new series
 * laid out on the output calendar. CalculateScalarSeries validates the operation and picks the
 * channels according to the group option. It asks GetCalculator for a delegate keyed by the
 * operation's function and runs it against the input calendar. It then records an ObservationDate
 * when every result points at the same calendar index and copies calculated attributes from the
 * inputs. The range helpers turn dates, as-of settings and period counts into start-and-count
 * windows of absolute calendar indices, which the FormulaFunctions reducers consume. Each
 * calculator returns one (value, index) pair per channel, in channel order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Analytics.Analyses.Performance;
using ZallaRen.Analytics.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses.Performance;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Analyses.Scalar
{
	/// <summary>
	/// Instance state is fixed by the constructor and only read afterwards. All calculators and
	/// range helpers are static, so one instance can serve several CalculateScalarSeries calls with
	/// different operations and group offsets.
	/// </summary>
	public class ScalarSeriesCalculator : IScalarSeriesCalculator
	{
		/// <summary>
		/// All channels available to this calculator; each call takes its group from this list
		/// starting at indexOfFirstInputChannel.
		/// </summary>
		private readonly IList<InputChannelData> m_inputChannels;
		/// <summary>
		/// Calendar that every input observation index and every range helper works against; when
		/// it is null, CalculateScalarSeries returns an error message instead of a series.
		/// </summary>
		private readonly SeriesCalendar          m_inputCalendar;
		/// <summary>
		/// Calendar of the produced series; its Count also caps how many channels are gathered into
		/// one group.
		/// </summary>
		private readonly SeriesCalendar          m_outputCalendar;
		private readonly ValueLabels             m_labels;
		/// <summary>
		/// Chooses how CalculateScalarSeries picks channels from m_inputChannels; OneSeriesPerInput
		/// is rejected with an exception.
		/// </summary>
		private readonly ScalarGroupOption       m_groupOption;

		/// <summary>
		/// Constructor
		/// </summary>
		public ScalarSeriesCalculator(IList<InputChannelData> inputChannels,
		                              SeriesCalendar          inputCalendar,
		                              SeriesCalendar          outputCalendar,
		                              ValueLabels             labels,
		                              ScalarGroupOption       groupOption)
		{
			// Arguments are stored as given with no checks, so a null input calendar surfaces only
			// later, as an ErrorMessage from CalculateScalarSeries.
			this.m_inputChannels  = inputChannels;
			this.m_inputCalendar  = inputCalendar;
			this.m_outputCalendar = outputCalendar;
			this.m_labels         = labels;
			this.m_groupOption    = groupOption;
		}

		/// <summary>
		/// Returns a result that carries either an ErrorMessage and no Series, or a Series holding
		/// one scalar per gathered channel. Operation validation and the null-calendar check become
		/// messages, but a bad function or group option throws. indexOfFirstInputChannel and
		/// seriesPerGroup pick this group's channels; metaAttributes receives ObservationDate and
		/// the propagated input attributes and becomes the series' metadata.
		/// </summary>
		public ScalarCalculationResult CalculateScalarSeries(ScalarOperation          operation,
		                                                     int                      indexOfFirstInputChannel,
		                                                     int                      seriesPerGroup,
		                                                     MetaAttributeCollection? metaAttributes)
		{
			// Validate yields null when the operation is acceptable; any other text ends the call
			// at once, before a calculator is chosen or channels are read.
			ScalarCalculationResult calculationResult = new ScalarCalculationResult { ErrorMessage = operation.Validate() };
			if (calculationResult.ErrorMessage != null)
			{
				return calculationResult;
			}

			// Checked after validation, so an invalid operation is reported in preference to a
			// missing input calendar.
			if (this.m_inputCalendar == null)
			{
				calculationResult.ErrorMessage = "None of the input series are valid.";
				return calculationResult;
			}

			// Resolved before any channels are gathered, so ScalarFunction.None or an unmapped
			// function throws here rather than producing an ErrorMessage.
			Func<ScalarOperation, List<InputChannelData>, SeriesCalendar, (ObservationValue value, int? index)[]> calculator
				= GetCalculator(operation.Function);

			// First put the values into a vector.
			int numValuesInGroup = Math.Min(indexOfFirstInputChannel + m_outputCalendar.Count, m_inputChannels.Count);
			// The group limit above is an absolute channel index, not a count. Example:
			// indexOfFirstInputChannel 2, output calendar Count 3 and 10 channels give min(5, 10)
			// = 5.
			List<InputChannelData> inputValues = new List<InputChannelData>(m_outputCalendar.Count);
			switch (m_groupOption)
			{
				// Takes every channel from the first one onward whose position modulo
				// seriesPerGroup equals indexOfFirstInputChannel. Example: seriesPerGroup 3 and
				// first 1 pick channels 1, 4, 7 and so on. A remainder is always below
				// seriesPerGroup, so the first index must be smaller than it for anything to be
				// picked. A seriesPerGroup of zero makes the int modulo throw
				// DivideByZeroException.
				case ScalarGroupOption.Partition:
					for (int i = indexOfFirstInputChannel; i < this.m_inputChannels.Count; i++)
					{
						if (i % seriesPerGroup == indexOfFirstInputChannel)
						{
							inputValues.Add(this.m_inputChannels[i]);

							// Gathering stops as soon as the number of picked channels equals the
							// group limit computed above.
							if (inputValues.Count == numValuesInGroup)
							{
								break; //out of the loop
							}
						}
					}
					break;
				case ScalarGroupOption.NewGroupAfterEvery:
				case ScalarGroupOption.OneSeries:
					// Takes consecutive channels starting at the first index. The loop stops after
					// Count of the output calendar channels or at the absolute limit, whichever
					// comes first. Example: first 2, output Count 3 and 10 channels give channels
					// 2, 3, 4. With only 4 channels, the limit is 4 and only channels 2 and 3 are
					// taken.
					for (int j = indexOfFirstInputChannel, k = 0; k < m_outputCalendar.Count && j < numValuesInGroup; j++, k++)
					{
						inputValues.Add(this.m_inputChannels[j]);
					}
					break;
				case ScalarGroupOption.OneSeriesPerInput: // should not get here
					// This option is refused here; the exception message names
					// ScalarSeriesCalculatorPerInputChannel as the calculator for it.
					throw new InvalidOperationException("Wrong calculator used, use ScalarSeriesCalculatorPerInputChannel.");
				default:
					throw new ArgumentOutOfRangeException(nameof(operation), operation, "Unknown group type");
			}

			// Perform the scalar calculations and apply smart ObservationDate metadata
			(ObservationValue value, int? index)[] scalarResult = calculator(operation, inputValues, this.m_inputCalendar);
			// The calculator yields one entry per gathered channel in inputValues order.
			// ObservationDate is added only when every entry carries the same non-null index, so
			// derived values such as means never get one.
			ApplyObservationDateMetaIfPossible(metaAttributes, this.m_inputCalendar, scalarResult);

			// Let's propagate the calculated attributes of the input series to the scalar's result
			metaAttributes.PropagateCalculatedAttributesForCalculatedSeries(inputValues.Select(x => x.Meta).Where(m => m.Any()));

			// Add the ouput to the results
			string id = operation.ToString();
			// The id is the operation's string form. Only the value half of each pair is kept, in
			// channel order, and the values are placed on the output calendar together with the
			// updated metadata and the labels.
			calculationResult.Series = new Series(id,
			                                      null,
			                                      new ObservationValueCollection(scalarResult.Select(a => a.value).ToArray()),
			                                      m_outputCalendar,
			                                      metaAttributes,
			                                      this.m_labels);
			return calculationResult;
		}

		/// <summary>
		/// If we are calculating only one value, and that value came from the input series, populate the ObservationDate metadata
		/// </summary>
		internal static void ApplyObservationDateMetaIfPossible(MetaAttributeCollection? metaAttributes,
		                                                        SeriesCalendar          seriesCalendar,
		                                                        (ObservationValue value, int? index)[] scalarResult)
		{
			// An empty result, for example when no channel was gathered, leaves the metadata
			// untouched.
			if (scalarResult.Length == 0)
			{
				return;
			}

			(ObservationValue value, int? index) result = scalarResult[0];
			// The first entry must carry an index, and every later entry must carry the same one;
			// a null later on fails the nullable comparison. A single-entry result passes because
			// Skip(1) is empty. Example: indices 5, 5 set the date of index 5, while 5, null set
			// nothing.
			if (result.index.HasValue && scalarResult.Skip(1).All(a => a.index == result.index))
			{
				// The index is read on the calendar passed in, which CalculateScalarSeries
				// supplies as the input calendar, the same calendar the calculators used to
				// produce it.
				DateTime observationDate = seriesCalendar.GetTimeFromIndex(result.index.Value);
				metaAttributes.SetCalculated("ObservationDate", new List<object> { observationDate });
			}
		}

		/// <summary>
		/// Maps a scalar function to one of the static calculators below, all sharing the signature
		/// (operation, channels, input calendar) and returning one (value, index) pair per channel.
		/// Several functions can share a delegate because that calculator reads operation.Function
		/// again to decide what to do.
		/// </summary>
		internal static Func<ScalarOperation, List<InputChannelData>, SeriesCalendar, (ObservationValue value, int? index)[]>
			GetCalculator(ScalarFunction scalarFunction)
		{
			switch (scalarFunction)
			{
				case ScalarFunction.None:
					// None is rejected with ArgumentException rather than being given a
					// calculator.
					throw new ArgumentException("'None' is not a valid operation for DoCalculate()! Check the code!");

				case ScalarFunction.Close:
					return CalculateClose;

				case ScalarFunction.High:
					return CalculateHigh;

				case ScalarFunction.Low:
					return CalculateLow;

				case ScalarFunction.Mean:
					return CalculateMean;

				case ScalarFunction.Median:
					return CalculateMedian;

				case ScalarFunction.Open:
					return CalculateOpen;

				case ScalarFunction.Last:
					return CalculateLast;

				case ScalarFunction.LastCommon:
					return CalculateLastCommon;

				case ScalarFunction.LastNonForecast:
					return CalculateLastNonForecast;

				// All four to-date variants share one calculator; GetPeriodToDateRange switches on
				// operation.Function to find the matching period start.
				case ScalarFunction.PerformanceYearToDate:
				case ScalarFunction.PerformanceQuarterToDate:
				case ScalarFunction.PerformanceMonthToDate:
				case ScalarFunction.PerformanceWeekToDate:
					return CalculatePerformanceToDate;

				case ScalarFunction.PerformanceSpecificDate:
					return CalculatePerformanceToSpecificDate;

				// All four back-horizon variants share one calculator; GetPeriodBackRange switches
				// on operation.Function and uses operation.Periods as the number of periods.
				case ScalarFunction.PerformanceYearBack:
				case ScalarFunction.PerformanceQuartersBack:
				case ScalarFunction.PerformanceMonthsBack:
				case ScalarFunction.PerformanceWeeksBack:
					return CalculatePerformanceBack;

				case ScalarFunction.StandardDeviation:
					return CalculateStandardDeviation;

				case ScalarFunction.ValueAt:
					return CalculateValueAt;

				case ScalarFunction.NthLastValue:
					return CalculateNthLastValue;

				case ScalarFunction.Percentile:
					return CalculatePercentile;

				case ScalarFunction.LowerPercentileMean:
					return CalculateLowerPercentileMean;

				case ScalarFunction.UpperPercentileMean:
					return CalculateUpperPercentileMean;

				case ScalarFunction.TrimPercentileMean:
					return CalculateTrimPercentileMean;

				case ScalarFunction.RateOfChangeSince:
					return CalculateRateOfChangeSince;

				case ScalarFunction.PercentageProportion:
					return CalculatePercentageProportion;

				case ScalarFunction.Standardize:
					return CalculateStandardize;

				case ScalarFunction.StandardizeAt:
					return CalculateStandardizeAt;

				default:
					// A value outside the listed cases throws ArgumentOutOfRangeException.
					throw new ArgumentOutOfRangeException(nameof(scalarFunction), "Unknown scalar function");
			}
		}

		/// <summary>
		/// Turns optional start and end points into an inclusive window of absolute calendar
		/// indices. The end is looked up with the true flag and the start with the false flag, the
		/// same pairing CalculateValueAt uses for its hi and lo. With onlyValidValues, the window
		/// is trimmed inward past missing observations at both ends.
		/// </summary>
		private static IndexRange GetIndexRange(PointInTime?              start,
		                                        PointInTime?              end,
		                                        SeriesCalendar            inputCalendar,
		                                        ObservationValueCollection values,
		                                        SeriesCalendarFrequency originalFrequency,
		                                        bool onlyValidValues)
		{
			int startInt;

			// We calculate 'Last Value' if 'End Date' is not specified
			int endInt;
			if (end is { IsEmpty: false })
			{
				endInt = end.GetCalendarIndex(inputCalendar, originalFrequency, true);
			}
			else
			{
				// Without an end point, the window ends at the calendar's last index.
				endInt = inputCalendar.StartIndex + inputCalendar.Count - 1;
				// When that last observation is missing, the code walks back to the latest
				// non-missing one strictly after values.StartIndex. Example: values 1, 2, 3, M, M
				// on indices 0 to 4 set i to 2. When nothing is found, i ends at values.StartIndex
				// and the end stays at the last index.
				if (values[endInt].IsMissing)
				{
					int i = endInt - 1;
					for (; i > values.StartIndex; i--)
					{
						if (!values[i].IsMissing)
						{
							break;
						}
					}

					if (i > values.StartIndex)
					{
						// The calendar built with arguments 0 and i - endInt (-2 in the example)
						// replaces inputCalendar, but only for the start lookup below; the
						// returned indices still refer to the caller's calendar.
						inputCalendar = new SeriesCalendar(inputCalendar, 0, i - endInt);
						endInt        = i;
					}
				}
			}

			// We calculate 'First Value' if the start date is EXPLICITLY specified. Otherwise use the start of the calendar
			if (start is { IsEmpty: false })
			{
				// The start lookup uses the calendar that may have been replaced above, together
				// with the channel's own frequency.
				startInt = start.GetCalendarIndex(inputCalendar, originalFrequency, false);
			}
			else
			{
                startInt = inputCalendar.StartIndex;
			}

			// Both loops stop once the two ends meet, so the window never becomes empty here.
			// Example: M, 5, M, 7, M on 0 to 4 gives start 1 and end 3, a count of 3. An
			// all-missing window collapses to a single position that holds a missing value.
			if (onlyValidValues)
			{
				while (startInt < endInt)
				{
					// find first non-missing observation
					if (!values[startInt].IsMissing)
					{
						break;
					}

					startInt++;
				}

				while (endInt > startInt)
				{
					// find last non-missing observation
					if (!values[endInt].IsMissing)
					{
						break;
					}

					endInt--;
				}
			}

			// The count is end - start + 1, so a start one past the end gives 0, which
			// CalculateRateOfChangeSince skips.
			return new IndexRange(Start: startInt, Count: endInt - startInt + 1);
		}

		/// <summary>
		/// Builds the window for the to-date performance functions. The end is the calendar's last
		/// index, or an earlier index taken from operation.Date. The start comes from the period
		/// containing that end date. The PerformanceSpecificDate branch instead runs from
		/// operation.Date, or from the calendar start, to the calendar's last index.
		/// </summary>
		private static IndexRange GetPeriodToDateRange(ScalarOperation  operation,
		                                               SeriesCalendar   inputCalendar,
		                                               SeriesCalendarFrequency originalFrequency)
		{
			int startInt;
			int endInt;

			if (operation.Function == ScalarFunction.PerformanceSpecificDate)
			{
				int firstIndex = inputCalendar.StartIndex;
				if (operation.Date is { IsEmpty: false })
				{
					firstIndex = operation.Date.GetCalendarIndex(inputCalendar, originalFrequency, false);
				}

				startInt = firstIndex;
				endInt   = inputCalendar.StartIndex + inputCalendar.Count - 1;
			}
			else
			{
				endInt = inputCalendar.StartIndex + inputCalendar.Count - 1;

				// if Calculate To Date < Last Forecast Value, then end index to last valid date
				if (operation.Date is { IsEmpty: false })
				{
					// This lookup uses the overload without a frequency. A resulting index beyond
					// the calendar's last index is refused below, with both dates formatted as
					// short dates in the current culture.
					int forecastEndIndex = operation.Date.GetCalendarIndex(inputCalendar, false);
					if (endInt < forecastEndIndex)
					{
						throw new InvalidDateRangeException(string.Format(CultureInfo.CurrentCulture,
						                                                  "Invalid date range: '{0}' is after series end date '{1}'",
						                                                  inputCalendar.GetTimeFromIndex(forecastEndIndex)
						                                                                  .ToString("d", CultureInfo.CurrentCulture),
						                                                  inputCalendar.GetTimeFromIndex(endInt)
						                                                        .ToString("d", CultureInfo.CurrentCulture)));
					}

					endInt = forecastEndIndex;
				}

				// asOfDate is the date at the chosen end index. The PerformanceDateFunctions
				// lookup for the matching period is applied to it, and the First member of that
				// lookup's result becomes the start index.
				DateTime asOfDate = inputCalendar.GetTimeFromIndex(endInt);
				startInt = (operation.Function switch
				{
					ScalarFunction.PerformanceYearToDate => PerformanceDateFunctions.FindYearForDate(asOfDate, inputCalendar),
					ScalarFunction.PerformanceQuarterToDate => PerformanceDateFunctions.FindQuarterForDate(asOfDate, inputCalendar),
					ScalarFunction.PerformanceMonthToDate => PerformanceDateFunctions.FindMonthForDate(asOfDate, inputCalendar),
					ScalarFunction.PerformanceWeekToDate => PerformanceDateFunctions.FindWeekForDate(asOfDate, inputCalendar),
					_ => throw new ArgumentException(
						       string.Format(CultureInfo.InvariantCulture,
						                     "scalar function {0} can not be used with GetPeriodToDateRange()",
						                     operation.Function))
				}).First;
			}

			// The window runs inclusively from the period start to the as-of index. The callers
			// widen it by one position to the left so that the base value comes from just before
			// the period.
			return new IndexRange(Start: startInt, Count: endInt - startInt + 1);
		}

		/// <summary>
		/// Builds one window that ends at the calendar's last index and starts operation.Periods
		/// years, quarters, months or weeks earlier, as found by PerformanceDateFunctions. It does
		/// not depend on any channel, so CalculatePerformanceBack computes it once for all
		/// channels.
		/// </summary>
		private static IndexRange GetPeriodBackRange(ScalarOperation operation, SeriesCalendar inputCalendar)
		{
			int          startInt       = inputCalendar.StartIndex + inputCalendar.Count - 1;
			const string yearRangeError = "The year must be between {0} and {1}";

			DateTime startDateTime      = inputCalendar.GetTimeFromIndex(startInt);
			int      calculationIndex   = operation.Function switch
			{
				ScalarFunction.PerformanceYearBack => PerformanceDateFunctions.FindYearsBackFromDate(startDateTime, operation.Periods, inputCalendar),
				ScalarFunction.PerformanceQuartersBack => PerformanceDateFunctions.FindQuartersBackFromDate(startDateTime, operation.Periods, inputCalendar),
				ScalarFunction.PerformanceMonthsBack => PerformanceDateFunctions.FindMonthsBackFromDate(startDateTime, operation.Periods, inputCalendar),
				ScalarFunction.PerformanceWeeksBack => PerformanceDateFunctions.FindWeeksBackFromDate(startDateTime, operation.Periods, inputCalendar),
				_ => throw new ArgumentException(
					     string.Format(CultureInfo.InvariantCulture,
					                   "scalar function {0} can not be used with GetPeriodBackRange()",
					                   operation.Function))
			};

			startInt = calculationIndex;
			var result = inputCalendar.GetTimeFromIndex(startInt);
			// The date at the computed start must have a year from 1000 through 2500; otherwise
			// InvalidDateRangeException is thrown and no window is returned.
			if (result.Year > 2500 || result.Year < 1000)
			{
				throw new InvalidDateRangeException(string.Format(CultureInfo.CurrentCulture, yearRangeError,
				                                                  2500,
				                                                  1000));
			}

			// The count covers the start through the last calendar index inclusive. Example:
			// StartIndex 10 and Count 20 put the last index at 29; a start of 25 gives 20 - 25 +
			// 10 = 5, covering indices 25 to 29.
			return new IndexRange(Start: startInt, Count: inputCalendar.Count - startInt + inputCalendar.StartIndex);
		}

		/// <summary>
		/// Shared scale factor for the Percentage and Logarithmic performance methods.
		/// </summary>
		private static readonly ObservationValue OneHundred = new ObservationValue(100.0);

		/// <summary>
		/// Compares a base value with the last valid value in the window. In strict mode the base
		/// is the observation exactly at range.Start, even if it is missing; otherwise it is the
		/// first valid one. Example with base 80 and last 100: Value gives 20, Percentage gives 100
		/// * 20 / 80 = 25, and Logarithmic gives 100 * (ln 100 - ln 80), about 22.31.
		/// </summary>
		private static ObservationValue CalculatePerformanceValue(PerformanceMethod            method,
		                                                          bool                         strict,
		                                                          ObservationValueCollection   inputValues,
		                                                          IndexRange                   range)
		{
			ObservationValue fromValue = strict
				                             ? inputValues[range.Start]
				                             : FormulaFunctions.FirstValid(inputValues, range.Start, range.Count);

			ObservationValue toValue = FormulaFunctions.LastValid(inputValues, range.Start, range.Count);

			ObservationValue performance = method switch
			{
				PerformanceMethod.Value => toValue - fromValue,
				PerformanceMethod.Percentage => OneHundred * (toValue - fromValue) / ObservationValue.Abs(fromValue),
				PerformanceMethod.Logarithmic => OneHundred * (FormulaFunctions.Ln(toValue) - FormulaFunctions.Ln(fromValue)),
				_ => throw new ArgumentOutOfRangeException(nameof(method))
			};
			return performance;
		}

		/// <summary>
		/// Computes a rate of change per channel from operation.Date to CalculationRangeEnd through
		/// RateOfChangeAnalysis, which also receives the channel's metadata and the Force flag.
		/// When not strict, the window is trimmed to non-missing ends first. Every entry's index is
		/// null.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateRateOfChangeSince(ScalarOperation      operation,
		                                                                                List<InputChannelData> inputValues,
		                                                                                SeriesCalendar       inputCalendar)
		{
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				MetaAttributeCollection? inputMetaData = input.Meta;
				ObservationValueCollection observations = input.Observations;
				IndexRange range = GetIndexRange(operation.Date, operation.CalculationRangeEnd, inputCalendar, observations,
				                                 input.Frequency, !operation.Strict);

				// An empty window leaves this channel's entry at its default tuple value and moves
				// on to the next channel.
				if (range.Count == 0)
				{
					continue;
				}

				ObservationValue v;
				// The annual-rate path applies only to the Value method with IsAnnualRate set.
				// Annual-rate Percentage goes through the other branch.
				bool isAnnualRate = operation.Method == PerformanceMethod.Value && operation.IsAnnualRate;
				if (isAnnualRate)
				{
					// Strict breaks custom attribute based rate of change when it is included prior
					// to the first value and there are preceding missing values.
					var start = range.Start + 1;
					// The search starts one past the window start and looks for the first valid
					// observation up to the window end. start - 1 then becomes the anchor date for
					// the year fraction below.
					int end = range.Start + range.Count - 1;

					for (; start <= end; start++)
					{
						if (!observations[start].IsMissing)
						{
							break;
						}
					}

					// No valid observation after the window start means there is nothing to
					// annualise, so the result is Missing.
					if (start > end)
					{
						v = ObservationValue.Missing;
					}
					else
					{
						var inputRange = new ObservationValue[end - start + 1];

						if (observations.TryGetSpan(out var span))
						{
							// The span begins at the collection's StartIndex, so the absolute
							// index is shifted by StartIndex before slicing. The indexer loop in
							// the else branch copies the same positions when no span is available.
							span.Slice(start - observations.StartIndex, inputRange.Length).CopyTo(inputRange);
						}
						else
						{
							for (int i = start, j = 0; i <= end; i++, j++)
							{
								inputRange[j] = observations[i];
							}
						}

						// This is the reciprocal of the actual/actual year span from the anchor to
						// the window end. Example: two years gives 0.5.
						double calculateYears = 1.0D / inputCalendar.GetTimeFromIndex(start - 1).YearsActualActual(inputCalendar.GetTimeFromIndex(end));
						v = RateOfChangeAnalysis.CalculateRateOfChangeFromMeta(inputMetaData,
						                                                       RateOfChangeMethod.AnnualRateValue, operation.Force, calculateYears, inputCalendar, inputRange);
					}
				}
				else
				{
					// The Value method keeps RateOfChangeMethod.None. The annual-rate flag only
					// changes the method for Percentage.
					RateOfChangeMethod rateOfChangeMethod = RateOfChangeMethod.None;
					// The switch maps Value to ChangeOverPeriodValue, Percentage to
					// AnnualRatePercentage or ChangeOverPeriodPercentage depending on
					// IsAnnualRate, and Logarithmic to LogChangeOverPeriod. None leaves
					// RateOfChangeMethod.None. Value only reaches this switch when IsAnnualRate is
					// false.
					switch (operation.Method)
					{
						case PerformanceMethod.Value:
							rateOfChangeMethod = RateOfChangeMethod.ChangeOverPeriodValue;
							break;
						case PerformanceMethod.Percentage:
							rateOfChangeMethod = operation.IsAnnualRate ? RateOfChangeMethod.AnnualRatePercentage : RateOfChangeMethod.ChangeOverPeriodPercentage;
							break;
						case PerformanceMethod.Logarithmic:
							rateOfChangeMethod = RateOfChangeMethod.LogChangeOverPeriod;
							break;
						case PerformanceMethod.None:
							break;
						default:
							throw new ArgumentOutOfRangeException(nameof(operation), operation.Method, @"Unexpected value for Rate of change method");
					}

					// These are the raw observations at both window ends, missing or not. When not
					// strict, GetIndexRange has already moved both ends onto non-missing values
					// where any exist.
					ObservationValue from = observations[range.Start];
					ObservationValue to = observations[range.Start + range.Count - 1];

					// With IsAnnualRate, the factor is the reciprocal of the years between the
					// window ends; otherwise it is 1. Example: six months apart gives 1 / 0.5 = 2.
					var years = operation.IsAnnualRate
						            ? 1.0D / inputCalendar.GetTimeFromIndex(range.Start)
						                   .YearsActualActual(inputCalendar.GetTimeFromIndex(range.Start + range.Count - 1))
						            : 1.0D;
					v = RateOfChangeAnalysis.CalculateRateOfChangeFromMeta(inputMetaData, rateOfChangeMethod,
					                                                       operation.Force, years, inputCalendar, from, to);
				}

				results[column] = (value: v, index: null);
			}
			return results;
		}

		/// <summary>
		/// Returns, per channel, the last valid value inside the calculation range. The range is
		/// not trimmed, but without an explicit end, GetIndexRange has already stepped back past
		/// trailing missing values.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateClose(ScalarOperation      operation,
		                                                                     List<InputChannelData> inputValues,
		                                                                     SeriesCalendar       inputCalendar)
		{
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int i = 0; i < inputValues.Count; i++)
			{
				InputChannelData input = inputValues[i];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart,
				                                 operation.CalculationRangeEnd, inputCalendar, input.Observations, input.Frequency, false);

				var closeValue = FormulaFunctions.LastValid(input.Observations, range.Start, range.Count);

				results[i] = (value: closeValue, index: null);
			}

			return results;
		}

		/// <summary>
		/// Get latest observation
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateLast(ScalarOperation      operation, 
		                                                                    List<InputChannelData> inputValues,
		                                                                    SeriesCalendar       inputCalendar)
		{
			// Ignores the operation's dates and the calendar, and takes the last valid value over
			// each channel's whole observation collection.
			return inputValues
			       .Select(v => (value: FormulaFunctions.LastValid(v.Observations, v.Observations.StartIndex, v.Observations.Count), index: (int?)null))
			       .ToArray();
		}

		/// <summary>
		/// Get latest non forecast observation
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateLastNonForecast(ScalarOperation      operation, 
		                                                                               List<InputChannelData> inputValues,
		                                                                               SeriesCalendar       inputCalendar)
		{
			// Uses the same whole-collection window as CalculateLast, but asks
			// FormulaFunctions.LastNonForecast for the value.
			return inputValues
			       .Select(v => (value: FormulaFunctions.LastNonForecast(v.Observations, v.Observations.StartIndex, v.Observations.Count),
			                     index: (int?)null))
			       .ToArray();
		}

		/// <summary>
		/// Finds a value where all columns have the same observation
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateLastCommon(ScalarOperation      operation,
		                                                                          List<InputChannelData> inputValues,
		                                                                          SeriesCalendar       inputCalendar)
		{
			// The code uses the value that EndValid returns for each channel as a calendar index,
			// and treats a missing value as a channel with no data.
			ObservationValue[] endValue = inputValues.Select(v => FormulaFunctions.EndValid(v.Observations, v.Observations.StartIndex, v.Observations.Count))
			                                         .ToArray();
			// When no channel has data, the code falls through to the final return, which gives
			// Missing with a null index for every channel.
			if (endValue.Any(v => !v.IsMissing))
			{
				// If there is no common valid data at least one row, just fall back on data after the last missing value
				int minIndex = (int)endValue.Where(v => !v.IsMissing).Min(v => v.Value);
				for (int i = minIndex; i >= inputCalendar.StartIndex; i--)
				{
					// Any values before are missing? If so find a valid value
					int j                 = 0;
					for (; j < inputValues.Count; j++)
					{
						// If Observations at Column[j], minIndex is NOT missing then go deeper...other wise it will fall back to
						// the normal missing procedure
						if (!endValue[j].IsMissing)
						{
							// One missing observation among the checked channels breaks out early,
							// which leaves j below the channel count so this index is rejected.
							if (inputValues[j].Observations[i].IsMissing)
							{
								break;
							}
						}
					}

					if (j == inputValues.Count)
					{
						// Every channel, including any without data, contributes its observation
						// at the common index i. Because all entries carry the same index,
						// ApplyObservationDateMetaIfPossible then records that date.
						return inputValues
						       .Select(v => (value: v.Observations[i], index: (int?)i))
						       .ToArray();
					}
				}
			}

			// No valid range
			return ArrayEx.Repeat((value: ObservationValue.Missing, index: (int?)null), inputValues.Count);
		}

		/// <summary>
		/// Get the nth observation on and before the as-of date
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateNthLastValue(ScalarOperation      operation, 
		                                                                            List<InputChannelData> inputValues,
		                                                                            SeriesCalendar       inputCalendar)
		{
			// Each channel is searched on its own. The index returned is the position where the
			// requested observation was found, or null when it was not found.
			return inputValues.Select(get).ToArray();

			(ObservationValue value, int? index) get(InputChannelData x)
			{
				var value = getNthLastValue(x.Observations, out var index);
				return (value, index);
			}

			// Counts non-missing observations from the back and returns the one where the count
			// reaches operation.Periods. Example: values 3, M, 5, 7 on indices 0 to 3 with Periods
			// 2 give 5 at index 2. A Periods value of zero or less never matches, so the result is
			// Missing with a null index.
			ObservationValue getNthLastValue(ObservationValueCollection inp, out int? index)
			{
				// find the observation relative to the As-Of index
				int count = 0;
				// keep on searching past end of series in case of partial calc
				for (int i = inp.StartIndex + inp.Count; i >= inp.StartIndex; --i)
				{
					ObservationValue value = inp[i];
					if (!value.IsMissing)
					{
						if (++count == operation.Periods)
						{
							index = i;
							return value;
						}
					}
				}

				index = null;
				return ObservationValue.Missing;
			}

		}

		/// <summary>
		/// High OHLC function.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateHigh(ScalarOperation operation,
		                                                                    List<InputChannelData> inputValues,
		                                                                    SeriesCalendar inputCalendar)
		{
			// Returns, per channel, the highest value in the untrimmed calculation range; how
			// missing observations are handled is left to FormulaFunctions.High.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd,
				                                 inputCalendar, input.Observations, input.Frequency, false);

				ObservationValue high = FormulaFunctions.High(input.Observations, range.Start, range.Count);

				results[column] = (value: high, index: null);
			}

			return results;
		}

		/// <summary>
		/// Low OHLC function.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateLow(ScalarOperation operation,
		                                                                   List<InputChannelData> inputValues,
		                                                                   SeriesCalendar inputCalendar)
		{
			// Returns, per channel, the lowest value in the untrimmed calculation range, using the
			// same window rules as CalculateHigh.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd,
				                                 inputCalendar, input.Observations, input.Frequency, false);

				ObservationValue low = FormulaFunctions.Low(input.Observations, range.Start, range.Count);

				results[column] = (value: low, index: null);
			}

			return results;
		}

		/// <summary>
		/// Mean.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateMean(ScalarOperation operation,
		                                                                    List<InputChannelData> inputValues,
		                                                                    SeriesCalendar inputCalendar)
		{
			// Returns, per channel, the mean over the untrimmed calculation range, so the result
			// never carries an index.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd, inputCalendar,
				                                 input.Observations, input.Frequency, false);

				ObservationValue mean = FormulaFunctions.Mean(input.Observations, range.Start, range.Count);

				results[column] = (value: mean, index: null);
			}

			return results;
		}

		/// <summary>
		/// Median.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateMedian(ScalarOperation operation,
		                                                                      List<InputChannelData> inputValues,
		                                                                      SeriesCalendar inputCalendar)
		{
			// Returns, per channel, the median over the untrimmed calculation range.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd,
				                                 inputCalendar, input.Observations, input.Frequency, false);

				ObservationValue median = FormulaFunctions.Median(input.Observations, range.Start, range.Count);

				results[column] = (value: median, index: null);
			}

			return results;
		}

		/// <summary>
		/// Open OHLC function.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateOpen(ScalarOperation operation,
		                                                                    List<InputChannelData> inputValues,
		                                                                    SeriesCalendar inputCalendar)
		{
			// Returns, per channel, the first valid value in the calculation range. An explicit
			// start date therefore opens at the first valid observation on or after it.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int i = 0; i < inputValues.Count; i++)
			{
				InputChannelData input = inputValues[i];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd, inputCalendar, input.Observations,
				                                 input.Frequency, false);

				ObservationValue openValue = FormulaFunctions.FirstValid(input.Observations, range.Start, range.Count);

				results[i] = (value: openValue, index: null);
			}

			return results;
		}

		/// <summary>
		/// Standard deviation.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateStandardDeviation(ScalarOperation      operation,
		                                                                                 List<InputChannelData> inputValues,
		                                                                                 SeriesCalendar       inputCalendar)
		{
			// Returns, per channel, FormulaFunctions.StdDev over the untrimmed calculation range.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd, inputCalendar, input.Observations,
				                                 input.Frequency, false);

				ObservationValue rms = FormulaFunctions.StdDev(input.Observations, range.Start, range.Count);

				results[column] = (value: rms, index: null);
			}

			return results;
		}

		/// <summary>
		/// Returns the last known value at or before a certain point in time.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateValueAt(ScalarOperation operation,
		                                                                       List<InputChannelData> inputValues,
		                                                                       SeriesCalendar inputCalendar)
		{
			// With an as-of date, the date is mapped to the window lo..hi on the channel's
			// frequency, and the last valid value inside that window is taken. The index is kept
			// only when the window is a single position. Example: lo 12 and hi 14 search 12 to 14
			// and give a null index. Without a date, the whole collection is searched and the
			// index is null.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int column = 0; column < inputValues.Count; column++)
			{
				// Find as-of index
				InputChannelData input = inputValues[column];
				if (operation.Date is { IsEmpty: false })
				{
					SeriesCalendarFrequency frequency = input.Frequency;
					int                     lo        = operation.Date.GetCalendarIndex(inputCalendar, frequency, false);
					int                     hi        = operation.Date.GetCalendarIndex(inputCalendar, frequency, true);

					// Same as edit point then return only the index.
					int? index = default;
					if (hi == lo)
					{
						index = lo;
					}

					// Find valid value on or before as-of index
					results[column] = (value: FormulaFunctions.LastValid(input.Observations, lo, hi - lo + 1), index: index);
				}
				else
				{
// We calculate 'Last Value' if 'As-of Date' is not specified
					results[column] = (value: FormulaFunctions.LastValid(input.Observations, input.Observations.StartIndex, input.Observations.Count),
					                   index: null);
				}
			}

			return results;
		}

		private static (ObservationValue value, int? index)[] CalculatePercentageProportion(ScalarOperation      operation,
		                                                                                    List<InputChannelData> inputValues,
		                                                                                    SeriesCalendar       inputCalendar)
		{
			// Reuses CalculateValueAt for the raw values, then sums the non-missing ones with
			// Kahan compensated summation. Each value is scaled to a percentage of that sum.
			// Example: 20, 30 and a missing value give a sum of 50, a multiplier of 2, and results
			// of 40 and 60. A zero sum makes the double multiplier infinite.
			var rawResults = CalculateValueAt(operation, inputValues, inputCalendar);
			var sum        = new SumKahan(0.0);
			foreach ((ObservationValue value, _) in rawResults)
			{
				if (!value.IsMissing)
				{
					sum.Add(value.Value);
				}
			}

			var percentageMultiplier = new ObservationValue(100.0 / sum.Sum);

			// The indices are dropped, so a proportion result never receives an ObservationDate.
			var results = rawResults.Select(x => ((ObservationValue value, int? index))
			                                     (x.value * percentageMultiplier, null)).ToArray();
			return results;
		}
		
		/// <summary>
		/// Performance calculations for horizons going back from the end of the series.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculatePerformanceToDate(ScalarOperation      operation,
		                                                                                 List<InputChannelData> inputValues,
		                                                                                 SeriesCalendar       inputCalendar)
		{
			// The window is computed per channel because the channel's frequency feeds the date
			// lookup. It is widened one position to the left so that the base value comes from
			// just before the period. Example: a period covering indices 12 to 14 is evaluated
			// over 11 to 14.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int i = 0; i < inputValues.Count; i++)
			{
				InputChannelData input = inputValues[i];
				IndexRange range = GetPeriodToDateRange(operation, inputCalendar, input.Frequency);
				ObservationValue performance
					= CalculatePerformanceValue(operation.Method, operation.Strict, input.Observations, new IndexRange(Start: range.Start - 1, Count: range.Count + 1));
				results[i] = (value: performance, index: null);
			}

			return results;
		}

		/// <summary>
		/// Performance calculations with specific as-of date.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculatePerformanceToSpecificDate(ScalarOperation operation,
		                                                                                         List<InputChannelData> inputValues,
		                                                                                         SeriesCalendar inputCalendar)
		{
			// Uses operation.Date as the window start and CalculationRangeEnd as its end,
			// untrimmed, then widens the window one position to the left in the same way as
			// CalculatePerformanceToDate.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int i = 0; i < inputValues.Count; i++)
			{
				InputChannelData input = inputValues[i];
				IndexRange range = GetIndexRange(operation.Date, operation.CalculationRangeEnd, inputCalendar, input.Observations,
				                                 input.Frequency, false);

				ObservationValue performance
					= CalculatePerformanceValue(operation.Method, operation.Strict, input.Observations, new IndexRange(Start: range.Start - 1, Count: range.Count + 1));
				results[i] = (value: performance, index: null);
			}

			return results;
		}

		/// <summary>
		/// Performance calculations for specific horizons.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculatePerformanceBack(ScalarOperation operation,
		                                                                               List<InputChannelData> inputValues,
		                                                                               SeriesCalendar inputCalendar)
		{
			// The window is shared by all channels and is not widened, so the base value is taken
			// at the index that the back-horizon lookup returned.
			IndexRange range = GetPeriodBackRange(operation, inputCalendar);
			return inputValues
			       .Select(v => (value: CalculatePerformanceValue(operation.Method, operation.Strict, v.Observations, range), index: (int?)null))
			       .ToArray();
		}

		/// <summary>
		/// Percentile function.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculatePercentile(ScalarOperation operation,
		                                                                          List<InputChannelData> inputValues,
		                                                                          SeriesCalendar inputCalendar)
		{
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			// The percentile is wrapped once and reused for every channel;
			// FormulaFunctions.Percentile applies it to each channel's calculation range.
			var percentile = new ObservationValue(operation.Percentile);
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd, inputCalendar, input.Observations,
				                                 input.Frequency, false);

				ObservationValue percentileValue = FormulaFunctions.Percentile(input.Observations, percentile, range.Start, range.Count);

				results[column] = (value: percentileValue, index: null);
			}

			return results;
		}

		/// <summary>
		/// Trend lower percentile mean function.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateLowerPercentileMean(ScalarOperation operation,
		                                                                                   List<InputChannelData> inputValues,
		                                                                                   SeriesCalendar inputCalendar)
		{
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			// Same window and percentile handling as CalculatePercentile, reduced with
			// FormulaFunctions.LowerTailMean.
			var percentile = new ObservationValue(operation.Percentile);
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd, inputCalendar, input.Observations,
				                                 input.Frequency, false);

				ObservationValue lowerTailMean = FormulaFunctions.LowerTailMean(input.Observations, percentile, range.Start, range.Count);

				results[column] = (value: lowerTailMean, index: null);
			}

			return results;
		}

		/// <summary>
		/// Trend upper percentile mean function.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateUpperPercentileMean(ScalarOperation operation,
		                                                                                   List<InputChannelData> inputValues,
		                                                                                   SeriesCalendar inputCalendar)
		{
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			// Same window and percentile handling as CalculatePercentile, reduced with
			// FormulaFunctions.UpperTailMean.
			var percentile = new ObservationValue(operation.Percentile);
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd, inputCalendar,
				                                 input.Observations, input.Frequency, false);

				ObservationValue upperTailMean = FormulaFunctions.UpperTailMean(input.Observations, percentile, range.Start, range.Count);

				results[column] = (value: upperTailMean, index: null);
			}

			return results;
		}

		/// <summary>
		/// Trend trim percentile mean function.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateTrimPercentileMean(ScalarOperation operation,
		                                                                                  List<InputChannelData> inputValues,
		                                                                                  SeriesCalendar inputCalendar)
		{
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			// Same window and percentile handling as CalculatePercentile, reduced with
			// FormulaFunctions.TrimMean.
			var percentile = new ObservationValue(operation.Percentile);
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd, inputCalendar,
				                                 input.Observations, input.Frequency, false);

				ObservationValue trimMean = FormulaFunctions.TrimMean(input.Observations, percentile, range.Start, range.Count);

				results[column] = (value: trimMean, index: null);
			}

			return results;
		}

		/// <summary>
		/// Standardize function.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateStandardize(ScalarOperation operation,
		                                                                           List<InputChannelData> inputValues,
		                                                                           SeriesCalendar inputCalendar)
		{
			// Divides the mean of the calculation range by its standard deviation, with both
			// computed over the same untrimmed window. Example: mean 10 and deviation 2 give 5.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd, inputCalendar, input.Observations,
				                                 input.Frequency, false);
				ObservationValue mean = FormulaFunctions.Mean(input.Observations, range.Start, range.Count);
				ObservationValue sd = FormulaFunctions.StdDev(input.Observations, range.Start, range.Count);

				results[column] = (value: mean / sd, index: null);
			}

			return results;
		}

		/// <summary>
		/// StandardizeAt function.
		/// </summary>
		private static (ObservationValue value, int? index)[] CalculateStandardizeAt(ScalarOperation operation,
		                                                                             List<InputChannelData> inputValues,
		                                                                             SeriesCalendar inputCalendar)
		{
			// The mean and deviation come from the calculation range, while the value is chosen
			// separately: through the as-of date window when a date is given, otherwise at the
			// range's last index. Example: value 14, mean 10 and deviation 2 give (14 - 10) / 2 =
			// 2.
			var results = new (ObservationValue value, int? index)[inputValues.Count];
			for (int column = 0; column < inputValues.Count; column++)
			{
				InputChannelData input = inputValues[column];
				IndexRange range = GetIndexRange(operation.CalculationRangeStart, operation.CalculationRangeEnd, inputCalendar, input.Observations,
				                                 input.Frequency, false);
				ObservationValue mean = FormulaFunctions.Mean(input.Observations, range.Start, range.Count);
				ObservationValue sd = FormulaFunctions.StdDev(input.Observations, range.Start, range.Count);

				// Find as-of index
				int? index;
				ObservationValue value;
				if (operation.Date is { IsEmpty: false })
				{
					SeriesCalendarFrequency frequency = input.Frequency;
					int lo = operation.Date.GetCalendarIndex(inputCalendar, frequency, false);
					int hi = operation.Date.GetCalendarIndex(inputCalendar, frequency, true);

					// Find valid value on or before as-of index
					value = FormulaFunctions.LastValid(input.Observations, lo, hi - lo + 1);

					// Same as edit point then return only the index.
					index = hi == lo ? lo : (int?)null;
				}
				else
				{
					// We calculate 'Last Value' if 'As-of Date' is not specified
					index = range.Start + range.Count - 1;
					// This reads the raw observation, which may be missing. Without an explicit
					// end, GetIndexRange has already stepped the range end back past trailing
					// missing values. The index set here lets ObservationDate be recorded when
					// every channel ends on the same position.
					value = input.Observations[index.Value];
				}

				results[column] = (value: (value - mean) / sd, index: index);
			}

			return results;
		}

		/// <summary>
		/// An inclusive window of absolute calendar indices, Start through Start + Count - 1,
		/// passed by value between the range helpers and FormulaFunctions.
		/// </summary>
		private readonly record struct IndexRange(int Start, int Count);
	}
}

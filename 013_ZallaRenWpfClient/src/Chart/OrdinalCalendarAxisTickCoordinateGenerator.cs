using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.WpfClient.Chart;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.ChartCommon;
using System.Collections;

namespace ZallaRen.WpfClient.Chart
{
	/// <summary>
	/// The element used for tick and label calculation of a NumberAxis.
	/// </summary>
	public class OrdinalCalendarAxisTickCoordinateGenerator : ICalendarAxisTickCoordinateGenerator
	{
		/// <summary>
		/// Construct the generator with a constant step length between ticks.
		/// </summary>
		/// <param name="formatProvider">The format provider used for formatting labels.</param>
		/// <param name="valueLabels">An extra set of labels defined by the user. Can be null.</param>
		/// <param name="range">The allowed number range.</param>
		/// <param name="measure">A function for getting a number string's length.</param>
		/// <param name="plotAreaCoordinate">A function for getting the coordinate for 
		/// an observation index.</param>
		/// <param name="manualStepLength">The number of observations between every tick.</param>
		public OrdinalCalendarAxisTickCoordinateGenerator(IFormatProvider formatProvider, ValueLabels valueLabels, Range<int> range, Func<String, Double> measure, Func<int, double> plotAreaCoordinate, int manualStepLength)
		{
			if (valueLabels == null)
			{
				// Without value labels the overlap result is dropped, so LabelsOverlap stays false
				// for a manually chosen step.
				CreateTicksAndLabels(new StepCollection(range, manualStepLength), plotAreaCoordinate,
					manualStepLength == 1,
					(int index) => index.ToString(formatProvider),
					measure, false);
			}
			else
			{
				this.LabelsOverlap = CreateTicksAndLabels(new StepCollection(range, manualStepLength), plotAreaCoordinate,
					manualStepLength == 1,
					valueLabels.GetFullDescription,
					measure, false);
			}
		}

		/// <summary>
		/// Construct the generator and calculates the step length between ticks
		/// based on how big the labels are and how much space there is available.
		/// </summary>
		/// <param name="formatProvider">The format provider used for formatting labels.</param>
		/// <param name="valueLabels">An extra set of labels defined by the user. Can be null.</param>
		/// <param name="range">The allowed number range.</param>
		/// <param name="axisLength">The length of the axis, in device-independent units.</param>
		/// <param name="measure">A function for getting a number string's length.</param>
		/// <param name="plotAreaCoordinate">A function for getting the coordinate for 
		/// an observation index.</param>
		public OrdinalCalendarAxisTickCoordinateGenerator(IFormatProvider formatProvider, ValueLabels valueLabels, Range<int> range, double axisLength, Func<String, Double> measure, Func<int, double> plotAreaCoordinate)
		{
			// The length of the labels usually differ (except perhaps for years). We just
			// guess on the worse case; no super optimal but way simpler.
			int allowedNumberCount = range.Maximum - range.Minimum;

			if (valueLabels == null)
			{
				// we keep adding ticks until the label fits
				for (int index = 0; index < 6; index++)
				{
					foreach (int multiplier in new int[] { 1, 2, 5 })
					{
						// Candidate steps run 1, 2, 5, 10, 20, 50 and so on up to 500000; the
						// first one whose labels do not overlap is kept.
						int candidateStepLength = multiplier * (int)Math.Pow(10, index);

						if (!CreateTicksAndLabels(new StepCollection(range, candidateStepLength), plotAreaCoordinate,
								candidateStepLength == 1,
								(int i) => i.ToString(formatProvider),
								measure, true))
						{
							// The ticks and labels stored by the last CreateTicksAndLabels call
							// are the final result.
							return; // we found a good setup
						}
					}
				}

				var minWidth = measure(range.Minimum.ToString(formatProvider));
				var maxWidth = measure(range.Maximum.ToString(formatProvider));
				var labelWidth = Math.Max(minWidth, maxWidth);

				// No candidate fitted, so the step is worked out from the widest end label; a
				// 500-unit axis with 50-unit labels fits 10 labels.
				var maximumLabelCount = axisLength / labelWidth;

				var actualNumberCount = allowedNumberCount;

				// Rounds up so the labels always fit; a count of 95 over 10 labels gives a step of
				// 10, and the step is never below 1.
				var manualStepLength = Math.Max(1, (int)(actualNumberCount / maximumLabelCount) + ((actualNumberCount % maximumLabelCount) > 0 ? 1 : 0));

				CreateTicksAndLabels(new StepCollection(range, manualStepLength), plotAreaCoordinate,
					manualStepLength == 1,
					(int i) => i.ToString(formatProvider),
					measure, false);
			}
			else
			{
				// User labels get a tick on every observation, and any overlap is reported rather
				// than avoided.
				this.LabelsOverlap = CreateTicksAndLabels(new StepCollection(range, 1), plotAreaCoordinate,
					true, valueLabels.GetFullDescription,
					measure, false);
			}
		}

		private delegate void AddLabel(double coordinate, string label, double? previousCoordinate, string previousLabel, List<CalendarAxisLabelCoordinate> labels);

		private sealed class StepCollection : IEnumerable<int>
		{
			private readonly Range<int> m_range;
			private readonly int m_step;

			public StepCollection(Range<int> range, int step)
			{
				m_range = range;
				m_step = step;
			}

			public IEnumerator<int> GetEnumerator()
			{
				// Indices run from Minimum in steps of m_step; Maximum is included only if it
				// falls on a step.
				for (int currentIndex = m_range.Minimum; currentIndex <= m_range.Maximum; currentIndex += m_step)
				{
					yield return currentIndex;
				}
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}
		}

		/// <summary>
		/// Create axis tick marks and labels from a list of observation indices.
		/// </summary>
		/// <param name="indices">The index collection.</param>
		/// <param name="plotAreaCoordinate">A function for getting the coordinate 
		/// for an observation index.</param>
		/// <param name="tickMarksForAllValues">True if the index collection contains all
		/// observation indices between its minimum and maximum value.</param>
		/// <param name="generateLabel">A function for getting a pretty string from the observation
		/// index.</param>
		/// <param name="measureLabel">A function for getting a string's length.</param>
		/// <param name="stopAtFirstOverlap">True if the method should stop calculating upon the first
		/// time the exception of labels will overlap, and return true. False if the method should keep
		/// calculating anyway, and return whether labels will overlap in the previous section or not.</param>
		/// <returns>True if labels overlap; otherwise false.</returns>
		private bool CreateTicksAndLabels(IEnumerable<int> indices,
			Func<int, double> plotAreaCoordinate,
			bool tickMarksForAllValues,
			Func<int, String> generateLabel,
			Func<String, Double> measureLabel,
			bool stopAtFirstOverlap)
		{
			String previousText = null;
			double? previousCoordinate = default(double?);
			AddLabel addLabelMethod;

			if (tickMarksForAllValues)
			{
				// With a tick on every value the labels sit between ticks, so each label is added
				// one iteration late, centred on the previous interval.
				addLabelMethod = AddLabelBetweenTickMarks;
			}
			else
			{
				addLabelMethod = AddLabelAtTickMark;
			}

			var ticks = new List<CalendarAxisTickCoordinate>();
			var labels = new List<CalendarAxisLabelCoordinate>();

			// add labels and tick marks, so that we can stop immediately
			// on discovering that labels overlap
			bool labelsOverlap = false;
			// Stays 0 if the collection is empty, in which case the closing label below is placed
			// with index 1.
			int lastIndex = 0;
			foreach (var currentIndex in indices)
			{
				var currentText = generateLabel(currentIndex);

				var currentCoordinate = plotAreaCoordinate(currentIndex);

				ticks.Add(new CalendarAxisTickCoordinate(currentIndex, currentCoordinate, true));

				addLabelMethod(currentCoordinate,
					currentText,
					previousCoordinate,
					previousText,
					labels);

				previousText = currentText;
				previousCoordinate = currentCoordinate;
				lastIndex = currentIndex;

				if (!labelsOverlap  && labels.Count > 0)
				{
					CalendarAxisLabelCoordinate previousLabel = labels[labels.Count - 1];
					CalendarAxisTickCoordinate previousTick = ticks[ticks.Count - 1];

					var labelWidth = measureLabel(previousLabel.Label);
					// The check compares the newest label's right edge with the current tick; a
					// label that spills past the tick counts as an overlap.
					if (previousLabel.Coordinate + labelWidth / 2d > previousTick.Coordinate)
					{
						if (stopAtFirstOverlap)
						{
							return true;
						}

						labelsOverlap = true;
					}
				}
			}

			if (tickMarksForAllValues)
			{
				// add label last if the setup requires it
				addLabelMethod(plotAreaCoordinate(lastIndex + 1), 
					String.Empty,
					previousCoordinate.GetValueOrDefault(),
					previousText,
					labels);

				if (!labelsOverlap && labels.Count > 1)
				{
					CalendarAxisLabelCoordinate previousLabel = labels[labels.Count - 1];
					CalendarAxisTickCoordinate previousTick = ticks[ticks.Count - 1];

					var labelWidth = measureLabel(previousLabel.Label);
					// The final label is checked against its left tick, since no tick follows it.
					if (previousLabel.Coordinate - labelWidth / 2d < previousTick.Coordinate)
					{
						if (stopAtFirstOverlap)
						{
							return true;
						}
					
						labelsOverlap = true;
					}
				}
			}
			
			// Results are stored only when the method runs to the end; an early return on overlap
			// leaves the previous ticks and labels in place.
			m_ticks = ticks;
			m_majorLabels = labels;

			return labelsOverlap;
		}

		/// <summary>
		/// Adds a label at the location of a tick mark.
		/// </summary>
		private static void AddLabelAtTickMark(double coordinate,
			string label,
			double? previousCoordinate,
			string previousLabel,
			List<CalendarAxisLabelCoordinate> labels)
		{
			labels.Add(new CalendarAxisLabelCoordinate(coordinate, label, false));
		}

		/// <summary>
		/// Adds a label half as the way between the previous and current tick.
		/// </summary>
		private static void AddLabelBetweenTickMarks(double coordinate,
			string label,
			double? previousCoordinate,
			string previousLabel,
			List<CalendarAxisLabelCoordinate> labels)
		{
			if (previousCoordinate.HasValue)
			{
				// Centres the previous value's label halfway between the two ticks; ticks at 10
				// and 30 place it at 20.
				labels.Add(new CalendarAxisLabelCoordinate(previousCoordinate.Value + ((coordinate - previousCoordinate.Value) / 2),
					previousLabel,
					false));
			}
		}

		/// <summary>
		/// Gets the collection of axis tick marks.
		/// </summary>
		/// <value>The ticks.</value>
		public IEnumerable<CalendarAxisTickCoordinate> Ticks => m_ticks;

		/// <summary>
		/// Gets the collection of axis labels.
		/// </summary>
		public IEnumerable<CalendarAxisLabelCoordinate> MajorLabels => m_majorLabels;

		/// <summary>
		/// Gets the collection of axis labels.
		/// </summary>
		public IEnumerable<CalendarAxisLabelCoordinate> MinorLabels => Enumerable.Empty<CalendarAxisLabelCoordinate>();

		private List<CalendarAxisTickCoordinate> m_ticks;
		private List<CalendarAxisLabelCoordinate> m_majorLabels;

		/// <summary>
		/// Gets a value indicating whether the labels will overlap.
		/// </summary>
		public bool LabelsOverlap { get; }
	}
}

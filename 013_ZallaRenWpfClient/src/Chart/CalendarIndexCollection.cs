namespace ZallaRen.WpfClient.Chart
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ZallaRen.DataSeries;
	using ZallaRen.WpfClient.ChartCommon;

	/// <summary>
	/// Base class of an enumerable collection of observation indices according to certain criteria,
	/// like step of only month starts.
	/// </summary>
	public abstract class CalendarIndexCollection : IEnumerable<int>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarIndexCollection" /> class.
		/// </summary>
		/// <param name="range">The the range of observation indices to enumerate.</param>
		/// <param name="step">The step length between observations in the generic sense: normally
		/// number of observations, but e.g. days in the weekly stepping.</param>
		/// <param name="labelMode">The label mode: minor labels, or major labels centered between
		/// tick marks, or major labels at tick marks.</param>
		/// <param name="minorSampleWidth">Estimated rendered width of a minor label, in device-independent units.</param>
		/// <param name="majorSampleWidth">Estimated rendered width of a major label, in device-independent units.</param>
		protected CalendarIndexCollection(
			Range<int> range,
			int step,
			SeriesCalendarLabelMode labelMode,
			double minorSampleWidth,
			double majorSampleWidth)
		{
			// Every derived enumerator advances by Step, so zero or a negative step would loop
			// forever or run backwards; rejecting it here covers all calendars.
			ArgumentOutOfRangeExceptionEx.ThrowIfNegativeOrZero(step, nameof(step));

			this.Range = range;
			this.Step = step;
			this.LabelMode = labelMode;
			this.MinorSampleWidth = minorSampleWidth;
			this.MajorSampleWidth = majorSampleWidth;
		}

		/// <summary>
		/// Gets the the range of observation indices to enumerate.
		/// </summary>
		protected Range<int> Range { get; }

		/// <summary>
		/// Gets the step length between observations in the generic sense: normally
		/// number of observations, but e.g. days in the weekly stepping.
		/// </summary>
		protected int Step { get; }

		/// <summary>
		/// Gets the label mode: minor labels, or major labels centered between
		/// tick marks, or major labels at tick marks.
		/// </summary>
		public SeriesCalendarLabelMode LabelMode { get; }

		/// <summary>
		/// Gets the estimated rendered width of a major label, in device-independent units.
		/// </summary>
		public double MajorSampleWidth { get; }

		/// <summary>
		/// Gets the estimated rendered width of a minor label, in device-independent units.
		/// </summary>
		public double MinorSampleWidth { get; }

		/// <summary>
		/// Gets a value indicating whether every enumerated index has a tick mark.
		/// </summary>
		public bool TickMarksForAllValues => Step == 1;

		/// <summary>
		/// Gets a value indicating whether this calendar enumerates minor labels.
		/// </summary>
		public bool HasMinorLabel => MinorSampleWidth > 0;

		/// <summary>
		/// Gets or sets the index of the observation that has priority over
		/// other observations as to where its label is rendered.
		/// </summary>
		public int? PriorityLabelIndex { get; set; }

		/// <summary>
		/// Returns an enumerator that iterates through the collection of allowed indices.
		/// </summary>
		/// <returns>
		/// An IEnumerator(int) that can be used to iterate through the collection.
		/// </returns>
		/// <exception cref="InvalidOperationException">The collection was modified after the enumerator was created.</exception>
		/// <seealso cref="System.Collections.Generic.IEnumerable{Int32}"/>
		public abstract IEnumerator<int> GetEnumerator();

		/// <summary>
		/// The non-generic enumerator forwards to the typed one so both views yield the same
		/// indices.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			// Returns the generic enumerator, so each call starts a fresh enumeration of the
			// calendar.
			return this.GetEnumerator();
		}
	}
}

using System.Collections;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Common.Charts.StepCollections;

/// <summary>
/// Base class for calendar index collection steps.
/// </summary>
public abstract class CalendarIndexCollection : IEnumerable<int> {
	/// <summary>
	/// Initializes a new instance of the <see cref="CalendarIndexCollection"/> class.
	/// </summary>
	/// <param name="range">The total range.</param>
	/// <param name="step">The step.</param>
	/// <param name="labelMode">The label mode.</param>
	/// <param name="minorSampleWidth">Width of the minor sample.</param>
	/// <param name="majorSampleWidth">Width of the major sample.</param>
	/// <exception cref="System.ArgumentOutOfRangeException"><paramref name="step"/> is less than or equal to zero.</exception>
	protected CalendarIndexCollection(DataRange<int> range, int step, SeriesCalendarLabelMode labelMode, double minorSampleWidth, double majorSampleWidth) {
		// Step must be at least 1; subclasses may narrow it further.
		System.ArgumentOutOfRangeExceptionEx.ThrowIfNegativeOrZero(step);

		// Range is stored unclipped. Subclasses decide whether to clip it or emit an index beyond
		// each end.
		this.Range = range;
		// The unit of Step depends on the subclass. Only 1 makes TickMarksForAllValues true.
		this.Step = step;
		this.LabelMode = labelMode;
		// A width of zero or less means no minor label.
		this.MinorSampleWidth = minorSampleWidth;
		this.MajorSampleWidth = majorSampleWidth;
	}

	/// <summary>
	/// Gets the range.
	/// </summary>
	protected DataRange<int> Range { get; }

	/// <summary>
	/// Gets the step count without advanced IStep context.
	/// </summary>
	/// <value>The step.</value>
	protected int Step { get; }

	/// <summary>
	/// Gets the label mode.
	/// </summary>
	public SeriesCalendarLabelMode LabelMode { get; }

	/// <summary>
	/// Gets the width of the major sample.
	/// </summary>
	/// <value>The width of the major sample.</value>
	public double MajorSampleWidth { get; }

	/// <summary>
	/// Gets the width of the minor sample.
	/// </summary>
	/// <value>The width of the minor sample.</value>
	public double MinorSampleWidth { get; }

	/// <summary>
	/// Gets a value indicating whether the step is based on each index.
	/// </summary>
	/// <value><c>true</c> if the step is based on every index; otherwise, <c>false</c>.</value>
	public bool TickMarksForAllValues => this.Step == 1;

	/// <summary>
	/// Gets a value indicating whether this instance has minor label.
	/// </summary>
	/// <value><c>true</c> if this instance has minor label; otherwise, <c>false</c>.</value>
	public bool HasMinorLabel => this.MinorSampleWidth > 0;

	/// <summary>
	/// Actual index for label at the given tick (Used to override annual label index occurring at the last observation at the end of the year).
	/// </summary>
	public int? PriorityLabelIndex { get; set; }

	/// <summary>
	/// Forwards to the typed enumerator so both interfaces yield the same sequence.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
	/// <summary>
	/// Returns an enumerator that iterates through the collection.
	/// </summary>
	/// <returns>
	/// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
	/// </returns>
	public abstract IEnumerator<int> GetEnumerator();
	/// <summary>
	/// Gets the frequency.
	/// </summary>
	public abstract SeriesCalendarFrequency Frequency { get; }
}

using System;
using System.Collections.Generic;
using ZallaRen.Common.Enums;

namespace ZallaRen.Common.Charts;

/// <summary>
/// Represents a value scale.
/// </summary>
public sealed class ValueScaleGenerator : IScaleGenerator {
	private readonly int _decimals;
	private readonly ChartScaleMode _scaleMode;
	private readonly int _scaleFactor;
	private readonly ValueScaleCalculator _calculator;

	/// <summary>
	/// Initializes a new instance of the <see cref="ValueScaleGenerator"/> class.
	/// </summary>
	/// <param name="decimals">The decimals.</param>
	/// <param name="scaleMode">The scale mode.</param>
	/// <param name="bottom">The bottom in absolute prices.</param>
	/// <param name="top">The top in absolute prices.</param>
	/// <param name="step">The step in absolute prices.</param>
	public ValueScaleGenerator(int decimals, ChartScaleMode scaleMode, double bottom, double top, double? step) {
		// The calculator throws when bottom > top, so an inverted range collapses to a single
		// value instead.
		if (bottom > top) {
			top = bottom;
		}

		this._scaleMode = scaleMode;
		// A null step lets the calculator round the bounds. A given step keeps bottom and top as
		// they are.
		this._calculator = step == null ? new ValueScaleCalculator(bottom, top, scaleMode) : new ValueScaleCalculator(bottom, top, step.Value, scaleMode);
		// Must follow creating the calculator: Automatic and Percent fall through to the
		// calculator's Scaling.
		this._scaleFactor = this.GenerateScaleFactor();
		// Negative decimals means derive them. With a scale factor they are recomputed for the
		// scaled step, e.g. step 500000 at -6 gives 1.
		this._decimals = decimals < 0 ? this._calculator.Decimals : decimals;
		if (decimals < 0 && this._scaleFactor != 0) {
			this._decimals = ValueScaleCalculator.GetDecimalsForScale(this._calculator.Step, this._scaleFactor);
		}
	}

	/// <summary>
	/// Gets the decimals.
	/// </summary>
	/// <value>The decimals.</value>
	int IScaleGenerator.Decimals => this._decimals;

	/// <summary>
	/// Gets the scale factor.
	/// </summary>
	/// <value>The scale factor.</value>
	int IScaleGenerator.ScaleFactor => this._scaleFactor;

	/// <summary>
	/// Gets the top.
	/// </summary>
	/// <value>The top.</value>
	double IScaleGenerator.Top => this._calculator.Top;

	/// <summary>
	/// Gets the bottom.
	/// </summary>
	/// <value>The bottom.</value>
	double IScaleGenerator.Bottom => this._calculator.Bottom;

	/// <summary>
	/// Gets the origin (always 0).
	/// </summary>
	/// <value>The origin.</value>
	double IScaleGenerator.Origin => 0;

	/// <summary>
	/// Gets the tick marks.
	/// </summary>
	/// <value>The tick marks.</value>
	int IScaleGenerator.TickMarks => this._calculator.TickMarks;

	/// <summary>
	/// Gets the step length.
	/// </summary>
	/// <value>The step length.</value>
	double IScaleGenerator.StepLength => this._calculator.Step;

	/// <summary>
	/// Gets the minor tick mark divisions.
	/// </summary>
	/// <value>The minor tick mark divisions.</value>
	public int MinorTickMarkDivisions { get; set; }

	/// <summary>
	/// Gets a value indicating whether this instance is percentage.
	/// </summary>
	/// <value><c>true</c> if this instance is percentage; otherwise, <c>false</c>.</value>
	public bool IsPercentage => this._scaleMode == ChartScaleMode.Percent;

	/// <summary>
	/// Generates the scale factor.
	/// </summary>
	/// <returns>The scale factor.</returns>
	private int GenerateScaleFactor() => this._scaleMode switch {
		ChartScaleMode.None => 0,
		ChartScaleMode.Thousands => -3,
		ChartScaleMode.Millions => -6,
		ChartScaleMode.Billions => -9,
		ChartScaleMode.Trillions => -12,
		_ => this._calculator?.Scaling ?? 0
	};

	/// <summary>
	/// Gets the value at the specified position.
	/// </summary>
	/// <param name="coordinate">The screen coordinate.</param>
	/// <param name="length">The length.</param>
	/// <param name="lowMargin">The low margin.</param>
	/// <param name="highMargin">The high margin.</param>
	/// <param name="isReversed">if set to <c>true</c> [is reversed].</param>
	/// <returns>The plot area coordinate.</returns>
	double IScaleGenerator.GetValueAtPosition(double coordinate, double length, double lowMargin, double highMargin, bool isReversed) {
		// Inverse of ValueCoordinateCalculator.GetPlotAreaCoordinate. The reversed branch measures
		// from highMargin.
		var plotLength = this._calculator.Top - this._calculator.Bottom;

		if (plotLength == 0) {
			plotLength = 1e-234;
		}

		// Margins larger than length clamp the usable length to zero.
		var normalizedLength = Math.Max(length - lowMargin - highMargin, 0);

		var coordinateValue = isReversed
			? plotLength - ((coordinate - highMargin) * plotLength / normalizedLength) + this._calculator.Bottom
			: ((coordinate - lowMargin) * plotLength / normalizedLength) + this._calculator.Bottom;

		return coordinateValue;
	}
	/// <summary>
	/// Gets the plot area coordinate.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <param name="length">The length.</param>
	/// <param name="lowMargin">The low margin.</param>
	/// <param name="highMargin">The high margin.</param>
	/// <param name="isReversed">if set to <c>true</c> [is reversed].</param>
	/// <returns>The plot area coordinate.</returns>
	double IScaleGenerator.GetPlotAreaCoordinate(double value, double length, double lowMargin, double highMargin, bool isReversed) {
		var coordinateCalculator = new ValueCoordinateCalculator(this._calculator.Bottom, this._calculator.Top, length, lowMargin, highMargin, isReversed);
		return coordinateCalculator.GetPlotAreaCoordinate(value);
	}

	/// <summary>
	/// Gets the coordinate calculator.
	/// </summary>
	/// <param name="length">The length.</param>
	/// <param name="lowMargin">The low margin.</param>
	/// <param name="highMargin">The high margin.</param>
	/// <param name="isReversed">if set to <c>true</c> [is reversed].</param>
	/// <returns>The coordinate calculator.</returns>
	CoordinateCalculator<double> IScaleGenerator.GetCoordinateCalculator(double length, double lowMargin, double highMargin, bool isReversed)
		=> new ValueCoordinateCalculator(this._calculator.Bottom, this._calculator.Top, length, lowMargin, highMargin, isReversed);

	/// <summary>
	/// Steps up the specified value.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>The stepped value.</returns>
	double IScaleGenerator.StepUp(double value) {
		// MinorTickMarkDivisions must be set above zero first. The third of a minor step makes the
		// result always at least that much above value. With Bottom 0 and minor step 2, 4 steps to
		// 6.
		var minorStepSize = this._calculator.Step / this.MinorTickMarkDivisions;
		var stepCount = (int)Math.Ceiling((value - this._calculator.Bottom + (minorStepSize / 3)) / minorStepSize);
		var nextValue = this._calculator.Bottom + (minorStepSize * stepCount);
		return nextValue;
	}

	/// <summary>
	/// Steps down the specified value.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>The stepped value.</returns>
	double IScaleGenerator.StepDown(double value) {
		var minorStepSize = this._calculator.Step / this.MinorTickMarkDivisions;
		// Mirror of StepUp: the result is at least a third of a minor step below value, so 4 steps
		// down to 2.
		var stepCount = (int)Math.Floor((value - this._calculator.Bottom - (minorStepSize / 3)) / minorStepSize);
		var nextValue = this._calculator.Bottom + (minorStepSize * stepCount);
		return nextValue;
	}

	/// <summary>
	/// Gets the major tick mark values.
	/// </summary>
	/// <param name="oneExtraTick">if set to <c>true</c> [one extra tick].</param>
	/// <returns>The tick mark values.</returns>
	IEnumerable<double> IScaleGenerator.GetMajorTickMarkValues(bool oneExtraTick) {
		var ticks = this._calculator.TickMarks;
		// The extra tick lies one Step beyond Top.
		if (oneExtraTick) {
			ticks++;
		}

		for (var i = 0; i < ticks; i++) {
			// Each tick is computed from Bottom, not accumulated, so rounding does not drift along
			// the axis.
			var tick = this._calculator.Bottom + (i * this._calculator.Step);
			yield return tick;
		}
	}

	/// <summary>
	/// Linear value-to-coordinate map. When reversed, Bottom lands at the far end, after highMargin
	/// plus the usable length.
	/// </summary>
	private sealed class ValueCoordinateCalculator : CoordinateCalculator<double> {
		/// <summary>
		/// Defines some distance limit as a common multiplier of length.
		/// </summary>
		private const double Ratio = 100;

		private readonly double _offset;
		private readonly double _minimum;
		private readonly double _multiplier;
		private readonly double _lengthRatio;
		private readonly double _length;

		public ValueCoordinateCalculator(double minimum, double maximum, double length, double lowMargin, double highMargin, bool isReverse) {
			var plotLength = maximum - minimum;
			// Avoids dividing by zero; every value then maps to the offset.
			if (plotLength == 0) {
				plotLength = 1e-234;
			}

			var normalizedLength = Math.Max(length - lowMargin - highMargin, 0);

			this._minimum = minimum;
			this._multiplier = normalizedLength / plotLength;
			if (isReverse) {
				this._offset = highMargin + normalizedLength;
				this._multiplier = -this._multiplier;
			} else {
				this._offset = lowMargin;
			}

			this._length = length;
			this._lengthRatio = length * Ratio;
		}

		public override double GetPlotAreaCoordinate(double value) {
			// NaN passes through, so a gap in the data stays a gap.
			if (double.IsNaN(value)) {
				return double.NaN;
			}

			var coordinate = this._offset + ((value - this._minimum) * this._multiplier);

			// Coordinates more than Ratio lengths outside are clamped, e.g. length 400 gives
			// -40000 or 40400.
			if (coordinate < 0) {
				if (-coordinate / this._length > Ratio) {
					coordinate = -this._lengthRatio;
				}
			} else if ((coordinate > this._length) && ((coordinate - this._length) / this._length > Ratio)) {
				coordinate = this._length + this._lengthRatio;
			}

			return coordinate;
		}
	}
}

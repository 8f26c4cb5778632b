using System;
using ZallaRen.Common.Numerics;
using ZallaRen.Common.Enums;

namespace ZallaRen.Common.Charts;

/// <summary>
/// Represents a class for calculating properties of a value scale, such as its top, bottom, step size, and scaling factor.
/// </summary>
/// <remarks>
/// The <see cref="ValueScaleCalculator"/> class is responsible for generating a value scale based on the
/// provided low, high, and optional step values. It also provides the ability to configure the scaling mode
/// for the
/// chart.
/// </remarks>
public sealed class ValueScaleCalculator {
	private const int StepValueDigits = 7;

	/// <summary>
	/// Initializes a new instance of the <see cref="ValueScaleCalculator"/> class.
	/// </summary>
	/// <exception cref="ArgumentOutOfRangeException"><paramref name="low"/> is greater than <paramref name="high"/>.</exception>
	public ValueScaleCalculator(double low, double high, ChartScaleMode scaleMode) {
		// low equal to high is accepted; Init widens a zero span so the scale still has a height.
		if (low > high) {
			throw new ArgumentOutOfRangeException(nameof(low), low, "The low value must be lower than the high value.");
		}

		// The automatic path lets Init round the step, Bottom and Top; the given values are only
		// the data extent.
		this.Init(low, high, false);

		// Scaling must be set after Init, because InitScaling reads the rounded Top, Bottom and
		// Step.
		if (scaleMode == ChartScaleMode.Automatic) {
			this.InitScaling();
		} else if (scaleMode == ChartScaleMode.Percent) {
			// Scaling is a power-of-ten exponent, as GetDecimalsForScale uses it, so 2 means
			// values are shown times 100.
			this.Scaling = 2;
		} else {
			this.Scaling = 0;
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ValueScaleCalculator"/> class.
	/// </summary>
	/// <exception cref="ArgumentOutOfRangeException"><paramref name="step"/> is less than or equal to zero. Also occurs when <paramref name="bottom"/> is greater than <paramref name="top"/>.</exception>
	public ValueScaleCalculator(double bottom, double top, double step, ChartScaleMode scaleMode) {
		if (step <= 0) {
			throw new ArgumentOutOfRangeException(nameof(step), step, "The step length must be > 0.");
		}

		if (bottom > top) {
			throw new ArgumentOutOfRangeException(nameof(bottom), bottom, "The bottom must be lower than the top.");
		}

		this.Bottom = bottom;
		this.Top = top;
		this.Step = step;
		this.Init(bottom, top, true);

		// A step that is tiny relative to the span is replaced by span / 1000, which gives 1001
		// tick marks.
		if (this.TickMarks is <= 0 or > 1000) {
			// Should not happen
			this.Step = (this.Top - this.Bottom) / 1000;
			this.Init(bottom, top, true);
		}

		if (scaleMode == ChartScaleMode.Automatic) {
			this.InitScaling();
		} else if (scaleMode == ChartScaleMode.Percent) {
			this.Scaling = 2;
		} else {
			this.Scaling = 0;
		}
	}

	/// <summary>
	/// Gets the top.
	/// </summary>
	public double Top { get; private set; }

	/// <summary>
	/// Gets the bottom.
	/// </summary>
	public double Bottom { get; private set; }

	/// <summary>
	/// Gets the step.
	/// </summary>
	public double Step { get; private set; }

	/// <summary>
	/// Gets the scaling (based on thousands).
	/// </summary>
	public int Scaling { get; private set; }

	/// <summary>
	/// Gets the number of decimals needed as result of the calculations.
	/// </summary>
	public int Decimals { get; private set; }

	/// <summary>
	/// Gets the number of tick marks.
	/// </summary>
	public int TickMarks { get; private set; }

	/// <summary>
	/// Gets the number of decimals after a possible scaling operation.
	/// </summary>
	/// <param name="step">The step.</param>
	/// <param name="scaling">The scaling.</param>
	/// <returns>The number of decimals.</returns>
	public static int GetDecimalsForScale(double step, double scaling) {
		int decimalCount;
		// Example: step 500000 with scaling -6 gives 0.5, so 1 decimal. Returns 0 when the decimal
		// count cannot be read.
		if (Math.Abs(step * Math.Pow(10, scaling)).RoundValue(StepValueDigits).GetDoubleInfo(out _, out _, out decimalCount)) {
			return decimalCount;
		}

		return 0;
	}

	private void Init(double low, double high, bool manual) {
		var min = low;
		var max = high;

		var diff = max - min;

		// A flat range is widened by 10% of |min| plus 0.1, e.g. 50..50 becomes 50..55.1, so the
		// step is never zero.
		if (diff == 0) {
			max = min + (0.1 * Math.Abs(min)) + 0.1;
			diff = max - min;
		}

		// Aims at about five intervals over the span.
		var raw = diff / 5;

		// Normalize step in lower decimal space
		var step = raw;
		var decimals = 0;
		// Scales step into the range 10..100 by powers of ten. decimals counts the shifts, bounded
		// so NaN or infinite spans cannot loop forever.
		while (step < 10 && decimals < 10000) {
			step *= 10;
			decimals++;
		}

		while ((step > 100) && (decimals > -10000)) {
			step /= 10;
			decimals--;
		}

		// This is 10^-decimals, e.g. raw 0.7 gives step 70, decimals 2 and normalizedStep 0.01.
		var normalizedStep = raw / step;

		// Choose round step
		double roundStep;
		// A step of 70 picks 50, so Step = 50 * 0.01 = 0.5. For 10 and 50 one decimal fewer is
		// shown (0.5 needs 1, not 2); 25 keeps them all (0.25 needs 2).
		if (step < 25) {
			// Round in 10
			roundStep = 10;
		} else if (step < 50) {
			// Round in 25
			roundStep = 25;
		} else {
			// Round in 50
			roundStep = 50;
		}

		// With a manual step, Decimals is the larger of the step's and the bottom's decimals. Top
		// is not considered.
		if (manual) {
			if (this.Step.GetDoubleInfo(out _, out _, out var stepDecimals)) {
				this.Decimals = stepDecimals;
			}

			if (this.Bottom.GetDoubleInfo(out _, out _, out var bottomDecimals) && bottomDecimals > this.Decimals) {
				this.Decimals = bottomDecimals;
			}
		} else {
			this.Step = (roundStep * normalizedStep).RoundValue(StepValueDigits);
			// Bottom and Top snap outward to multiples of Step, so min and max always lie inside.
			this.Bottom = this.Step * Math.Floor(min / this.Step);
			this.Top = this.Step * Math.Ceiling(max / this.Step);
			if (roundStep != 25) {
				// When decimal values is -4, -5, -6, -7 and a scaling is needed, the result should be ex: 1.18434e-005
				decimals--;
			}

			this.Decimals = decimals <= 0 ? 0 : decimals;
		}

		// Intervals plus one. The 1e-9 absorbs rounding, so 4.9999999999 intervals still counts as
		// 5.
		this.TickMarks = (int)Math.Floor(((this.Top - this.Bottom) / this.Step) + 0.000000001) + 1;
	}

	private void InitScaling() {
		double maxValue = Math.Max(Math.Abs(this.Top), Math.Abs(this.Bottom));

		// Keeps Log10 away from zero, which would give negative infinity.
		if (maxValue > 1e-40) {
			// Integer division truncates the exponent. For example, 2,500,000 gives floor(6.39) =
			// 6, so -6. Exponents below 6 in size, such as thousands, fall back to 0.
			this.Scaling = ((int)Math.Floor(Math.Log10(maxValue)) / 3) * -3;
			if (Math.Abs(this.Scaling) < 6) {
				this.Scaling = 0;
			}

			if (this.Scaling != 0) {
				this.Decimals = GetDecimalsForScale(this.Step, this.Scaling);
			}
		} else {
			this.Scaling = 0;
		}
	}
}

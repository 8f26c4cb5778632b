/*
 * Describes a numeric axis scale: its bounds, tick count and spacing, decimals and scale factor.
 * It converts between values and plot-area coordinates for a given length, margins and direction,
 * and steps a value up or down.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace ZallaRen.Common.Charts
{
	public interface IScaleGenerator
	{
		int Decimals { get; }
		int ScaleFactor { get; }

		double Top { get; }
		double Bottom { get; }

		int TickMarks { get; }
		double StepLength { get; }
		double Origin { get; }
		int MinorTickMarkDivisions { get; set; }

		[NotNull]
		IEnumerable<double> GetMajorTickMarkValues(bool oneExtraTick);
		double GetValueAtPosition(double coordinate, double length, double actualLowMargin, double actualHighMargin, bool isReversed);
		double GetPlotAreaCoordinate(double value, double length, double lowMargin, double highMargin, bool isReversed);
		CoordinateCalculator<double> GetCoordinateCalculator(double actualLength, double actualLowMargin, double actualHighMargin, bool isReversed);
		double StepUp(double value);
		double StepDown(double value);
	}
}

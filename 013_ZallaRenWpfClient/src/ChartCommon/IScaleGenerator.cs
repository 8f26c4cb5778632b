using System.Collections.Generic;
using ZallaRen.WpfClient.Analyses.TimeChart;

namespace ZallaRen.WpfClient.ChartCommon
{
    /// <summary>
    /// Interface for any class that can generate a scale.
    /// </summary>
    public interface IScaleGenerator
    {
        /// <summary>
        /// Gets the number of decimals used for both tick mark values and
        /// mapping of values to pixel coordinates.
        /// </summary>
        int Decimals { get; }

        /// <summary>
        /// Gets the scale factor used for both tick mark values and
        /// mapping of values to pixel coordinates.
        /// </summary>
        int ScaleFactor { get; }

        /// <summary>
        /// Gets the top of the scale.
        /// </summary>
        double Top { get; }

        /// <summary>
        /// Gets the bottom of the scale.
        /// </summary>
        double Bottom { get; }

        /// <summary>
        /// Gets the number of tick marks that exist in the scale.
        /// </summary>
        int TickMarks{ get; }

        /// <summary>
        /// Gets the step length between tick marks.
        /// </summary>
        double StepLength { get; }
        /// <summary>
        /// Gets the origin of the scale.
        /// </summary>
        double Origin { get; }

        /// <summary>
        /// Gets or sets the number of minor tick mark divisions (excluding origin)
        /// </summary>
        int MinorTickMarkDivisions { get; set; }

        /// <summary>
        /// Gets the values of the active major tick marks as a sequence.
        /// </summary>
        /// <param name="oneExtraTick">If true, the method will attempt to generate an additional tick mark.</param>
        /// <returns>The values of the active tick marks.</returns>
        IEnumerable<double> GetMajorTickMarkValues(bool oneExtraTick);

        /// <summary>
        /// Calculates the value at a given position in the coordinate system.
        /// </summary>
        /// <param name="coordinate">Coordinate in pixel units.</param>
        /// <param name="length">The active coordinate length of the tick mark.</param>
        /// <param name="actualLowMargin">low margin</param>
        /// <param name="actualHighMargin">high margin</param>
        /// <param name="isReversed">Determines whether the tick mark is increasing
        /// with increasing pixel coordinate value or decreasing with increasing
        /// pixel coordinate value.</param>
        /// <returns>The value at the specified position in the coordinate
        /// system.</returns>
        /// <remarks><para>The <see cref="GetValueAtPosition"/> method calculates
        /// the value at a given position in the coordinate system. The tick mark
        /// length and high and low margins are measured in pixel coordinates.
        /// The <paramref name="isReversed"/> parameter determines
        /// whether the coordinate system is descending, i.e. reversed, such that a
        /// higher coordinate value yields a lower value in the value system.</para>
        /// </remarks>
        double GetValueAtPosition(double coordinate, double length, double actualLowMargin, double actualHighMargin, bool isReversed);

        /// <summary>
        /// Gets the plot area coordinate of the specified value.
        /// </summary>
        /// <param name="value">The mapped value.</param>
        /// <param name="length">The active length of the tick mark.</param>
        /// <param name="lowMargin">The low margin of the tick mark.</param>
        /// <param name="highMargin">The high margin of the tick mark.</param>
        /// <param name="isReversed">Determines whether the tick mark is increasing
        /// with increasing pixel coordinate value or decreasing with increasing
        /// pixel coordinate value.</param>
        /// <returns>The coordinate of the specified value.</returns>
        double GetPlotAreaCoordinate(double value, double length, double lowMargin, double highMargin, bool isReversed);

        /// <summary>
        /// Gets a <see cref="CoordinateCalculator"/> based on the scale values and the arguments.
        /// </summary>
        /// <param name="actualLength">The active coordinate length of the tick mark. The
        /// length includes the low margin and the high margin. Units are logical coordinate
        /// values.
        /// </param>
        /// <param name="actualLowMargin">The low margin of the mapper. Units are logical
        /// coordinate values.</param>
        /// <param name="actualHighMargin">The high margin of the mapper. Units are logical
        /// coordinate values.</param>
        /// <param name="isReversed">Determines whether the tick mark is increasing with
        /// increasing pixel coordinate value or decreasing with increasing pixel coordinate
        /// value.</param>
        /// <returns>A <see cref="CoordinateCalculator"/>.</returns>
        CoordinateCalculator GetCoordinateCalculator(double actualLength, double actualLowMargin, double actualHighMargin, bool isReversed);
        /// <summary>
        /// Returns the next value up on the scale from the given value.
        /// </summary>
        double StepUp(double value);
        /// <summary>
        /// Returns the next value down on the scale from the given value.
        /// </summary>
        double StepDown(double value);
    }
}

/*
 * Builds a numeric axis scale. A ValueScaleCalculator fixes bottom, top, step, tick count and
 * decimals for the requested range, and this class lists major tick values, maps values to plot
 * coordinates and back, and snaps values to minor ticks. The scale mode sets a power-of-ten scale
 * factor, which also changes the automatic decimal count. The same linear mapping appears in
 * GetPlotAreaCoordinate, its inverse GetValueAtPosition and the nested calculators from
 * GetCoordinateCalculator, which precompute the multiplier and offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.ChartCommon
{
  public sealed class ValueScaleGenerator : IScaleGenerator
  {
    #region Fields

    private readonly int m_decimals;
    private readonly ChartScaleMode m_scaleMode;
    private readonly int m_scaleFactor;
    private readonly ValueScaleCalculator m_calculator;

    #endregion

    #region Constructors and Destructors

    public ValueScaleGenerator(int decimals, ChartScaleMode scaleMode, double bottom, double top, double? step)
    {
      // A reversed range collapses to zero length at bottom, and the zero-length guards further
      // down keep the divisions finite in that case.
      if (bottom > top)
        top = bottom;

      m_scaleMode = scaleMode;

      if (step == null)
        m_calculator = new ValueScaleCalculator(bottom, top, scaleMode == ChartScaleMode.Auto);
      else
        m_calculator = new ValueScaleCalculator(bottom, top, step.Value, scaleMode == ChartScaleMode.Auto);

      m_scaleFactor = GenerateScaleFactor();

      // A negative decimals argument means automatic: the count comes from the calculator. When a
      // scale factor is in effect (e.g. -3 for Thousands), the count is instead recomputed from
      // the step and that factor. This runs after GenerateScaleFactor because it needs its result.
      m_decimals = decimals < 0 ? m_calculator.Decimals : decimals;

      if (decimals < 0 && (m_scaleFactor != 0))
      {
        m_decimals = ValueScaleCalculator.GetDecimalsForScale(m_calculator.Step, m_scaleFactor);
      }

    }

    #endregion

    #region Interfaces

    IEnumerable<double> IScaleGenerator.GetMajorTickMarkValues(bool oneExtraTick)
    {
      var ticks = m_calculator.TickMarks;

      if (oneExtraTick)
        ticks++;

      // Each value is Bottom + i*Step rather than a running sum, so rounding error doesn't
      // accumulate. For example, Bottom 0, Step 10 and 5 ticks give 0,10,20,30,40, and
      // oneExtraTick adds 50.
      for (var i = 0; i < ticks; i++)
      {
        var value = m_calculator.Bottom + i * m_calculator.Step;
        yield return value;
      }
    }

    double IScaleGenerator.GetValueAtPosition(double coordinate, double length, double lowMargin, double highMargin, bool isReversed)
    {
      var axisLength = m_calculator.Top - m_calculator.Bottom;

      if (axisLength == 0)
        axisLength = 1E-234;

      // If the margins use the whole length, plotLength is 0, and the double division below gives
      // an infinite or NaN result instead of an exception.
      var plotLength = Math.Max(length - lowMargin - highMargin, 0);

      double value;

      if (isReversed)
      {
        // Inverse of the reversed mapping. With range 0..100, length 220 and margins 10 and 10,
        // plotLength is 200, so coordinate 110 maps to 100 - 100*100/200 = 50, the same as in the
        // forward case.
        value = axisLength - (coordinate - highMargin) * axisLength / plotLength + m_calculator.Bottom;
      }
      else
      {
        value = (coordinate - lowMargin) * axisLength / plotLength + m_calculator.Bottom;
      }

      return value;
    }

    double IScaleGenerator.GetPlotAreaCoordinate(double value, double length, double lowMargin, double highMargin, bool isReversed)
    {
      var axisLength = m_calculator.Top - m_calculator.Bottom;

      if (axisLength == 0)
        axisLength = 1E-234;

      var plotLength = Math.Max(length - lowMargin - highMargin, 0);

      // When reversed, Bottom lands at highMargin + plotLength and Top at highMargin. For example,
      // with length 220 and margins 10 and 30, the plain mapping puts 0..100 at 10..190 and the
      // reversed mapping puts it at 210..30.
      if (isReversed)
      {
        return highMargin + plotLength - (value - m_calculator.Bottom) * (plotLength / axisLength);
      }
      return lowMargin + (value - m_calculator.Bottom) * (plotLength / axisLength);
    }

    CoordinateCalculator IScaleGenerator.GetCoordinateCalculator(double length, double lowMargin, double highMargin, bool isReversed)
    {
      if (isReversed)
      {
        return new ReversedValueCoordinateCalculator(m_calculator.Bottom, m_calculator.Top, length, lowMargin, highMargin);
      }

      return new ValueCoordinateCalculator(m_calculator.Bottom, m_calculator.Top, length, lowMargin, highMargin);
    }

    double IScaleGenerator.StepUp(double value)
    {
      // MinorTickMarkDivisions defaults to 0 and the constructor doesn't set it, so it must be
      // assigned before StepUp or StepDown. The third-of-a-step bias moves a value past a tick it
      // sits on or just below. With Bottom 0, Step 10 and 5 divisions the minor step is 2, so 4
      // steps up to 6 while 3 steps up to 4.
      var step = m_calculator.Step / MinorTickMarkDivisions;
      var step2 = (int)Math.Ceiling(((value - m_calculator.Bottom) + (step / 3)) / step);
      return m_calculator.Bottom + step * step2;
    }

    double IScaleGenerator.StepDown(double value)
    {
      var step = m_calculator.Step / MinorTickMarkDivisions;
      // Mirror of StepUp: with the same numbers, 4 steps down to 2 and 5 steps down to 4.
      var step2 = (int)Math.Floor(((value - m_calculator.Bottom) - (step / 3)) / step);
      return m_calculator.Bottom + step * step2;
    }

    #endregion

    #region Properties

    public int MinorTickMarkDivisions { get; set; }

    int IScaleGenerator.Decimals
    {
      get { return m_decimals; }
    }

    int IScaleGenerator.ScaleFactor
    {
      get { return m_scaleFactor; }
    }

    double IScaleGenerator.Top
    {
      get { return m_calculator.Top; }
    }

    double IScaleGenerator.Bottom
    {
      get { return m_calculator.Bottom; }
    }

    int IScaleGenerator.TickMarks
    {
      get { return m_calculator.TickMarks; }
    }

    double IScaleGenerator.StepLength
    {
      get { return m_calculator.Step; }
    }

    double IScaleGenerator.Origin
    {
      get { return 0; }
    }

    #endregion

    #region Methods

    private int GenerateScaleFactor()
    {
      switch (m_scaleMode)
      {
        case ChartScaleMode.Normal:
          return 0;
        case ChartScaleMode.Thousands:
          return -3;
        case ChartScaleMode.Millions:
          return -6;
        case ChartScaleMode.Billions:
          return -9;
        case ChartScaleMode.Trillions:
          return -12;
        default:
          // Named modes map to fixed power-of-ten exponents, and any other mode takes the
          // calculator's own Scaling. This is why the constructor calls this method only after
          // creating the calculator.
          return m_calculator?.Scaling ?? 0;
      }
    }

    #endregion

    /// <summary>
    /// Precomputes offset and multiplier once, so each coordinate is one multiply-add, matching the
    /// non-reversed branch of GetPlotAreaCoordinate.
    /// </summary>
    private sealed class ValueCoordinateCalculator : CoordinateCalculator
    {
      #region Fields

      private readonly double m_offset;

      private readonly double m_multiplier;

      private readonly double m_minimum;

      #endregion

      #region Constructors and Destructors

      public ValueCoordinateCalculator(double minimum, double maximum, double length, double lowMargin, double highMargin) : base(length)
      {
        var axisLength = maximum - minimum;

        if (axisLength == 0)
          axisLength = 1E-234;

        var plotLength = Math.Max(length - lowMargin - highMargin, 0);

        m_minimum = minimum;
        m_multiplier = plotLength / axisLength;
        m_offset = lowMargin;
      }

      #endregion

      #region Methods

      protected override double CalculateCoordinateCore(double value)
      {
        return m_offset + (value - m_minimum) * m_multiplier;
      }

      #endregion
    }

    /// <summary>
    /// Measures back from highMargin + plotLength instead of forward from lowMargin, matching the
    /// reversed branch of GetPlotAreaCoordinate.
    /// </summary>
    private sealed class ReversedValueCoordinateCalculator : CoordinateCalculator
    {
      #region Fields

      private readonly double m_offset;

      private readonly double m_multiplier;

      private readonly double m_minimum;
      #endregion

      #region Constructors and Destructors

      public ReversedValueCoordinateCalculator(double minimum, double maximum, double length, double lowMargin, double highMargin) : base(length)
      {
        var axisLength = maximum - minimum;

        if (axisLength == 0)
          axisLength = 1E-234;

        var plotLength = Math.Max(length - lowMargin - highMargin, 0);

        m_minimum = minimum;

        m_multiplier = plotLength / axisLength;
        m_offset = highMargin + plotLength;
      }

      #endregion

      #region Methods

      protected override double CalculateCoordinateCore(double value)
      {
        return m_offset - (value - m_minimum) * m_multiplier;
      }

      #endregion
    }
  }
}

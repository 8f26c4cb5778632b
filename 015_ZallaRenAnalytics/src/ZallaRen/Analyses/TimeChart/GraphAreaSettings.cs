/*
 * Holds unchangeable fill settings for a chart's graph area: a start color and, for gradients, an
 * end color and an angle.
 */
using System.Windows.Media;

namespace ZallaRen.Analyses.TimeChart
{
  public sealed class GraphAreaSettings
  {
    /// <summary>
    /// All four values are stored as given, with no check that the angle is in range.
    /// </summary>
    public GraphAreaSettings(Color startColor, bool gradient, Color endColor, double angle)
    {
      StartColor = startColor;
      Gradient = gradient;
      EndColor = endColor;
      Angle = angle;
    }

    public Color StartColor { get; }
    public bool Gradient { get; }
    public Color EndColor { get; }
    public double Angle { get; }
  }
}

/*
 * An immutable set of two colours, a gradient flag and an angle, all fixed in the constructor.
 */
using System.Windows.Media;

namespace ZallaRen.Analyses.TimeChart
{
    public sealed class GraphAreaSettings
    {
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

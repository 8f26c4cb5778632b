/*
 * Holds a graph area's start and end colors, gradient flag and angle.
 */
using System.Windows.Media;

namespace ZallaRen.Analyses.TimeChart;

public sealed record GraphAreaSettings(Color StartColor, bool Gradient, Color EndColor, double Angle);

/*
 * Bit flags for what data an analysis accepts, produces or passes through; each member has its own
 * bit, so members combine with bitwise OR.
 */
using System;

namespace ZallaRen.Analytics.Analyses
{
  /// <summary>
  /// With Flags, a value such as Chart | Presentation (4 | 2048 = 2052) formats as both member
  /// names.
  /// </summary>
  [Flags]
  public enum AnalysisDataCapabilities
  {
    None              = 0,
    Source            = 1 << 0,

    TimeSeries        = 1 << 1,
    Chart             = 1 << 2,
    Table             = 1 << 3,
    Report            = 1 << 4,
    OrdinalSeries     = 1 << 5,

    UsedFunctions     = 1 << 6,
    ExposedSeries     = 1 << 7,
    Matrix            = 1 << 8,
    DiscontinuedSeries = 1 << 9,

    ProvidesPresentationSize = 1 << 10,

    Presentation      = 1 << 11
  }
}

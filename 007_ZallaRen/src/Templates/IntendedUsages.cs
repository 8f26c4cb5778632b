using System;

namespace ZallaRen.Templates
{
  /// <summary>
  /// Flags; a template may serve both usages at once.
  /// </summary>
  [Flags]
  public enum IntendedUsages
  {
    TimeSeriesSource = 0x01,

    PresentationSource = 0x02,
  }
}

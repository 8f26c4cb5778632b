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

    /// <summary>
    /// Offered as an analysis of the selected entities in the browse activity.
    /// </summary>
    Analysis = 0x04,

    /// <summary>
    /// Offered for export to a spreadsheet.
    /// </summary>
    Export = 0x08,
  }
}

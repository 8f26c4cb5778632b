namespace ZallaRen.Common.Entities;

/// <summary>
/// Stored as integers, so reordering the members changes how persisted settings are read back.
/// </summary>
public enum SeriesCalendarLabelMode
{
  /// <summary>
  /// E.g.: 2021
  /// </summary>
  Year = 0,

  /// <summary>
  /// E.g.: 1Q2021, SM1 2021, 0421, P1.022021
  /// </summary>
  PartOfYear = 1,

  /// <summary>
  /// E.g.: 2021-01, 2021-12
  /// </summary>
  FullMonth = 2,

  /// <summary>
  /// E.g.: Jan-2021, Dec-2021
  /// </summary>
  ShortMonth = 3,

  /// <summary>
  /// E.g.: J-2021, D-2021
  /// </summary>
  VeryShortMonth = 4,

  /// <summary>
  /// E.g.: J-01-2021, D-31-2021
  /// </summary>
  DayOfMonth = 5,

  /// <summary>
  /// E.g.: 1Q2021
  /// </summary>
  Quarter = 6,

  /// <summary>
  /// E.g.: 2021-W01
  /// </summary>
  Week = 7
}

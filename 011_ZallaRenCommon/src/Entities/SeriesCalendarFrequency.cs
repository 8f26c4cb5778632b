namespace ZallaRen.Common.Entities;

/// <summary>
/// Value order rises with the number of periods per year, starting at Annual = 1. Ordinal = 0 has
/// no calendar periods.
/// </summary>
public enum SeriesCalendarFrequency
{
  /// <summary>
  /// Observations are numbered in sequence rather than dated.
  /// </summary>
  Ordinal = 0,

  /// <summary>
  /// No calendar frequency: the same value as <see cref="Ordinal"/>, under the name that the chart,
  /// aggregate and index code use.
  /// </summary>
  None = Ordinal,

  /// <summary>
  /// The same value as <see cref="Ordinal"/>, under the name that the macro types, the slice
  /// calculator and the EViews converter use for undated series.
  /// </summary>
  Irregular = Ordinal,

  /// <summary>
  /// Yearly
  /// </summary>
  Annual = 1,

  /// <summary>
  /// The same value as <see cref="Annual"/>, under the name that the maturity, seasonal adjustment
  /// and COM code use for "per year".
  /// </summary>
  Year = Annual,

  /// <summary>
  /// Semi-annual
  /// </summary>
  SemiAnnual = 2,

  /// <summary>
  /// Three times a year; every four months
  /// </summary>
  QuadMonthly = 3,

  /// <summary>
  /// Four times a year; every three months
  /// </summary>
  Quarterly = 4,

  /// <summary>
  /// 6 times a year; every 2 months
  /// </summary>
  BiMonthly = 5,

  /// <summary>
  /// 12 times a year
  /// </summary>
  Monthly = 6,

  /// <summary>
  /// 52 times a year
  /// </summary>
  Weekly = 7,

  /// <summary>
  /// Every day
  /// </summary>
  Daily = 8,

  /// <summary>
  /// Observations at dates of their own, such as the release dates of one observation's
  /// revisions: the same value as <see cref="Daily"/>, so each date keeps its own day.
  /// </summary>
  Custom = Daily,
}

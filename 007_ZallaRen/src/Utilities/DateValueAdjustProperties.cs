using System;

namespace ZallaRen.Utilities
{
  /// <summary>
  /// Flags; the combined members below are unions of the four removing bits.
  /// </summary>
  [Flags]
  public enum DateValueAdjustProperties
  {
    None = 0x00,

    /// <summary>
    /// Remove missing value markers from the start of a <see cref="Series"/>.</summary>
    RemoveMissingValuesFromStart = 0x01,

    /// <summary>Remove missing value markers from the end of a <see cref="Series"/>.</summary>
    RemoveMissingValuesFromEnd = 0x02,

    /// <summary>Remove skip markers from the start of a <see cref="Series"/>.</summary>
    RemoveSkipDatesFromStart = 0x04,

    /// <summary>Remove skip markers from the end of a <see cref="Series"/>.</summary>
    RemoveSkipDatesFromEnd = 0x08,

    /// <summary>Remove all skip and missing value markers from the start and end of any <see cref="Series"/>.</summary>
    RemoveAll = RemoveMissingValuesFromStart | RemoveMissingValuesFromEnd | RemoveSkipDatesFromStart | RemoveSkipDatesFromEnd,

    /// <summary>Remove all missing value markers from the start and end of any <see cref="Series"/>.</summary>
    RemoveAllMissingValues = RemoveMissingValuesFromStart | RemoveMissingValuesFromEnd,

    /// <summary>Remove all skip markers from the start and end of any <see cref="Series"/>.</summary>
    RemoveAllSkipDates = RemoveSkipDatesFromStart | RemoveSkipDatesFromEnd,

    /// <summary>Remove all skip and missing value markers from the start of any <see cref="Series"/>.</summary>
    RemoveAllSkipAndMissingFromStart = RemoveMissingValuesFromStart | RemoveSkipDatesFromStart,

    /// <summary>Remove all skip and missing value markers from the start and missing value markers from the end of any <see cref="Series"/>.</summary>
    RemoveDefault = RemoveMissingValuesFromStart | RemoveMissingValuesFromEnd | RemoveSkipDatesFromStart,

    /// <summary>Sort the dates in ascending order.</summary>
    SortByDate = 0x10,

    /// <summary>Give each period between the first and last date that holds nothing a missing value.</summary>
    FillMissingPoints = 0x20
  }
}

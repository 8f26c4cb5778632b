namespace ZallaRen.Utilities
{
  /// <summary>
  /// Skip is the default value zero, so an unset marker means skipped.
  /// </summary>
  public enum MissingDateMarker
  {
    /// <summary>Used to indicate a skipped date in the calendar cycle. For example if a series has a biweekly cadence on Monday. The first Monday will be indicated as valid in the series and the second Monday will be set to Skip.</summary>
    Skip = 0x00,

    /// <summary>Used to indicate that a date marker has no corresponding data value. This can also indicate an invalid double value.</summary>
    Missing = 0x01,

    /// <summary>Used as a zero in numerical operators.</summary>
    Zero = 0x02,

    /// <summary>Used to indicate a date that holds no observation, skipped or missing, as when looking for the last observations.</summary>
    Special = 0x03
  }
}

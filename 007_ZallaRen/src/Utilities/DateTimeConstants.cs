namespace ZallaRen.Utilities
{
  /// <summary>
  /// Constants relevant to the system datetime routines.
  /// </summary>
  public static class DateTimeConstants
  {
    /// <summary>
    /// Represent February 29th of any year in the proleptic gregorian calendar.
    /// </summary>
    public const int LeapDayOneBasedIndex = 60;
  }
}

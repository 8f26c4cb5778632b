namespace ZallaRen.UsageStatistics
{
  /// <summary>
  /// Counts nothing: for hosts that render charts or assets without a user session.
  /// </summary>
  public sealed class NullUsageCounter : IUsageCounter
  {
    public void Increment(string counterName)
    {
    }

    public void IncrementError(string counterName)
    {
    }
  }
}

namespace ZallaRen.UsageStatistics
{
  /// <summary>
  /// One counter of one day: how often the named event happened and how often it failed.
  /// </summary>
  public sealed class UsageCounter
  {
    public UsageCounter(string name, int count, int errorCount)
    {
      Name = name;
      Count = count;
      ErrorCount = errorCount;
    }

    public string Name { get; }

    public int Count { get; }

    public int ErrorCount { get; }
  }
}

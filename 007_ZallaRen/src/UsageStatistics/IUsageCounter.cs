/*
 * Declares incrementing a named counter, with a separate call for errors.
 */
namespace ZallaRen.UsageStatistics
{
  public interface IUsageCounter
  {
    void Increment(string counterName);

    void IncrementError(string counterName);
  }
}

/*
 * Declares storing counters synchronously or storing and sending them asynchronously, listing
 * counter names, and stopping.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.UsageStatistics
{
  public interface IUsageCounterContainer
  {
    void Store();

    Task StoreAndSend();

    IReadOnlyCollection<string> Counters
    {
      get;
    }

    Task StopUsageCounter();
  }
}

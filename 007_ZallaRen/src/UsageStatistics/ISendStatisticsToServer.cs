/*
 * Declares a synchronous send of usage counters for a sample date; includeExtraCounters defaults
 * to true.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.UsageStatistics
{
  public interface ISendStatisticsToServer
  {
    void Send(IEnumerable<UsageCounter> counters, DateTime sampleDate, bool includeExtraCounters = true);
  }
}

/*
 * Extends the database accessor configuration with settable IsActive and LogIsActive switches and
 * a Types string.
 */
using ZallaRen.Utilities;

namespace ZallaRen.UsageStatistics
{
  public interface IUsageStatisticsConfiguration : IDatabaseAccessorConfiguration
  {
    bool IsActive
    {
      get;
      set;
    }

    bool LogIsActive
    {
      get;
      set;
    }

    string Types
    {
      get;
      set;
    }
  }
}

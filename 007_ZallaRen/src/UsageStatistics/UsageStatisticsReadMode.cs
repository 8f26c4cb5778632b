/*
 * Enumerates three read modes; Session is 0, hence the default value.
 */
namespace ZallaRen.UsageStatistics
{
  public enum UsageStatisticsReadMode
  {
    Session,

    Database,

    Combined
  }
}

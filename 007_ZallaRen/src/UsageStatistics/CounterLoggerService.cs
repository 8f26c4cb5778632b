using ZallaRen.Common.Logging;
using ZallaRen.Settings2;

namespace ZallaRen.UsageStatistics
{
  /// <summary>
  /// Writes each usage count to the log while logging is on, so that the counters can be followed
  /// as they happen. Logging starts as the saved LogIsActive setting says; the debug menu toggles it.
  /// </summary>
  public sealed class CounterLoggerService
  {
    private readonly ILogger m_logger;

    public CounterLoggerService(ISettingsRepository settings, ILogger logger)
    {
      m_logger = logger;
      EnableLogging = settings.Load<IUsageStatisticsConfiguration>().Result.LogIsActive;
    }

    public bool EnableLogging { get; set; }

    public void Log(string counterName, int count, int errors)
    {
      if (EnableLogging)
        m_logger.LogInfo($"Usage counter {counterName}: +{count} uses, +{errors} errors");
    }
  }
}

using ZallaRen.Common.Logging;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Chart
{
  /// <summary>
  /// Chart view properties class for calendar charts.
  /// </summary>
  public class CalendarChartViewProperties : ChartViewProperties
  {
    /// <summary>
    /// Initializes a new instance of the CalendarChartViewProperties class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="dependencies">The dependencies.</param>
    public CalendarChartViewProperties(ILogger logger, ChartViewPropertiesDependencies dependencies)
      : base(logger, dependencies)
    {
    }
    /// <summary>
    /// Runs once, before the first instance is created or a static member is used, so the
    /// registration exists before any instance can receive variables.
    /// </summary>
    static CalendarChartViewProperties()
    {
      ManuscriptUtilities.RegisterApplyVariables<CalendarChartViewProperties>((__store, __variables, __converter) => ApplyVariablesGenerated(__store, __variables, __converter));
    }
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) 
    {
      // Applies variables as the general chart settings would, because this type is passed as
      // ChartViewProperties; this class declares no settings of its own.
      ManuscriptUtilities.ApplyVariables(typeof(ChartViewProperties), __store, __variables, __converter);
    }
  }
}

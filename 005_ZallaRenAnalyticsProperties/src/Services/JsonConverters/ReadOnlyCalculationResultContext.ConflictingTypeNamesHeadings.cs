namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
  using System.Text.Json;
  using System.Text.Json.Serialization;
  using ZallaRen.AnalyticsProperties.Analyses;
  using ZallaRen.AnalyticsProperties.Analyses.BarChart;
  using ZallaRen.AnalyticsProperties.Analyses.PieChart;
  using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
  using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
  using ZallaRen.AnalyticsProperties.Variables;
  using ZallaRen.Common;
  using ZallaRen.Common.Translations;
  using System.Collections.Generic;

  // Custom Converters
  // Handled the conflicting type names 
  public partial class ReadOnlyCalculationResultContext
  {
  }
}

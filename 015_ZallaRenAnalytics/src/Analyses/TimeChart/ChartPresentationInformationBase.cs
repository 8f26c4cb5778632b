/*
 * Shared base for chart presentations: it fixes the group to Presentations, turns on all three
 * export options, and sets HasHorizontalCalendarAxis to true by default, which the scatter charts
 * override. Subclasses supply the graph group, line and marker sizes, the three graph hint
 * attribute names, the group information list, axis value label support and the help topic. When
 * an analysis is added, SetupAnalysisProperties stores the data language and then calls the base
 * version.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Translations;

using System.Collections.Generic;

using GroupInformation = ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphGroupInformation;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
  public abstract class ChartPresentationInformationBase : AnalysisInformationBase
  {
    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Presentations;
    public abstract GraphGroupType GraphGroupType { get; }
    public abstract double LineWidth { get; }
    public abstract double MarkerSize { get; }
    /// <summary>
    /// Virtual with a default, unlike the abstract members around it, so only the charts that
    /// differ need to override it.
    /// </summary>
    public virtual bool HasHorizontalCalendarAxis => true;
    public abstract bool CanPositionRelativeCanvas { get; }

    public abstract string GraphHintTypeAttributeName { get; }
    public abstract string GraphHintGroupAttributeName { get; }
    public abstract string GraphHintSortOrderAttributeName { get; }

    public abstract IEnumerable<GroupInformation> GraphGroupTypes { get; }
    public abstract bool SupportsAxisValueLabels { get; }
    public abstract string HelpTopic { get; }

    public override bool SupportsExportWithSvgAnimation => true;
    public override bool SupportsExportWithSvgShowDataPointValuesOnHover => true;
    public override bool SupportsExportWithAnimation => true;

    public override void SetupAnalysisProperties( AnalysisAddOperation operation, AnalysisProperties properties, Language language )
    {
      // The key text matches WellKnownAnalysisProperties.DataLanguage; if either string changes
      // alone, readers of that constant no longer find this entry.
      properties.StoreProperty( "DataLanguage", language   );
      
      // The base version is empty, but calling it keeps any setup added there in effect for
      // charts.
      base.SetupAnalysisProperties( operation, properties, language );
    }
  }
}

/*
 * A graph that reloads its actual properties from a given template or from its source. It also
 * exposes its chart view, style source and a nullable global series index.
 */
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.WpfClient.Chart;

public interface ITemplateGraphTarget
{
	ChartViewProperties TimeChartView { get; }
	GraphStyleSource StyleSource { get; }
	int? GlobalSeriesIndex { get; }
	void UpdateActualPropertiesFromTemplate(TemplateGraphViewProperties graphTemplate);
	void UpdateActualPropertiesFromSource();
}

/*
 * Metadata for one series pane. Config finds the already-registered chart by analysis id, checks
 * that the marked element is a g element, and appends a SeriesPane with its index, its XPath and
 * an empty Graph list. MetaPointGraph later adds to that list.
 */
using ZallaRen.WpfClient.Svg.Interactive.TimeChart;
using System;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Svg.Interactive
{
    internal sealed class MetaPointSeriesPane : IMetaPointData
    {
        public MetaPointSeriesPane(Chart.IPaneViewProperties paneViewProperties)
        {
            AnalysisId = paneViewProperties.TimeChartView.AnalysisId;
            PaneIndex = paneViewProperties.PaneIndex;
        }

        public Guid AnalysisId { get; }
        public int PaneIndex { get; }

        public void Config(XElement previousOrParent, SvgTransformerContext context)
        {
            var chart = context.GetChartByAnalysisId<TimeChartSvgChartContext>(AnalysisId);
            if (previousOrParent.Name != context.SvgNs + "g")
            {
                throw new System.InvalidOperationException("previousOrParent is not a g");
            }
            var path = context.GetXPathForSvg(previousOrParent);
            // The pane is appended at the end of the list, while graphs later look panes up by
            // PaneIndex as a list position, so panes have to be configured in index order.
            chart.Panes.Add(new SeriesPane(PaneIndex, path, new System.Collections.Generic.List<Graph>()));
        }

        public XComment GetDebugComment()
        {
            return new XComment("MetaPointSeriesPane PaneIndex: " + PaneIndex.ToString());
        }
    }
}

/*
 * Metadata for a chart's root group that, once configured, registers a new time chart context in
 * the transformer context. The context is keyed to this chart's view properties and records the
 * XPath of the SVG g element. The later pane and graph metadata look that chart up by analysis id.
 */
using System.Windows;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Svg.Interactive
{
    internal sealed class MetaPointDataChartRoot : IMetaPointData
    {
        private Chart.ChartViewProperties m_chartViewModel;

        public MetaPointDataChartRoot(Chart.ChartViewProperties chartViewModel)
        {
            m_chartViewModel = chartViewModel;
        }

        public void Config(XElement previousOrParent, SvgTransformerContext context)
        {
            // The type test only fails when the view model is null, which ends in
            // NotImplementedException.
            if (m_chartViewModel is Chart.ChartViewProperties viewModel)
            {
                // The root must be a g element; any other element stops the transform with an
                // exception.
                if (previousOrParent.Name != context.SvgNs + "g")
                {
                    throw new System.InvalidOperationException("previousOrParent is not a g");
                }
                context.Charts.Add(new TimeChart.TimeChartSvgChartContext(viewModel)
                {
                    Path = context.GetXPathForSvg(previousOrParent)
                });
                return;
            }
            throw new System.NotImplementedException();
        }

        public XComment GetDebugComment()
        {
            return new XComment("MetaPointDataChartRoot AnalysisName: " + m_chartViewModel.AnalysisName);
        }
    }
}

/*
 * Metadata for one drawn graph. It is built either from a whole graph group or from a single
 * sub-graph, and during drawing it collects hit areas through AddPoint. Config finds the chart by
 * analysis id and the pane by index. It checks the SVG element type that the graph group type
 * requires, then adds a Graph that receives the XPath, channel ids, descriptions and the Points
 * list. For per-graph curves with animation turned on, it also gives the enclosing g element a new
 * clip path. That clip path's rectangle grows from zero to full width, with a start delay
 * staggered by the graph's position.
 */
using ZallaRen.WpfClient.Svg.Interactive.TimeChart;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Svg.Interactive
{
    internal sealed class MetaPointGraph : IMetaPointData
    {
        private readonly Chart.TimeChartSubGraphViewProperties m_subGraphViewProperties;
        private readonly Chart.TimeChartGraphGroupViewProperties m_graphViewProperties;
        private readonly string[] m_inputChannelIds;
        private readonly string[] m_descriptions;
        private readonly bool m_useAlternateScale;
        public List<GraphPoint> Points = new List<GraphPoint>();

        /// <summary>
        /// Group form: it gathers one input channel id and one description per sub-graph, in
        /// sub-graph order, so both arrays line up by position.
        /// </summary>
        public MetaPointGraph(Chart.TimeChartGraphGroupViewProperties graphViewProperties, MetaList metaList)
        {
            m_graphViewProperties = graphViewProperties;
            ShowDataPointValuesOnHover = metaList.SvgTransformer.ShowDataPointValuesOnHover;
            m_inputChannelIds = graphViewProperties.SubGraphs.Cast<Chart.TimeChartSubGraphViewProperties>().Select(x => x.InputChannelId).ToArray();
            m_descriptions = graphViewProperties.SubGraphs.Cast<Chart.TimeChartSubGraphViewProperties>().Select(x => x.Description).ToArray();
            m_useAlternateScale = graphViewProperties.UseAlternateScale;
        }

        /// <summary>
        /// Sub-graph form: it holds a single channel and description, and it leaves the group
        /// properties null, which is how Config tells the two forms apart.
        /// </summary>
        public MetaPointGraph(Chart.TimeChartSubGraphViewProperties subGraphViewProperties, MetaList metaList)
        {
            m_subGraphViewProperties = subGraphViewProperties;
            ShowDataPointValuesOnHover = metaList.SvgTransformer.ShowDataPointValuesOnHover;
            m_inputChannelIds = new[] { subGraphViewProperties.InputChannelId };
            m_descriptions = new[] { subGraphViewProperties.Description };
            m_useAlternateScale = subGraphViewProperties.UseAlternateScale;
        }

        /// <summary>
        /// It uses the group's own type, or for the sub-graph form the type of the sub-graph's
        /// parent group.
        /// </summary>
        public Analytics.Analyses.GraphGroupType GraphGroupType => m_graphViewProperties?.GraphGroupType ?? m_subGraphViewProperties.Parent.GraphGroupType;
        public bool ShowDataPointValuesOnHover { get; }

        /// <summary>
        /// It expects the chart to be registered already and the target pane to sit in chart.Panes
        /// at the position given by PaneIndex; the pane is fetched by list position.
        /// </summary>
        public void Config(XElement previousOrParent, SvgTransformerContext context)
        {
            if (m_graphViewProperties != null)
            {
                // Overall
                var chart = context.GetChartByAnalysisId<TimeChartSvgChartContext>(m_graphViewProperties.TimeChartView.AnalysisId);
                var paneIndex = m_graphViewProperties.Parent.PaneIndex;
                var graphIndex = m_graphViewProperties.GraphIndex;
                var pane = chart.Panes[paneIndex];
                var path = context.GetXPathForSvg(previousOrParent);
                var shortLegendText = m_graphViewProperties.ShortLegendText;
                // Each group type that adds a Graph passes false for the fourth argument and the
                // group's short legend text. OverallCurves, OverallPerGraphCurves, BarCritical,
                // Summing and any other type add nothing.
                switch (GraphGroupType)
                {
                    case Analytics.Analyses.GraphGroupType.OverallLinesTotalOnly:
                    case Analytics.Analyses.GraphGroupType.TotalLine:
                        EnsureParentNameIsPathOrGroup();
                        pane.Graphs.Add(new Graph(chart, GraphGroupType, graphIndex, false, shortLegendText, m_inputChannelIds, m_descriptions, path, m_graphViewProperties.ExpressionContext, Points, m_useAlternateScale));
                        break;
                    case Analytics.Analyses.GraphGroupType.OverallBars:
                        EnsureParentNameIsPath();
                        pane.Graphs.Add(new Graph(chart, GraphGroupType, graphIndex, false, shortLegendText, m_inputChannelIds, m_descriptions, path, m_graphViewProperties.ExpressionContext, Points, m_useAlternateScale));
                        break;
                    case Analytics.Analyses.GraphGroupType.OverallPerGraphLinesTotal:
                    case Analytics.Analyses.GraphGroupType.OverallPerGraphLines:
                        EnsureParentNameIsGroup();
                        pane.Graphs.Add(new Graph(chart, GraphGroupType, graphIndex, false, shortLegendText, m_inputChannelIds, m_descriptions, path, m_graphViewProperties.ExpressionContext, Points, m_useAlternateScale));
                        break;
                    case Analytics.Analyses.GraphGroupType.OverallCurves: // no op
                        break;
                    case Analytics.Analyses.GraphGroupType.OverallPerGraphCurves: // no op
                    case Analytics.Analyses.GraphGroupType.BarCritical: // no op
                    case Analytics.Analyses.GraphGroupType.Summing: // no op
                        break;
                    default:
                        break;
                }
                // The group form returns here, so the sub-graph branch below only runs for the
                // sub-graph form.
                return;
            }

            // Throws unless the element's name, in the SVG namespace, is one of the given local
            // names; for example, ("path", "g") accepts both.
            void EnsureParentNameIs(params string[] names)
            {
                if (!names.Any(name => previousOrParent.Name == context.SvgNs + name))
                {
                    throw new System.InvalidOperationException($"previousOrParent is not a {string.Join(" or ", names)}");
                }
            }

            void EnsureParentNameIsPath()
            {
                EnsureParentNameIs("path");
            }

            void EnsureParentNameIsPathOrGroup()
            {
                EnsureParentNameIs("path", "g");
            }

            void EnsureParentNameIsGroup()
            {
                EnsureParentNameIs("g");
            }

            if (m_subGraphViewProperties != null)
            {
                // Per graph, but not within an overall
                var chart = context.GetChartByAnalysisId<TimeChartSvgChartContext>(m_subGraphViewProperties.TimeChartView.AnalysisId);
                // A sub-graph's pane comes from its group's parent and its graph index from its
                // group.
                var paneIndex = m_subGraphViewProperties.Parent.Parent.PaneIndex;
                var graphIndex = m_subGraphViewProperties.Parent.GraphIndex;
                var pane = chart.Panes[paneIndex];
                var path = context.GetXPathForSvg(previousOrParent);
                switch (GraphGroupType)
                {
                    case Analytics.Analyses.GraphGroupType.PerGraphLinesTotal:
                    case Analytics.Analyses.GraphGroupType.PerGraphLines:
                        EnsureParentNameIsPathOrGroup();
                        break;
                    case Analytics.Analyses.GraphGroupType.PerGraphCurves:
                        EnsureParentNameIsPathOrGroup();
                        // pane.Graphs.Count is read before this graph is added, so it is the
                        // graph's zero-based position in the pane and sets its animation delay.
                        if (context.TimeChartAnimation.Enabled)
                        {
                            AnimateLine(previousOrParent, context, pane.Graphs.Count, context.TimeChartAnimation);
                        }
                        break;
                    case Analytics.Analyses.GraphGroupType.PerGraphBars:
                        EnsureParentNameIsPath();
                        break;
                    // Types in the overall-per-graph family, and any type not listed, return
                    // before a Graph is added for the sub-graph.
                    case Analytics.Analyses.GraphGroupType.OverallPerGraphCurves: // no op
                    case Analytics.Analyses.GraphGroupType.OverallPerGraphLines: // no op
                        return;
                    default:
                        return;
                }
                // Per-graph entries pass true where the group form passes false, and an empty
                // legend text.
                pane.Graphs.Add(new Graph(chart, GraphGroupType, graphIndex, true, string.Empty, m_inputChannelIds, m_descriptions, path, m_subGraphViewProperties.ExpressionContext, Points, m_useAlternateScale));
            }
        }

        public XComment GetDebugComment()
        {
            return new XComment("MetaPointGraph GraphGroupType: " + GraphGroupType.ToString());
        }

        /// <summary>
        /// The size is read before a new clip-path is added to the parent. This way the search up
        /// the tree finds an existing clip path whose rectangle sets the animated width and height.
        /// When the parent already has a clip path, nothing more is added, so each g element is
        /// animated at most once.
        /// </summary>
        private static void AnimateLine(XElement previousOrParent, SvgTransformerContext context, int graphsCount, TimeChartAnimation timeChartAnimation)
        {
            (string rectWidth, string rectHeight) = GetClipPathRect();
            string id = EnsurePreviousOrParentParentIsGHasClipPath();

            if (id == null)
                return;

            var rect = new XElement(context.SvgNs + "rect",
                new XAttribute("width", rectWidth),
                new XAttribute("height", rectHeight));

            var animateToDur = TimeSpanToSvgClockValue(timeChartAnimation.Duration);
            var animateTo = new XElement(context.SvgNs + "animate",
                new XAttribute("attributeName", "width"),
                new XAttribute("from", "0"),
                new XAttribute("to", rectWidth),
                new XAttribute("dur", animateToDur));

            XElement animateFromDur = null;
            // The first graph, or a zero delay, starts at once. Otherwise, with a 200 ms delay,
            // the graph at position 2 holds width 0 for 400 ms, and the grow animation begins at
            // 400 ms.
            if (graphsCount != 0 && timeChartAnimation.Dely != TimeSpan.Zero)
            {
                var delay = TimeSpanToSvgClockValue(TimeSpan.FromTicks(timeChartAnimation.Dely.Ticks * graphsCount));
                animateFromDur = new XElement(context.SvgNs + "animate",
                    new XAttribute("attributeName", "width"),
                    new XAttribute("from", "0"),
                    new XAttribute("to", "0"),
                    new XAttribute("dur", delay));
                animateTo.Add(new XAttribute("begin", delay));
                rect.Add(animateFromDur);
            }

            rect.Add(animateTo);
            var clipPath = new XElement(context.SvgNs + "clipPath",
                new XAttribute("id", id),
                rect);
            context.Svg.Add(clipPath);

            (string Item1, string Item2) GetClipPathRect()
            {
                var clipPathAttribute = previousOrParent
                    .AncestorsAndSelf()
                    .Select(x => x.Attribute("clip-path"))
                    .FirstOrDefault(x => x != null) ?? throw new InvalidOperationException("clip-path attribute is not found");

                // It strips the five-character "url(#" and the closing parenthesis: "url(#clip3)"
                // has length 11, so Substring(5, 5) gives "clip3".
                var clipPathId = clipPathAttribute.Value.Substring(5, clipPathAttribute.Value.Length - 1 - 5);
                if (string.IsNullOrEmpty(clipPathId))
                {
                    throw new InvalidOperationException("clip-path attribute is not valid");
                }

                // Only clipPath elements that are direct children of the SVG root are searched,
                // and their first rect supplies the size.
                var clipPathElement =
                    (context.Svg.Elements(context.SvgNs + "clipPath").FirstOrDefault(x => x.Attribute("id")?.Value == clipPathId)
                    ?? throw new InvalidOperationException("clip-path element is not found"))
                    .Element(context.SvgNs + "rect") ?? throw new InvalidOperationException("rect element is not found");

                var rectWidthAttribute = clipPathElement.Attribute("width") ?? throw new InvalidOperationException("width attribute is not found");
                if (string.IsNullOrEmpty(rectWidthAttribute.Value))
                {
                    throw new InvalidOperationException("width attribute is empty");
                }

                var rectHeightAttribute = clipPathElement.Attribute("height") ?? throw new InvalidOperationException("height attribute is not found");
                if (string.IsNullOrEmpty(rectHeightAttribute.Value))
                {
                    throw new InvalidOperationException("heigh attribute is empty");
                }

                return (rectWidthAttribute.Value, rectHeightAttribute.Value);
            }

            string EnsurePreviousOrParentParentIsGHasClipPath()
            {
                var parent = previousOrParent.Parent ?? throw new InvalidOperationException("Parent is null");
                if (parent.Name != context.SvgNs + "g")
                {
                    throw new InvalidOperationException("gParent is not a g element");
                }

                // A null result tells AnimateLine to skip the animation, because this group
                // already carries a clip path.
                if (parent.Attribute("clip-path") != null)
                    return null;

                // The id is built from the counter in the context, which is then incremented; the
                // id returned by TryAddSvgId is the one used in the clip-path reference.
                var id = context.TryAddSvgId("TC" + context.NextId++);
                parent.Add(new XAttribute("clip-path", "url(#" + id + ")"));
                return id;
            }

            // It formats a non-negative duration as an SVG clock value: 1 h 2 min 3.004 s gives
            // "1:02:03.004", 90 s gives "01:30.000", 2.5 s gives "2.500", and 250 ms gives
            // "250ms". A negative duration throws.
            static string TimeSpanToSvgClockValue(TimeSpan time)
            {
                if (time == TimeSpan.Zero)
                    return "0";

                if (time < TimeSpan.Zero)
                    throw new ArgumentOutOfRangeException(nameof(time), time, "must be greater than or equal to zero");

                if (time.TotalHours >= 1)
                    return time.Hours + ":" + time.Minutes.ToString("D2") + ":" + time.Seconds.ToString("D2") + "." + time.Milliseconds.ToString("D3");

                if (time.Minutes != 0)
                    return time.Minutes.ToString("D2") + ":" + time.Seconds.ToString("D2") + "." + time.Milliseconds.ToString("D3");

                if (time.Seconds != 0)
                    return time.Seconds + "." + time.Milliseconds.ToString("D3");

                return time.Milliseconds + "ms";
            }
        }

        /// <summary>
        /// A single point becomes a zero-size rectangle.
        /// </summary>
        public void AddPoint(Point point, int calendarIndex, bool isForecast)
        {
            AddPoint(new Rect(point, point), calendarIndex, isForecast, false);
        }

        public void AddPoint(Point topLeft, Point bottomRight, int calendarIndex, bool isForecast)
        {
            AddPoint(new Rect(topLeft, bottomRight), calendarIndex, isForecast, false);
        }

        /// <summary>
        /// isPositive is set only for values above zero, so a value of 0 counts as not positive.
        /// </summary>
        public void AddPoint(Point topLeft, Point bottomRight, int calendarIndex, bool isForecast, double value)
        {
            AddPoint(new Rect(topLeft, bottomRight), calendarIndex, isForecast, value > 0);
        }

        public void AddPoint(Rect rect, int calendarIndex, bool isForecast, bool isPositive)
        {
            Points.Add(new GraphPoint(rect, calendarIndex, isForecast, isPositive));
        }
    }
}

/*
 * Applies rule results to a graph by setting the fill override on the glyph for each index.
 * Foreground, bold and italic have no effect here. Glyphs live in the graph's channel list, kept
 * in ascending Index order. A glyph is created the first time its index gets a color, and later
 * calls for the same index reuse it.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using System;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
    public class GraphTargetItem : RuleTargetItem
    {
        private readonly GraphProperties m_graph;

        public GraphTargetItem(ColumnProperties column, GraphProperties graph, Series series)
            : base(column, series)
        {
            m_graph = graph;
        }

        public override void ApplyForeground(int index, GradientColor color)
        {
        }

        public override void ApplyBackground(int index, GradientColor color)
        {
            // Null means the rule gives no color for this value, so no glyph is created or
            // changed.
            if (color == null) return;
            FindGlyph(index).FillOverride = color;
        }

        public override void ApplyBold(int index)
        {
        }

        public override void ApplyItalic(int index)
        {
        }

        /// <summary>
        /// Returns the glyph for an index, creating and inserting one if none exists.
        /// </summary>
        private GlyphProperties FindGlyph(int index)
        {
            // Linear scan that stops at the first match or at the first larger index; this relies
            // on the list being sorted by Index.
            var collection = m_graph.Glyphs.Channels;
            GlyphProperties g = null;
            // Defaults to appending, for the case where every existing index is smaller.
            int insertAt = collection.Count;
            for (int i = 0; i < collection.Count; ++i)
            {
                var glyph = collection[i];
                int itemindex = glyph.Index;
                if (itemindex == index)
                {
                    g = glyph;
                    break;
                }
                else if (itemindex > index)
                {
                    insertAt = i;
                    break;
                }
            }

            if (g == null)
            {
                // A new glyph gets a fresh channel id and the point in time for its index on the
                // series calendar. Its value id comes from the IndexToValueId lookup, or is null
                // when absent.
                g = new GlyphProperties()
                {
                    AnalysisChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId(),
                    Index = index,
                    PointInTime = new PointInTime(Series.Calendar, index),
                    ValueId = m_graph.Glyphs.IndexToValueId.TryGetValue(index, out var vid) ? vid : null,
                };
                // Inserted before the first glyph with a larger index, so the glyphs stay ordered.
                collection.Insert(insertAt, g);
            }

            return g;
        }
    }
}

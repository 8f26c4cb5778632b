/*
 * Applies format rule results to a graph's bar glyphs. Only background colors take effect, written
 * to the glyph's FillOverride, while the foreground, bold and italic calls do nothing. Glyphs are
 * looked up by point index and created on demand.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.BarChart.FormatRules
{
  public class GraphTargetItem: RuleTargetItem
  {
    private readonly GraphProperties m_graph;

    public GraphTargetItem( ColumnProperties column, GraphProperties graph, Series series )
      : base( column, series )
    {
      m_graph = graph;
    }

    public override void ApplyForeground( int index, GradientColor color ) { }

    public override void ApplyBackground( int index, GradientColor color )
    {
      if(  color is null )
        return;
      
      FindGlyph( index ).FillOverride = color;
    }

    public override void ApplyBold( int index ) { }

    public override void ApplyItalic( int index ) { }

    /// <summary>
    /// The channel list is kept ordered by Index: the scan stops at a match or at the first larger
    /// index, where a new glyph is inserted; for indexes 1, 4, 7 and index 5 it goes in at position
    /// 2.
    /// </summary>
    private GlyphProperties FindGlyph( int index )
    {
      var channels = m_graph.Glyphs.Channels;
      GlyphProperties glyph = null;
      var insertAt = channels.Count;
      for( var i = 0; i < channels.Count; i++ )
      {
        var v = channels[ i ];
        var idx = v.Index;
        if( idx == index )
        {
          glyph = v;
          break;
        }

        if( idx > index )
        {
          insertAt = i;
          break;
        }
      }

      if( glyph is null )
      {
        glyph = new GlyphProperties
        {
          AnalysisChannelId = Manuscript.CreateChannelId(),
          Index = index,
          PointInTime = new PointInTime( Series.Calendar, index ),
          ValueId = m_graph.Glyphs.IndexToValueId != null && m_graph.Glyphs.IndexToValueId.TryGetValue( index, out var v ) ? v : null
        };
        channels.Insert( insertAt, glyph );
      }

      return glyph;
    }
  }
}

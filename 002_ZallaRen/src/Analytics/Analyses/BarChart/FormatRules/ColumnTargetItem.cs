using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.BarChart.FormatRules
{
  /// <summary>
  /// Applies rule results to the cells of a column; the foreground is used only in text columns.
  /// A cell that does not exist yet is made at its place in the index order.
  /// </summary>
  public class ColumnTargetItem: RuleTargetItem
  {
    public ColumnTargetItem( ColumnProperties column, Series series )
      : base( column, series )
    {
    }

    public override void ApplyForeground( int index, GradientColor color )
    {
      if( color is null )
        return;

      if( Column.ColumnType == ColumnType.Text )
        FindCell( index ).ForegroundColor = color;
    }

    public override void ApplyBackground( int index, GradientColor color )
    {
      if( color is null )
        return;

      FindCell( index ).BackgroundColor = color;
    }

    public override void ApplyBold( int index )
    {
      var cell = FindCell( index );
      if( !cell.Font.UseCustomTextStyle )
        cell.IsBold = true;
    }

    public override void ApplyItalic( int index )
    {
      var cell = FindCell( index );
      if( !cell.Font.UseCustomTextStyle )
        cell.IsItalic = true;
    }

    private CellProperties FindCell( int index )
    {
      ObservableCollection<CellProperties> cells = Column.Cells.Channels;

      // The cells are kept sorted by Index.
      var listIndex = 0;
      for( ; listIndex < cells.Count; listIndex++ )
      {
        if( cells[listIndex].Index == index )
          return cells[listIndex];

        if( cells[listIndex].Index > index )
          break;
      }

      var cell = new CellProperties( new FontProperties() )
      {
        AnalysisChannelId = Manuscript.CreateChannelId(),
        Index = index,
        PointInTime = new PointInTime( Series.Calendar, index ),
      };
      cells.Insert( listIndex, cell );
      return cell;
    }
  }
}

/*
 * Applies formatting-rule results to single cells of a bar chart column, looked up by index. Each
 * Apply method gets the cell through FindCell, creating one if it is missing, then sets a color or
 * font flag on it.
 */
namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules;

public class ColumnTargetItem : RuleTargetItem
{
    public ColumnTargetItem(ColumnProperties column, ZallaRen.Common.Entities.Series series)
        : base(column, series)
    {
    }

    public override void ApplyForeground(int index, GradientColor? color)
    {
        // A null color returns before FindCell, so no empty cell is created.
        if (color == null)
        {
            return;
        }

        // Foreground colors only reach Normal columns.
        if (this.Column.ColumnType == Analytics.Analyses.BarChart.ColumnType.Normal)
        {
            this.FindCell(index).ForegroundColor = color;
        }
    }

    public override void ApplyBackground(int index, GradientColor? color)
    {
        if (color == null)
        {
            return;
        }

        CellProperties cell = this.FindCell(index);
        cell.BackgroundColor = color;
    }

    public override void ApplyBold(int index)
    {
        CellProperties cell = this.FindCell(index);
        // Bold and italic are skipped for cells with a custom text style.
        if (!cell.Font.UseCustomTextStyle)
        {
            cell.IsBold = true;
        }
    }

    public override void ApplyItalic(int index)
    {
        CellProperties cell = this.FindCell(index);
        if (!cell.Font.UseCustomTextStyle)
        {
            cell.IsItalic = true;
        }
    }

    private CellProperties FindCell(int index)
    {
        System.Collections.ObjectModel.ObservableCollection<CellProperties> cells = this.Column.Cells.Channels;

        CellProperties? returnValue = null;

        int listIndex = 0;
        // The scan expects Channels to be ordered by Index and stops at the first larger Index.
        // With indexes 1, 3, 5 and index 4, it stops at 5 with listIndex 2.
        for (; listIndex < cells.Count; listIndex++)
        {
            CellProperties cell = cells[listIndex];
            if (cell.Index == index)
            {
                returnValue = cell;
                break;
            }
            else if (cell.Index > index)
            {
                break;
            }
        }

        if (returnValue == null)
        {
            returnValue = new CellProperties(new FontProperties())
            {
                AnalysisChannelId = Analytics.Document.ManuscriptPropertiesBase.CreateChannelPropertiesId(),
                Index = index,
                PointInTime = new ZallaRen.Common.Entities.PointInTime(this.Series.Calendar, index),
            };
            // Inserting at listIndex keeps that order, here 1, 3, 4, 5.
            cells.Insert(listIndex, returnValue);
        }

        return returnValue;
    }
}

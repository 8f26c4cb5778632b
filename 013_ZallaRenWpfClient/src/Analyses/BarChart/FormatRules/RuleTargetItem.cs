/*
 * Base for whatever a format rule paints. Subclasses apply colors, bold and italic per observation
 * index. Evaluators read Series to compute their ranges and cutoffs. Column and Series are fixed
 * at construction.
 */
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Analyses.Table.GridTable.Views;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
    public abstract class RuleTargetItem
    {
        public abstract void ApplyForeground(int index, GradientColor color);
        public abstract void ApplyBackground(int index, GradientColor color);
        public abstract void ApplyBold(int index);
        public abstract void ApplyItalic(int index);

        protected RuleTargetItem(ColumnProperties column, Series series)
        {
            Column = column;
            Series = series;
        }

        public ColumnProperties Column { get; }
        public Series Series { get; }
    }
}

/*
 * This is an abstract styling target for one column and its series. Evaluators read Series in
 * Prepare, then call the Apply methods with an observation index to set that item's colors, bold
 * or italic. Subclasses define how the styling is stored.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.BarChart.FormatRules
{
    public abstract class RuleTargetItem
    {
        protected RuleTargetItem(ColumnProperties column, Series series)
        {
            Column = column;
            Series = series;
        }

        public ColumnProperties Column { get; }

        public Series Series { get; }

        public abstract void ApplyForeground(int index, GradientColor color);

        public abstract void ApplyBackground(int index, GradientColor color);

        public abstract void ApplyBold(int index);

        public abstract void ApplyItalic(int index);
    }
}

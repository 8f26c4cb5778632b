/*
 * Defines the chart title mode variable, an enum variable over ChartTitleMode whose two selectable
 * values, Automatic and Hidden, are published with display labels through the static
 * ChartTitleModes property.
 */
using System.Collections.Generic;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.AnalyticsProperties.Variables
{
    [Manuscript]
    [Analysis]
    [VariableMapping(VariableType.ChartTitleMode)]
    public partial class ChartTitleModeVariable : EnumVariable<ChartTitleMode>
    {
        /// <summary>
        /// A single shared, fixed list; its order is the order in which ChartTitleModes yields the
        /// values.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<ChartTitleMode>> ChartTitleModeDescriptions = new []
        {
            new ValueDescription<ChartTitleMode>(ChartTitleMode.Automatic, "Automatic"),
            new ValueDescription<ChartTitleMode>(ChartTitleMode.Hidden, "Hidden"),
        };



        public override string TypeName => $"Chart title mode";

        public override VariableType InstanceType => VariableType.ChartTitleMode;

        public static IEnumerable<ValueDescription<ChartTitleMode>> ChartTitleModes => ChartTitleModeDescriptions;
    }
}

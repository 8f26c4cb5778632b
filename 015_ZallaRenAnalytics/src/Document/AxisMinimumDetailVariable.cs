using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Utilities.ValueDescription;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// A variable containing a <see cref="TimeAxisMinimumDetail"/>.
    /// </summary>
    public class AxisMinimumDetailVariable : EnumVariable<TimeAxisMinimumDetail>
    {
        /// <summary>
        /// Gets the name of the variable type as written in the project2document XML schema.
        /// </summary>
        public override string TypeName
        {
            get
            {
                return "Axis minimum detail";
            }
        }

        /// <summary>
        /// Gets the type of the variable as defined in the <see cref="VariableType"/> enum.
        /// </summary>
        public override VariableType InstanceType
        {
            get { return VariableType.AxisMinimumDetail; }
        }

        public IEnumerable<ValueDescription<TimeAxisMinimumDetail>> MinimumDetailValues
        {
            get { return AllMinimumDetailValues; }
        }

        /// <summary>
        /// The array order sets the display order, from finest to coarsest detail, and it does not
        /// follow the enum's numeric order.
        /// </summary>
        private static readonly ValueDescription<TimeAxisMinimumDetail>[] AllMinimumDetailValues =
        {
            new ValueDescription<TimeAxisMinimumDetail>(TimeAxisMinimumDetail.Day, "Year, month and day"),
            new ValueDescription<TimeAxisMinimumDetail>(TimeAxisMinimumDetail.Month, "Year and month"),
            new ValueDescription<TimeAxisMinimumDetail>(TimeAxisMinimumDetail.Year, "Year"),
        };
    }
}

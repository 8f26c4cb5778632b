using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Utilities.ValueDescription;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Variable containing a <see cref="TimeAxisManualStepUnit"/>.
    /// </summary>
    public class AxisManualStepUnitVariable : EnumVariable<TimeAxisManualStepUnit>
    {
        /// <summary>
        /// Gets the name of the variable type as written in the project2document XML schema.
        /// </summary>
        public override string TypeName
        {
            get
            {
                return "Axis step unit";
            }
        }

        /// <summary>
        /// Gets the type of the variable as defined in the <see cref="VariableType"/> enum.
        /// </summary>
        public override VariableType InstanceType
        {
            get { return VariableType.AxisManualStepUnit; }
        }

        public IEnumerable<ValueDescription<TimeAxisManualStepUnit>> ManualStepUnits
        {
            get { return AllManualStepUnits; }
        }

        /// <summary>
        /// Units are listed from largest to smallest. Only these five can be chosen, whatever other
        /// members the enum may have.
        /// </summary>
        private static readonly ValueDescription<TimeAxisManualStepUnit>[] AllManualStepUnits =
        {
            new ValueDescription<TimeAxisManualStepUnit>(TimeAxisManualStepUnit.Year, "Year(s)"),
            new ValueDescription<TimeAxisManualStepUnit>(TimeAxisManualStepUnit.Quarter, "Quarter(s)"),
            new ValueDescription<TimeAxisManualStepUnit>(TimeAxisManualStepUnit.Month, "Month(s)"),
            new ValueDescription<TimeAxisManualStepUnit>(TimeAxisManualStepUnit.Week, "Week(s)"),
            new ValueDescription<TimeAxisManualStepUnit>(TimeAxisManualStepUnit.Day, "Day(s)"),
        };
    }
}

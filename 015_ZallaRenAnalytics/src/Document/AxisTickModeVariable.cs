using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Utilities.ValueDescription;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Variable containing <see cref="AxisTickMode"/>.
    /// </summary>
    public class AxisTickModeVariable : EnumVariable<AxisTickMode>
    {
        /// <summary>
        /// Gets the name of the variable type as written in the project2document XML schema.
        /// </summary>
        public override string TypeName
        {
            get
            {
                return "Axis tick";
            }
        }

        /// <summary>
        /// Gets the type of the variable as defined in the <see cref="VariableType"/> enum.
        /// </summary>
        public override VariableType InstanceType
        {
            get { return VariableType.AxisTickMode; }
        }

        public IEnumerable<ValueDescription<AxisTickMode>> TickModes
        {
            get { return AllAxisTickModes; }
        }

        /// <summary>
        /// The array order decides how the choices are listed. Each label shown to the user is the
        /// same as the enum member's name.
        /// </summary>
        private static readonly ValueDescription<AxisTickMode>[] AllAxisTickModes =
        {
            new ValueDescription<AxisTickMode>(AxisTickMode.None, "None"),
            new ValueDescription<AxisTickMode>(AxisTickMode.Outside, "Outside"),
            new ValueDescription<AxisTickMode>(AxisTickMode.Inside, "Inside"),
            new ValueDescription<AxisTickMode>(AxisTickMode.Cross, "Cross"),
        };
    }
}

using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The axis title location variable.
    /// </summary>
    public class AxisTitleLocationVariable : EnumVariable<AxisTitleLocation>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Axis title location";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.AxisTitleLocation;
    }
}

using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The axis location variable.
    /// </summary>
    public class AxisLocationVariable : EnumVariable<AxisLocation>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Axis location";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.AxisLocation;

        /// <summary>
        /// Gets axis locations.
        /// </summary>
        public static IEnumerable<ValueDescription<AxisLocation>> AxisLocations => AxisLocationDescriptions;

        /// <summary>
        /// The axis location descriptions.
        /// </summary>
        private static readonly ValueDescription<AxisLocation>[] AxisLocationDescriptions = {
            new ValueDescription<AxisLocation>(AxisLocation.Header, "Header"),
            new ValueDescription<AxisLocation>(AxisLocation.Footer, "Footer"),
            new ValueDescription<AxisLocation>(AxisLocation.Both, "Both"),
            new ValueDescription<AxisLocation>(AxisLocation.None, "None")
        };
    }
}

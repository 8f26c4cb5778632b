using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The legend location variable.
    /// </summary>
    public class LegendLocationVariable : EnumVariable<LegendLocation>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Legend location";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.LegendLocation;

        /// <summary>
        /// Gets legend locations.
        /// </summary>
        public static IEnumerable<ValueDescription<LegendLocation>> Locations => AllLocations;

        /// <summary>
        /// The all locations.
        /// </summary>
        private static readonly ValueDescription<LegendLocation>[] AllLocations = {
            new ValueDescription<LegendLocation>(LegendLocation.Bottom, "Below"),
            new ValueDescription<LegendLocation>(LegendLocation.Left, "Left"),
            new ValueDescription<LegendLocation>(LegendLocation.Right, "Right"),
            new ValueDescription<LegendLocation>(LegendLocation.Top, "Above"),
            new ValueDescription<LegendLocation>(LegendLocation.Floating, "Floating")
        };
    }
}

using System.Collections.Generic;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The scale mode variable.
    /// </summary>
    public class ScaleModeVariable : EnumVariable<ChartScaleMode>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Scale mode";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.ScaleMode;

        /// <summary>
        /// Gets scale modes.
        /// </summary>
        public IEnumerable<ValueDescription<ChartScaleMode>> ScaleModes => AllScaleModes;

        /// <summary>
        /// The list of all scale modes.
        /// </summary>
        private static readonly ValueDescription<ChartScaleMode>[] AllScaleModes = {
            new ValueDescription<ChartScaleMode>(ChartScaleMode.Automatic, "Automatic"),
            new ValueDescription<ChartScaleMode>(ChartScaleMode.None, "None"),
            new ValueDescription<ChartScaleMode>(ChartScaleMode.Thousands, "Thousand"),
            new ValueDescription<ChartScaleMode>(ChartScaleMode.Millions, "Million"),
            new ValueDescription<ChartScaleMode>(ChartScaleMode.Billions, "Billion"),
            new ValueDescription<ChartScaleMode>(ChartScaleMode.Trillions, "Trillion")
        };

    }
}

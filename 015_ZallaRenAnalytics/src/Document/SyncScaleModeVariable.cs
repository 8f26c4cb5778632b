using System.Collections.Generic;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Documents.Reader;
using ZallaRen.Analytics.Documents.Validator;
using ZallaRen.Utilities.ValueDescription;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// The sync scale mode variable.
    /// </summary>
    public class SyncScaleModeVariable : EnumVariable<SyncScaleMode>
    {
        /// <summary>
        /// Overrides the TypeName property.
        /// </summary>
        public override string TypeName => "Sync scale mode";

        /// <summary>
        /// Overrides the InstanceType property.
        /// </summary>
        public override VariableType InstanceType => VariableType.SyncScaleMode;

        /// <summary>
        /// Gets sync scale modes.
        /// </summary>
        public IEnumerable<ValueDescription<SyncScaleMode>> SyncScaleModes => AllSyncScaleModes;

        /// <summary>
        /// The array of all sync scale modes.
        /// </summary>
        private static readonly ValueDescription<SyncScaleMode>[] AllSyncScaleModes = {
            new ValueDescription<SyncScaleMode>(SyncScaleMode.None, "None"),
            new ValueDescription<SyncScaleMode>(SyncScaleMode.Grid, "Grid"),
            new ValueDescription<SyncScaleMode>(SyncScaleMode.Values, "Values")
        };
    }
}

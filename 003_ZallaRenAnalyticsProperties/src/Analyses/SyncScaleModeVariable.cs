/*
 * Defines a variable that holds a SyncScaleMode, with three labelled choices. The static
 * constructor registers a callback with ManuscriptUtilities. The callback passes the store,
 * variables and converter unchanged to the handler for EnumVariable<SyncScaleMode>.
 */
using ZallaRen.Common.Enums;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public class SyncScaleModeVariable : EnumVariable<SyncScaleMode>
    {
        public override string TypeName
        {
            get { return "Sync scale mode"; }
        }

        public override VariableType InstanceType
        {
            get { return VariableType.SyncScaleMode; }
        }

        /// <summary>
        /// None is listed first, then Grid, then Values. SyncScaleModes yields them in this order.
        /// </summary>
        private static readonly IReadOnlyCollection<ValueDescription<SyncScaleMode>> AllSyncScaleModes =
            new List<ValueDescription<SyncScaleMode>>
                {
                    new ValueDescription<SyncScaleMode>(SyncScaleMode.None, "None"),
                    new ValueDescription<SyncScaleMode>(SyncScaleMode.Grid, "Grid"),
                    new ValueDescription<SyncScaleMode>(SyncScaleMode.Values, "Values")
                };

        /// <summary>
        /// An instance property, as in DockVariable, though every instance returns the same shared
        /// collection.
        /// </summary>
        public IEnumerable<ValueDescription<SyncScaleMode>> SyncScaleModes
        {
            get { return AllSyncScaleModes; }
        }

        /// <summary>
        /// Runs once, on first use of the type, and only then registers the callback.
        /// </summary>
        static SyncScaleModeVariable()
        {
            ManuscriptUtilities.RegisterApplyVariables<SyncScaleModeVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Keyed on typeof(EnumVariable&lt;SyncScaleMode&gt;), not on this class.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<SyncScaleMode>), __store, __variables, __converter);
        }
    }
}

/*
 * When the type is first used, registers an applier that forwards to
 * ManuscriptUtilities.ApplyVariables with the base type EnumVariable<HorizontalAlignment> rather
 * than this type.
 */
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Variables {
    public partial class SizeAlignmentVariable : EnumVariable<System.Windows.HorizontalAlignment>
    {
          private static void ApplyVariablesGenerated (ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
          {
              ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<System.Windows.HorizontalAlignment>), __store, __variables, __converter);
          }
        /// <summary>
        /// The registration happens here, so it is in place before any instance is built.
        /// </summary>
        static SizeAlignmentVariable() {
            ManuscriptUtilities.RegisterApplyVariables<SizeAlignmentVariable>(ApplyVariablesGenerated);
        }
    }
}

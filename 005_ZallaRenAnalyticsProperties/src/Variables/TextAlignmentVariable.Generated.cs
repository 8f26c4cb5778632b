/*
 * When the type is first used, registers an applier that forwards to
 * ManuscriptUtilities.ApplyVariables with the base type EnumVariable<TextAlignment> rather than
 * TextAlignmentVariable itself.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses;
using CommunityToolkit.Mvvm.ComponentModel;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Variables {
    public partial class TextAlignmentVariable
    {
          private static void ApplyVariablesGenerated (ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
          {
              ManuscriptUtilities.ApplyVariables(typeof(EnumVariable<System.Windows.TextAlignment>), __store, __variables, __converter);
          }
        /// <summary>
        /// The static constructor runs before the first instance or static access, so registration
        /// comes before use.
        /// </summary>
        static TextAlignmentVariable() {
            ManuscriptUtilities.RegisterApplyVariables<TextAlignmentVariable>(ApplyVariablesGenerated);
        }
    }
}

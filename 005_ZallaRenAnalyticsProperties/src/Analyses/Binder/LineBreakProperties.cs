using System.Collections.Generic;
using System.Windows;

// This file was automatically generated: do not modify!

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    /// <summary>
    /// Data properties for a line break control (a <br/> element).
    /// </summary>
    public class LineBreakProperties : InlineProperties
    {
        /// <summary>
        /// Registers this type's variable hook once, when the type is first touched; without it,
        /// variables would not reach a line break.
        /// </summary>
        static LineBreakProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<LineBreakProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// A line break adds no settings of its own, so only the inherited inline properties take
        /// variables.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            /********   Manual changes; do not delete ********/
            ManuscriptUtilities.ApplyVariables(typeof(InlineProperties), __store, __variables, __converter);
            /********   Manual changes; do not delete ********/
        }

        /// <summary>
        /// Default construction.
        /// </summary>
        public LineBreakProperties()
        {
            /********   Manual changes; do not delete ********/
            this.InlineType = Analyses.Binder.InlineType.LineBreak;
            /********   Manual changes; do not delete ********/
        }
    }
}

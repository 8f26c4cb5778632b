/*
 * Holds span style settings: the inherited font template values plus a background color and a
 * source string whose attribute names BackgroundColor as its variable target.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class SpanStyleProperties : FontTemplateProperties
    {
        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor { get => m_backgroundColor; set => UpdateProperty(ref m_backgroundColor, value); }
        /// <summary>
        /// Uses SetProperty rather than the UpdateProperty call the color uses; the attribute marks
        /// it as a source.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"BackgroundColor"})]
        public string BackgroundColorSource { get => m_backgroundColorSource; set => SetProperty(ref m_backgroundColorSource, value); }

        /// <summary>
        /// Starts Transparent, matching the attribute's Default.
        /// </summary>
        private Color m_backgroundColor = Colors.Transparent;
        private string m_backgroundColorSource;
    }
}

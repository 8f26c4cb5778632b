/*
 * Adds a background colour and its variable-source string to the inherited font settings. The
 * background starts as Transparent, matching the attribute's declared default.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// SpanStyleProperties
    /// </summary>
    [ManuscriptGenerator]
    public class SpanStyleProperties : FontTemplateProperties
    {
        /// <summary>
        /// m_backgroundColor
        /// </summary>
        private Color m_backgroundColor = Colors.Transparent;

        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value, "BackgroundColor"); }
        }
       
        /// <summary>
        /// VariableTargets names BackgroundColor by a literal string, which must match that
        /// property's name.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BackgroundColor" })]
        public string BackgroundColorSource
        {
            get { return m_backgroundColorSource; }
            set { UpdateProperty(ref m_backgroundColorSource, value, "BackgroundColorSource"); }
        }
        /// <summary>
        /// m_backgroundColorSource
        /// </summary>
      private string m_backgroundColorSource;
    }
}

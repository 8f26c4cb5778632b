/*
 * Adds a background color to the font settings inherited from FontTemplateProperties, giving the
 * character part of a style. The field starts Transparent to match the attribute's string default.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Analyses.BarChart;
    using ZallaRen.Analytics.Document;
    using System.Windows.Media;

    public class SpanStyleProperties : FontTemplateProperties
    {
        private Color m_backgroundColor = Colors.Transparent;

        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor
        {
            get
            {
                return m_backgroundColor;
            }
            set
            {
                UpdateProperty(ref m_backgroundColor, value);
            }
        }
    }
}

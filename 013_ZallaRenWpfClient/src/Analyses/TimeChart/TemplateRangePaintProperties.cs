/*
 * Holds a single range-paint fill color, paired with a ColorSource string that names Color in
 * VariableTargets; both setters go through the inherited UpdateProperty.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    [ManuscriptGenerator]
    public class TemplateRangePaintProperties : PropertyChangedBase
    {
        #region Properties

        [ManuscriptProperty("Range paint color", Default = "#40000000")]
        public Color Color
        {
            get { return m_color; }
            set { UpdateProperty(ref m_color, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]{ "Color" })]
        public string ColorSource
        {
            get { return m_colorSource;}
            set { UpdateProperty(ref m_colorSource, value); }
        }
        #endregion

        #region Private fields

        /// <summary>
        /// FromArgb(64, 0, 0, 0) is black at alpha 64 of 255, the starting color of every new
        /// instance.
        /// </summary>
        private Color m_color = Color.FromArgb(64, 0, 0, 0);
        private string m_colorSource;
        #endregion
    }
}

/*
 * Holds three grid line settings, color, width and dash style, as backing fields set through
 * UpdateProperty, with their defaults declared as attribute metadata.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class GridLineTemplateProperties : PropertyChangedBase
    {
        private LineDashStyle m_lineDashStyle;
        private double m_lineWidth;
        private Color m_lineColor;

        [ManuscriptProperty("Grid line color", Default = "White")]
        public Color LineColor
        {
            get { return m_lineColor; }
            set { UpdateProperty(ref m_lineColor, value); }
        }

        [ManuscriptProperty("Grid line width", Default = 1)]
        public double LineWidth
        {
            get { return m_lineWidth; }
            set { UpdateProperty(ref m_lineWidth, value); }
        }

        /// <summary>
        /// Unlike color ("White") and width (1), dash style declares no Default in its attribute,
        /// and its field starts at the enum's zero value.
        /// </summary>
        [ManuscriptProperty("Grid line dash style")]
        public LineDashStyle LineDashStyle
        {
            get { return m_lineDashStyle; }
            set { UpdateProperty(ref m_lineDashStyle, value); }
        }
    }
}

/*
 * Holds the line settings for an axis annotation: color, width and dash style, each kept in a
 * backing field and set through the inherited UpdateProperty. Color starts as LightBlue and width
 * as 1, which match their attribute defaults.
 */
using ZallaRen.Analytics.Document;
using System.Windows.Media;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class TemplateAxisAnnotationProperties : Utilities.PropertyChangedBase
    {
        private Color m_color = Colors.LightBlue;

        private double m_lineWidth = 1;
        /// <summary>
        /// Has no initializer, so this field starts at the enum's default value until it is set.
        /// </summary>
        private LineDashStyle m_lineDashStyle;

        [ManuscriptProperty("Ornament color", Default = "LightBlue")]
        public Color Color
        {
            get => m_color;
            set => UpdateProperty(ref m_color, value);
        }

        [ManuscriptProperty("Line width", Default = 1.0)]
        public double LineWidth
        {
            get => m_lineWidth;
            set => UpdateProperty(ref m_lineWidth, value);
        }

        [ManuscriptProperty("Line dash style", Default = LineDashStyle.Solid)]
        public LineDashStyle LineDashStyle
        {
            get => m_lineDashStyle;
            set => UpdateProperty(ref m_lineDashStyle, value);
        }
    }
}

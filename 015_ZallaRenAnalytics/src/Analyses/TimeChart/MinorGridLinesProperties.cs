/*
 * Stores the look of minor grid lines: color, width, dash style and visibility, each written
 * through UpdateProperty. Unlike major lines, they start hidden and half as wide, 0.5 against 1.0.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Windows.Media;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class MinorGridLinesProperties : PropertyChangedBase
    {
        private Color m_lineColor = Colors.White;
        private double m_lineWidth = 0.5;
        /// <summary>
        /// No initializer here, so dash style starts at the enum's default and visibility at false,
        /// matching the show attribute's Default.
        /// </summary>
        private LineDashStyle m_lineDashStyle;
        private bool m_showGridLines;

        /// <summary>
        /// Property names here lack the Major prefix used in MajorGridLinesProperties, so code
        /// touching both must use each class's own names.
        /// </summary>
        [ManuscriptProperty("Grid line color", Default = "White")]
        public Color LineColor
        {
            get { return m_lineColor; }
            set { UpdateProperty(ref m_lineColor, value); }
        }

        [ManuscriptProperty("Grid line width", Default = 0.5)]
        public double LineWidth
        {
            get { return m_lineWidth; }
            set { UpdateProperty(ref m_lineWidth, value); }
        }

        [ManuscriptProperty("Grid line dash style")]
        public LineDashStyle LineDashStyle
        {
            get { return m_lineDashStyle; }
            set { UpdateProperty(ref m_lineDashStyle, value); }
        }

        [ManuscriptProperty("Show grid lines", Default = false)]
        public bool ShowGridLines
        {
            get { return m_showGridLines; }
            set { UpdateProperty(ref m_showGridLines, value); }
        }
    }
}

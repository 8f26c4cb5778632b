/*
 * Stores the look of major grid lines: color, width, dash style and visibility, each written
 * through UpdateProperty. They start white, 1.0 wide and shown, matching the attribute Defaults.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Windows.Media;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class MajorGridLinesProperties : PropertyChangedBase
    {
        private Color m_majorLineColor = Colors.White;
        private double m_majorLineWidth = 1.0;
        /// <summary>
        /// No initializer, so dash style starts at the enum's default value; the attribute gives no
        /// Default.
        /// </summary>
        private LineDashStyle m_majorLineDashStyle;
        private bool m_showMajorGridLines = true;

        /// <summary>
        /// These label strings equal those in MinorGridLinesProperties, so only the
        /// GridLinesProperties property holding an instance tells major from minor.
        /// </summary>
        [ManuscriptProperty("Grid line color", Default = "White")]
        public Color MajorLineColor
        {
            get { return m_majorLineColor; }
            set { UpdateProperty(ref m_majorLineColor, value); }
        }

        /// <summary>
        /// The Default is written as the integer 1 while the field holds 1.0.
        /// </summary>
        [ManuscriptProperty("Grid line width", Default = 1)]
        public double MajorLineWidth
        {
            get { return m_majorLineWidth; }
            set { UpdateProperty(ref m_majorLineWidth, value); }
        }

        [ManuscriptProperty("Grid line dash style")]
        public LineDashStyle MajorLineDashStyle
        {
            get { return m_majorLineDashStyle; }
            set { UpdateProperty(ref m_majorLineDashStyle, value); }
        }

        [ManuscriptProperty("Show grid lines", Default = true)]
        public bool ShowMajorGridLines
        {
            get { return m_showMajorGridLines; }
            set { UpdateProperty(ref m_showMajorGridLines, value); }
        }
    }
}

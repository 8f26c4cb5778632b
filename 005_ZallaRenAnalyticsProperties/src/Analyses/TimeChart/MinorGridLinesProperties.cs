/*
 * Declares the four grid line values that the generated half stores, loads and copies. Each setter
 * goes through UpdateProperty on its backing field, and the attribute defaults match the fixed
 * fallbacks used when loading.
 */
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses;


namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    ///     Grid line properties.
    /// </summary>
    public partial class MinorGridLinesProperties 
    {
        /// <summary>
        ///     Line color.
        /// </summary>
        [ManuscriptProperty("Grid line color", Default="White")]
        public Color LineColor
        {
            get {return m_lineColor;}
            set { UpdateProperty(ref m_lineColor, value); }
        }

        /// <summary>
        ///     Line width.
        /// </summary>
        [ManuscriptProperty("Grid line width", Default=0.5)]
        public double LineWidth
        {
            get { return m_lineWidth; }
            // The Default of 0.5 here, the field initializer and the loading fallback are three
            // copies of one value, so change them together.
            set { UpdateProperty(ref m_lineWidth, value); }
        }

        /// <summary>
        ///     Dash style.
        /// </summary>
        [ManuscriptProperty("Grid line dash style")]
        public LineDashStyle LineDashStyle
        {
            // Without an attribute default, loading falls back to the converter's CreateType
            // instance.
            get { return m_lineDashStyle; }
            set { UpdateProperty(ref m_lineDashStyle, value); }
        }

        /// <summary>
        ///     True to show grid lines.
        /// </summary>
        [ManuscriptProperty("Show grid lines", Default=false)]
        public bool ShowGridLines
        {
            get { return m_showGridLines; }
            set { UpdateProperty(ref m_showGridLines, value); }
        }
    }
}

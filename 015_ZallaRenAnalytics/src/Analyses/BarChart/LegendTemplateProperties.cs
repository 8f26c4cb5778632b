/*
 * Shared legend settings parameterised by border and font types, so a template legend and a
 * per-chart legend reuse the same properties. Each value sits in a backing field whose initializer
 * gives a new instance its starting state. The ManuscriptProperty Default is separate attribute
 * metadata, and the two are set independently. For example, Margin starts at 2 but declares 4.0,
 * and Spacing starts at 4 but declares 6.0.
 */
using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    /// <summary>
    /// The constraints limit the border and font types to the template property classes or their
    /// subclasses.
    /// </summary>
    public class LegendTemplateProperties<TBorderProperties, TFontProperties> : PropertyChangedBase
        where TBorderProperties : BorderTemplateProperties
        where TFontProperties : FontTemplateProperties
        
    {
        private bool m_showAnalysisInLegend = true;
        private bool m_showLegend = true;
        /// <summary>
        /// Border and font have no initializer and stay null until assigned; they hold nested
        /// property objects, not single values.
        /// </summary>
        private TBorderProperties m_border;
        private TFontProperties m_font;
        /// <summary>
        /// Layout mode has no initializer, so a new instance holds the enum's zero value regardless
        /// of the attribute Default.
        /// </summary>
        private LegendLayoutMode m_layoutMode;
        private LegendLocation m_location = LegendLocation.Bottom;
        private double m_margin = 2;
        private HorizontalAlignment m_alignment = HorizontalAlignment.Stretch;
        private bool m_isReversed;
        private double m_distance;
        private double m_spacing = 4;

        [ManuscriptProperty("Legend location", Default = LegendLocation.Bottom)]
        public LegendLocation Location
        {
            get { return m_location; }
            set { UpdateProperty(ref m_location, value); }
        }

        [ManuscriptProperty("Show analysis in legend", Default = true)]
        public bool ShowAnalysisInLegend
        {
            get { return m_showAnalysisInLegend; }
            set { UpdateProperty(ref m_showAnalysisInLegend, value); }
        }

        [ManuscriptProperty("Show legend", Default = true)]
        public bool ShowLegend
        {
            get { return m_showLegend; }
            set { UpdateProperty(ref m_showLegend, value); }
        }

        /// <summary>
        /// Marked as nested and actual properties, unlike the scalar settings, which carry
        /// ManuscriptProperty labels and defaults.
        /// </summary>
        [ManuscriptNestedProperty]
        [ActualProperty]
        public TBorderProperties Border
        {
            get { return m_border; }
            set { UpdateProperty(ref m_border, value); }
        }

        [ManuscriptNestedProperty]
        [ActualProperty]
        public TFontProperties Font
        {
            get { return m_font; }
            set { UpdateProperty(ref m_font, value); }
        }

        [ManuscriptProperty("Legend layout mode", Default = LegendLayoutMode.MultipleColumns)]
        public LegendLayoutMode LayoutMode
        {
            get { return m_layoutMode; }
            set { UpdateProperty(ref m_layoutMode, value); }
        }

        [ManuscriptProperty("Legend margin", Default = 4.0)]
        public double Margin
        {
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value); }
        }

        [ManuscriptProperty("Legend alignment", Default = HorizontalAlignment.Stretch)]
        public HorizontalAlignment Alignment
        {
            get { return m_alignment; }
            set { UpdateProperty(ref m_alignment, value); }
        }

        [ManuscriptProperty("Show legend items in reverse order", Default = false)]
        public bool IsReversed
        {
            get { return m_isReversed; }
            set { UpdateProperty(ref m_isReversed, value); }
        }

        [ManuscriptProperty("Distance from legend to next element", Default = 0.0)]
        public double Distance
        {
            get { return m_distance; }
            set { UpdateProperty(ref m_distance, value); }
        }

        [ManuscriptProperty("Spacing", Default = 6.0)]
        public double Spacing
        {
            get { return m_spacing; }
            set { UpdateProperty(ref m_spacing, value); }
        }
    }
}

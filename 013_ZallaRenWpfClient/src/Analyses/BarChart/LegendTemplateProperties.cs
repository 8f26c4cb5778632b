/*
 * Holds the legend settings for a chart template: whether the legend and its parts are shown,
 * where it sits, how items are laid out and spaced, and the size of each sample. Every setter
 * passes its backing field by reference to UpdateProperty from PropertyChangedBase, so all writes
 * go through one path. ManuscriptProperty attributes attach a display label and a reported default
 * to each scalar setting, while Border and Font are marked as nested manuscript properties. The
 * two generic parameters let a subclass use richer border and font types, as long as they derive
 * from BorderTemplateProperties and FontTemplateProperties.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    /// <summary>
    /// MultipleColumns is the first member and so the enum's zero value. That is what m_layoutMode
    /// holds with no initializer, and what LayoutMode reports as its default.
    /// </summary>
    public enum LegendLayoutMode
    {
        MultipleColumns,
        OneColumn,
        Flow,
    }

    public enum LegendLocation 
    {
        Top,
        Left,
        Right,
        Bottom
    }

    /// <summary>
    /// Border and Font are typed by the generic parameters, so code holding a closed type gets the
    /// concrete border and font classes without casts.
    /// </summary>
    public class LegendTemplateProperties<TBorderProperties, TFontProperties> : PropertyChangedBase
        where TBorderProperties : BorderTemplateProperties 
        where TFontProperties : FontTemplateProperties
    {
        /// <summary>
        /// Neither nested object has an initializer, so Border and Font are null until a caller or
        /// subclass assigns them.
        /// </summary>
        private TBorderProperties m_border;
        private TFontProperties m_font;
        private bool m_showAnalysisInLegend = true;
        private bool m_showListDescriptionInLegend = true;
        private bool m_showLegend = true;
        private LegendLayoutMode m_layoutMode;
        private double m_margin = 2;
        private HorizontalAlignment m_alignment = HorizontalAlignment.Stretch;
        private int m_sampleSize = 8;
        private double m_spacing = 4;
        /// <summary>
        /// Starts as NaN, the same value SampleWidth reports as its default. NaN is unequal even to
        /// itself, so code testing for this state must use double.IsNaN rather than ==.
        /// </summary>
        private double m_sampleWidth = double.NaN;
        private bool m_hideForecast;
        private bool m_isReversed;
        private double m_distance;
        private LegendLocation m_location = LegendLocation.Bottom;

        /// <summary>
        /// The Default here is what the manuscript attribute reports; the field itself starts at
        /// the same value.
        /// </summary>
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

        [ManuscriptProperty("Show list description in legend", Default = true)]
        public bool ShowListDescriptionInLegend
        {
            get { return m_showListDescriptionInLegend; }
            set { UpdateProperty(ref m_showListDescriptionInLegend, value); }
        }

        [ManuscriptProperty("Show legend", Default = true)]
        public bool ShowLegend
        {
            get { return m_showLegend; }
            set { UpdateProperty(ref m_showLegend, value); }
        }

        /// <summary>
        /// Assigning Border replaces the whole nested object rather than changing its members.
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

        [ManuscriptProperty("Legend margin", Default = 4d)]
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

        [ManuscriptProperty("Sample size", Default = 10)]
        public int SampleSize
        {
            get { return m_sampleSize; }
            set { UpdateProperty(ref m_sampleSize, value); }
        }
        
        /// <summary>
        /// Shown under the label "Sample length" although the property is named SampleWidth.
        /// </summary>
        [ManuscriptProperty("Sample length", Default = double.NaN)]
        public double SampleWidth
        {
            get { return m_sampleWidth; }
            set { UpdateProperty(ref m_sampleWidth, value); }
        }

        [ManuscriptProperty("Hide forecast", Default = false)]
        public bool HideForecast
        {
            get { return m_hideForecast; }
            set { UpdateProperty(ref m_hideForecast, value); }
        }
        
        [ManuscriptProperty("Show legend items in reverse order", Default = false)]
        public bool IsReversed
        {
            get { return m_isReversed; }
            set { UpdateProperty(ref m_isReversed, value); }
        }

        [ManuscriptProperty("Distance from legend to next element", Default = 0d)]
        public double Distance
        {
            get { return m_distance; }
            set { UpdateProperty(ref m_distance, value); }
        }

        [ManuscriptProperty("Spacing", Default = 6d)]
        public double Spacing
        {
            get { return m_spacing; }
            set { UpdateProperty(ref m_spacing, value); }
        }
    }
}

/*
 * Describes one pane of a time chart: its position and height in the pane stack, main and
 * alternate value axes, graph area, grid lines, subtitle, range painting, ornaments, axis
 * annotations, and default label templates. Settable values go through the inherited
 * UpdateProperty with their own name. The three annotation collections are created once in the
 * constructor and exposed without setters. Both ornament collections receive this pane as their
 * owner. The remaining nested objects start null and must be assigned by callers or subclasses.
 * ChannelId is a plain auto-property, the only settable member here that raises no change
 * notification.
 */
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class PaneProperties : PropertyChangedBase, IPaneProperties
    {
        /// <summary>
        /// Starts at 1.0, the same as the attribute Default.
        /// </summary>
        double m_paneHeight = 1.0;
        /// <summary>
        /// int.MaxValue is both the field start and the attribute Default. A pane keeps it until an
        /// index is assigned.
        /// </summary>
        int m_paneIndex = int.MaxValue;
        ValueAxisProperties m_mainScale;
        ValueAxisProperties m_alternateScale;
        string m_chartInkData;
        GraphAreaProperties m_graphArea;
        RangePaintCollectionProperties m_rangePaint;
        IGridLinesProperties m_verticalGridLines;
        IGridLinesProperties m_verticalValueGridLines;
        bool m_showLegendLabels = false;
        string m_defaultObservationLabelText;
        string m_defaultAxisValueLabelText;
        bool m_defaultAxisValueLabelsIsEnabled = false;
        bool m_defaultAxisAnnotationLabelsIsEnabled = false;
        IExpressionContext m_paneContext;
        SubtitleProperties m_subtitle;

        /// <summary>
        /// Building the collections here means the three get-only properties are never null for the
        /// life of the pane and cannot be swapped. Code that reacts to ornaments or annotations has
        /// to watch the collections' contents, not these properties.
        /// </summary>
        public PaneProperties()
        {
            AxisAnnotationCollection = new AxisAnnotationCollectionProperties();
            // The pane is handed over while its constructor is still running. At this point its
            // scales, graph area, grid lines, subtitle and range paint are all still null.
            OrnamentCollection = new OrnamentCollectionProperties(this);
            OrnamentCollection2 = new OrnamentCollectionProperties(this);
        }

        /// <summary>
        /// Marked PresentationProperty rather than ManuscriptProperty, so it has no label or
        /// default.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext PaneContext
        {
            get { return m_paneContext; }
            set { UpdateProperty(ref m_paneContext, value, nameof(PaneContext)); }
        }

        /// <summary>
        /// Plain auto-property with no UpdateProperty call, so changing it raises no notification.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("Pane index", Default = int.MaxValue)]
        public int PaneIndex
        {
            get { return m_paneIndex; }
            set { UpdateProperty(ref m_paneIndex, value, nameof(PaneIndex)); }
        }

        [ManuscriptProperty("Pane height", Default = 1.0)]
        public double PaneHeight
        {
            get { return m_paneHeight; }
            set { UpdateProperty(ref m_paneHeight, value, nameof(PaneHeight)); }
        }

        /// <summary>
        /// Only this class or a subclass can set it. Nothing in this class assigns it, so it stays
        /// null on a plain PaneProperties.
        /// </summary>
        [ManuscriptNestedProperty]
        public SubtitleProperties Subtitle
        {
            get { return m_subtitle; }
            protected set { UpdateProperty(ref m_subtitle, value, nameof(Subtitle)); }
        }

        /// <summary>
        /// MainScale and AlternateScale share one type and both start null.
        /// </summary>
        [ManuscriptNestedProperty]
        public ValueAxisProperties MainScale
        {
            get { return m_mainScale; }
            set { UpdateProperty(ref m_mainScale, value, nameof(MainScale)); }
        }

        [ManuscriptNestedProperty]
        public ValueAxisProperties AlternateScale
        {
            get { return m_alternateScale; }
            set { UpdateProperty(ref m_alternateScale, value, nameof(AlternateScale)); }
        }

        [ManuscriptNestedProperty]
        public GraphAreaProperties GraphArea
        {
            get { return m_graphArea; }
            set { UpdateProperty(ref m_graphArea, value, nameof(GraphArea)); }
        }

        [ManuscriptProperty("Annotation drawing", Default = "")]
        public string ChartInkData
        {
            get { return m_chartInkData; }
            set { UpdateProperty(ref m_chartInkData, value, nameof(ChartInkData)); }
        }

        [ManuscriptNestedProperty]
        public OrnamentCollectionProperties OrnamentCollection { get; }
        [ManuscriptNestedProperty]
        public OrnamentCollectionProperties OrnamentCollection2 { get; }
        [ManuscriptNestedProperty]
        public AxisAnnotationCollectionProperties AxisAnnotationCollection { get; }

        /// <summary>
        /// Same rule as Subtitle: the setter is protected, and the value stays null unless a
        /// subclass assigns it.
        /// </summary>
        [ManuscriptNestedProperty]
        public RangePaintCollectionProperties RangePaint
        {
            get { return m_rangePaint; }
            protected set { UpdateProperty(ref m_rangePaint, value, nameof(RangePaint)); }
        }

        /// <summary>
        /// Typed by interface, so any IGridLinesProperties implementation can be assigned. Both
        /// grid-line properties start null.
        /// </summary>
        [ManuscriptNestedProperty]
        public IGridLinesProperties VerticalGridLines
        {
            get { return m_verticalGridLines; }
            set { UpdateProperty(ref m_verticalGridLines, value, nameof(VerticalGridLines)); }
        }

        [ManuscriptNestedProperty]
        public IGridLinesProperties VerticalValueGridLines
        {
            get { return m_verticalValueGridLines; }
            set { UpdateProperty(ref m_verticalValueGridLines, value, nameof(VerticalValueGridLines)); }
        }

        [ManuscriptProperty("Show legend labels", Default = false)]
        public bool ShowLegendLabels
        {
            get { return m_showLegendLabels; }
            set { UpdateProperty(ref m_showLegendLabels, value, nameof(ShowLegendLabels)); }
        }

        /// <summary>
        /// The field starts null. The template text appears only in the attribute's Default.
        /// </summary>
        [ManuscriptProperty("Default observation label text", Default = "{s .Date -m -s \" \"}{s .ValueLabel -m -s \" \"}{s .Value}")]
        public string DefaultObservationLabelText
        {
            get { return m_defaultObservationLabelText; }
            set { UpdateProperty(ref m_defaultObservationLabelText, value, nameof(DefaultObservationLabelText)); }
        }

        [ManuscriptProperty("Default axis value label text", Default = "{s .Value}")]
        public string DefaultAxisValueLabelText
        {
            get { return m_defaultAxisValueLabelText; }
            set { UpdateProperty(ref m_defaultAxisValueLabelText, value, nameof(DefaultAxisValueLabelText)); }
        }

        /// <summary>
        /// Both label-default switches start false, matching their attributes.
        /// </summary>
        [ManuscriptProperty("Axis value labels default", Default = false)]
        public bool DefaultAxisValueLabelsIsEnabled
        {
            get { return m_defaultAxisValueLabelsIsEnabled; }
            set { UpdateProperty(ref m_defaultAxisValueLabelsIsEnabled, value, nameof(DefaultAxisValueLabelsIsEnabled)); }
        }

        [ManuscriptProperty("Axis annotation labels default", Default = false)]
        public bool DefaultAxisAnnotationLabelsIsEnabled
        {
            get { return m_defaultAxisAnnotationLabelsIsEnabled; }
            set { UpdateProperty(ref m_defaultAxisAnnotationLabelsIsEnabled, value, nameof(DefaultAxisAnnotationLabelsIsEnabled)); }
        }
    }
}

/*
 * Holds the settings of one chart pane: its position and relative height, two value axes, graph
 * area, grid lines, ornaments, axis annotations, range paint, ink annotation data and default
 * label texts and switches. Every settable value is assigned through UpdateProperty inherited from
 * PropertyChangedBase, except ChannelId, which is a plain auto-property. The Manuscript attributes
 * give each property a label and, for many of them, a declared default. The ornament and axis
 * annotation collections are built in the constructor and never replaced. Eight string properties
 * marked IsSource each name one value property in VariableTargets, pairing that value with a
 * separate source string.
 */
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	[ManuscriptGenerator]
	public class PaneProperties : PropertyChangedBase, IPaneProperties
	{
		private ValueAxisProperties m_mainScale;
		private ValueAxisProperties m_alternateScale;
		private string m_chartInkData;
		private GraphAreaProperties m_graphArea;
		private RangePaintCollectionProperties m_rangePaint;
		private IGridLinesProperties m_verticalGridLines;
		private IGridLinesProperties m_verticalValueGridLines;
		private bool m_showLegendLabels;
		private string m_defaultObservationLabelText;
		private string m_defaultAxisValueLabelText;
		private bool m_defaultAxisValueLabelsIsEnabled;
		private bool m_defaultAxisAnnotationLabelsIsEnabled;
		private IExpressionContext m_paneContext;
		private SubtitleProperties m_subtitle;

		/// <summary>
		/// There is one source string for each value property below that has a Source counterpart,
		/// and each is tied to its target only through the VariableTargets literal on its property.
		/// </summary>
		private string m_paneIndexSource;
		private string m_paneHeightSource;
		private string m_chartInkDataSource;
		private string m_showLegendLabelsSource;
		private string m_defaultObservationLabelTextSource;
		private string m_defaultAxisValueLabelTextSource;
		private string m_defaultAxisValueLabelsIsEnabledSource;
		private string m_defaultAxisAnnotationLabelsIsEnabledSource;

        /// <summary>
        /// These initializers repeat the Default given in the PaneIndex and PaneHeight attributes,
        /// so a new pane already holds its declared defaults; change both places together.
        /// </summary>
        private double m_paneHeight = 1.0;
		private int m_paneIndex = int.MaxValue;

		/// <summary>
		/// The three get-only collections have no setter, so they must be created here. Both
		/// ornament collections receive this pane as their constructor argument, while the axis
		/// annotation collection takes none.
		/// </summary>
		public PaneProperties()
		{
			AxisAnnotationCollection = new AxisAnnotationCollectionProperties();
			OrnamentCollection = new OrnamentCollectionProperties(this);
            OrnamentCollection2 = new OrnamentCollectionProperties(this);
		}

        /// <summary>
        /// Marked PresentationProperty instead of a Manuscript attribute, unlike the other settable
        /// values in this class.
        /// </summary>
        [PresentationProperty]
		public IExpressionContext PaneContext
		{
			get { return m_paneContext; }
            set { UpdateProperty(ref m_paneContext, value); }
		}

		/// <summary>
		/// Assigned directly, without UpdateProperty, so setting it bypasses whatever
		/// UpdateProperty does for the other properties.
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string ChannelId { get; set; }

		[ManuscriptProperty("Pane index", Default = int.MaxValue)]
		public int PaneIndex
		{
			get { return m_paneIndex; }
			set { UpdateProperty(ref m_paneIndex, value); }
		}

		[ManuscriptProperty("Pane height", Default = 1.0)]
		public double PaneHeight
		{
			get { return m_paneHeight; }
			set { UpdateProperty(ref m_paneHeight, value); }
		}

		/// <summary>
		/// Subtitle and RangePaint have protected setters and nothing in this class assigns them,
		/// so they stay null unless a derived class sets them.
		/// </summary>
		[ManuscriptNestedProperty]
		public SubtitleProperties Subtitle
		{
			get { return m_subtitle; }
			protected set { UpdateProperty(ref m_subtitle, value); }
		}

		[ManuscriptNestedProperty]
		public ValueAxisProperties MainScale
		{
			get { return m_mainScale; }
			set { UpdateProperty(ref m_mainScale, value); }
		}

		[ManuscriptNestedProperty]
		public ValueAxisProperties AlternateScale
		{
			get { return m_alternateScale; }
			set { UpdateProperty(ref m_alternateScale, value); }
		}

		[ManuscriptNestedProperty]
		public GraphAreaProperties GraphArea
		{
			get { return m_graphArea; }
			set { UpdateProperty(ref m_graphArea, value); }
		}

		[ManuscriptProperty("Annotation drawing", Default = "")]
		public string ChartInkData
		{
			get { return m_chartInkData; }
			set { UpdateProperty(ref m_chartInkData, value); }
		}

		/// <summary>
		/// These are two separate ornament collections, both created in the constructor with this
		/// pane passed in. Because they are get-only, callers change their contents, never the
		/// instances.
		/// </summary>
		[ManuscriptNestedProperty]
		public OrnamentCollectionProperties OrnamentCollection { get; }
        
        [ManuscriptNestedProperty]
        public OrnamentCollectionProperties OrnamentCollection2 { get; }

		[ManuscriptNestedProperty]
		public AxisAnnotationCollectionProperties AxisAnnotationCollection { get; }

		[ManuscriptNestedProperty]
		public RangePaintCollectionProperties RangePaint
		{
			get { return m_rangePaint; }
			protected set { UpdateProperty(ref m_rangePaint, value); }
		}

		/// <summary>
		/// VerticalGridLines and VerticalValueGridLines are typed as the IGridLinesProperties
		/// interface, unlike the concrete types of the other nested properties, so any
		/// implementation can be assigned.
		/// </summary>
		[ManuscriptNestedProperty]
		public IGridLinesProperties VerticalGridLines
		{
			get { return m_verticalGridLines; }
			set { UpdateProperty(ref m_verticalGridLines, value); }
		}

		[ManuscriptNestedProperty]
		public IGridLinesProperties VerticalValueGridLines
		{
			get { return m_verticalValueGridLines; }
			set { UpdateProperty(ref m_verticalValueGridLines, value); }
		}

		[ManuscriptProperty("Show legend labels", Default = false)]
		public bool ShowLegendLabels
		{
			get { return m_showLegendLabels; }
			set { UpdateProperty(ref m_showLegendLabels, value); }
		}

		/// <summary>
		/// The attribute Default is a dynamic-text template, but the field has no initializer, so
		/// the getter returns null until a value is assigned.
		/// </summary>
		[ManuscriptProperty("Default observation label text", Default = "{s .Date -m -s \" \"}{s .ValueLabel -m -s \" \"}{s .Value}")]
		public string DefaultObservationLabelText
		{
			get { return m_defaultObservationLabelText; }
			set { UpdateProperty(ref m_defaultObservationLabelText, value); }
		}

		[ManuscriptProperty("Default axis value label text", Default = "{s .Value}")]
		public string DefaultAxisValueLabelText
		{
			get { return m_defaultAxisValueLabelText; }
			set { UpdateProperty(ref m_defaultAxisValueLabelText, value); }
		}

		[ManuscriptProperty("Axis value labels default", Default = false)]
		public bool DefaultAxisValueLabelsIsEnabled
		{
			get { return m_defaultAxisValueLabelsIsEnabled; }
			set { UpdateProperty(ref m_defaultAxisValueLabelsIsEnabled, value); }
		}

		[ManuscriptProperty("Axis annotation labels default", Default = false)]
		public bool DefaultAxisAnnotationLabelsIsEnabled
		{
			get { return m_defaultAxisAnnotationLabelsIsEnabled; }
			set { UpdateProperty(ref m_defaultAxisAnnotationLabelsIsEnabled, value); }
		}

		/// <summary>
		/// The VariableTargets entries are string literals rather than nameof, so renaming a target
		/// property such as PaneIndex requires editing the matching literal here and in the
		/// properties below.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "PaneIndex" })]
		public string PaneIndexSource
		{
			get { return m_paneIndexSource; }
			set { UpdateProperty(ref m_paneIndexSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "PaneHeight" })]
		public string PaneHeightSource
		{
			get { return m_paneHeightSource; }
			set { UpdateProperty(ref m_paneHeightSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ChartInkData" })]
		public string ChartInkDataSource
		{
			get { return m_chartInkDataSource; }
			set { UpdateProperty(ref m_chartInkDataSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ShowLegendLabels" })]
		public string ShowLegendLabelsSource
		{
			get { return m_showLegendLabelsSource; }
			set { UpdateProperty(ref m_showLegendLabelsSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DefaultObservationLabelText" })]
		public string DefaultObservationLabelTextSource
		{
			get { return m_defaultObservationLabelTextSource; }
			set { UpdateProperty(ref m_defaultObservationLabelTextSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DefaultAxisValueLabelText" })]
		public string DefaultAxisValueLabelTextSource
		{
			get { return m_defaultAxisValueLabelTextSource; }
			set { UpdateProperty(ref m_defaultAxisValueLabelTextSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DefaultAxisValueLabelsIsEnabled" })]
		public string DefaultAxisValueLabelsIsEnabledSource
		{
			get { return m_defaultAxisValueLabelsIsEnabledSource; }
			set { UpdateProperty(ref m_defaultAxisValueLabelsIsEnabledSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DefaultAxisAnnotationLabelsIsEnabled" })]
		public string DefaultAxisAnnotationLabelsIsEnabledSource
		{
			get { return m_defaultAxisAnnotationLabelsIsEnabledSource; }
			set { UpdateProperty(ref m_defaultAxisAnnotationLabelsIsEnabledSource, value); }
		}
	}
}

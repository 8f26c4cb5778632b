/*
 * Holds the settings of a time chart as a property bag. These include scalar values such as
 * margins, colours, fonts, locale and label templates; nested settings objects for axes, titles,
 * legend, panes and templates; and a string "source" companion for many of the scalar values. Most
 * setters pass their backing field by reference to the base class's UpdateProperty, while a few
 * auto-properties and getter-only collections do not. The constructor creates the collections and
 * two grid-line adapters, but the nested axis, title, legend and template objects stay null until
 * something assigns them through their protected setters. The adapters and ShowLegendLabels read
 * those nested objects on every access, so HorizontalScale, HorizontalValueScale and Legend must
 * be assigned before those members are read.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// Generic over the pane settings type so that Panes holds TPaneProperties items, and the two
    /// nested grid-line adapters are typed against the same closed generic so they can hold a back
    /// reference to this instance.
    /// </summary>
    [ManuscriptGenerator]
    public class TimeChartProperties<TPaneProperties> : VariableProperties, IPaneProperties
        where TPaneProperties : PaneProperties
    {
        #region Public Constructors

        /// <summary>
        /// Creates only the objects with no public way to be replaced and the adapters that need a
        /// back reference. HorizontalScale, the value scales, titles, Legend, Panes, RangePaint and
        /// every template are left null here, so reading them right after construction yields null.
        /// </summary>
        public TimeChartProperties()
        {
            // Both adapters keep a reference to this instance and resolve their axis on each read.
            // They therefore stay valid when HorizontalScale or HorizontalValueScale is replaced
            // later. Creating them before those axes exist is fine because nothing is read during
            // construction.
            VerticalGridLines = new InternalTimeAxisGridLinesProperties(this);
            VerticalValueGridLines = new InternalValueAxisGridLinesProperties(this);

            // Channels is an auto-property. Only this class or a derived one can replace the
            // collection, and replacing it raises no change notification because its setter does
            // not go through UpdateProperty.
            Channels = new ObservableCollection<TimeChartGraphGroupProperties>();
            AxisAnnotationCollection = new AxisAnnotationCollectionProperties();

            // Both ornament collections receive this instance as their owner. Being getter-only,
            // each keeps this same instance for the lifetime of the object.
            OrnamentCollection = new OrnamentCollectionProperties(this);
            OrnamentCollection2 = new OrnamentCollectionProperties(this);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Has no setter and always returns null, so this chart-level object never reports a
        /// channel identifier.
        /// </summary>
        public string ChannelId
        {
            get { return null; }
        }

        /// <summary>
        /// Unlike most values here, it carries no Manuscript attribute and has no matching Source
        /// property. It is still stored through UpdateProperty.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext PaneContext
        {
            get { return m_paneContext; }
            set { UpdateProperty(ref m_paneContext, value); }
        }

        /// <summary>
        /// The attribute default 0 matches the zero-initialised field. PaneIndexSource names this
        /// property as its variable target.
        /// </summary>
        [ManuscriptProperty("Pane index", Default = 0)]
        public int PaneIndex
        {
            get { return m_paneIndex; }
            set { UpdateProperty(ref m_paneIndex, value); }
        }

        /// <summary>
        /// The field initialiser repeats the attribute default of 1.0. The two must be edited
        /// together to stay in agreement.
        /// </summary>
        [ManuscriptProperty("Pane height", Default = 1.0)]
        public double PaneHeight
        {
            get { return m_paneHeight; }
            set { UpdateProperty(ref m_paneHeight, value); }
        }

        /// <summary>
        /// Typed as GradientColor, with its field starting at GradientColor.Default. The mirror
        /// attribute refers by name to BackgroundColor, which keeps its own separate field and is
        /// not written by this setter.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "White")]
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get { return m_background; }
            set { UpdateProperty(ref m_background, value); }
        }

        /// <summary>
        /// Marked ReadOnly in its attribute but still has a public setter. Its field starts at
        /// Colors.White, matching the attribute default.
        /// </summary>
        [ManuscriptProperty("Background color", Default = "White", ReadOnly = true)]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value); }
        }

        [ManuscriptProperty("Border color", Default = "Black")]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value); }
        }

        /// <summary>
        /// The field creates an Arial FontFamily so that a fresh object matches the attribute
        /// default without any load step.
        /// </summary>
        [ManuscriptProperty("Chart font", Default = "Arial")]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily DefaultFontFamily 
        {
            get { return m_defaultFontFamily; }
            set { UpdateProperty(ref m_defaultFontFamily, value); }
        }

        /// <summary>
        /// The field initialiser repeats the attribute default of 0.1. The group margin below gets
        /// its 0.0 default from the zero-initialised field instead.
        /// </summary>
        [ManuscriptProperty("Default graph margin", Default = 0.1)]
        public double DefaultGraphMargin
        {
            get { return m_defaultGraphMargin; }
            set { UpdateProperty(ref m_defaultGraphMargin, value); }
        }

        [ManuscriptProperty("Default group margin", Default = 0.0)]
        public double DefaultGroupMargin
        {
            get { return m_defaultGroupMargin; }
            set { UpdateProperty(ref m_defaultGroupMargin, value); }
        }

        /// <summary>
        /// Border width and rounding default to 0.0 and false purely through field
        /// zero-initialisation. BorderPadding's 8.0 comes from an explicit field initialiser.
        /// </summary>
        [ManuscriptProperty("Border width", Default = 0.0)]
        public double BorderWidth
        {
            get { return m_borderWidth; }
            set { UpdateProperty(ref m_borderWidth, value); }
        }

        [ManuscriptProperty("Rounded corners on border", Default = false)]
        public bool BorderRounding
        {
            get { return m_borderRounding; }
            set { UpdateProperty(ref m_borderRounding, value); }
        }

        [ManuscriptProperty("Margin between the border and chart.", Default = 8.0)]
        public double BorderPadding
        {
            get { return m_borderPadding; }
            set { UpdateProperty(ref m_borderPadding, value); }
        }

        /// <summary>
        /// Both minimum indentations default to 0.0 from zero-initialised fields, matching their
        /// attribute defaults.
        /// </summary>
        [ManuscriptProperty("Minimum indentation left", Default = 0.0)]
        public double MinimumIndentationLeft
        {
            get { return m_minimumIndentationLeft; }
            set { UpdateProperty(ref m_minimumIndentationLeft, value); }
        }

        [ManuscriptProperty("Minimum indentation right", Default = 0.0)]
        public double MinimumIndentationRight
        {
            get { return m_minimumIndentationRight; }
            set { UpdateProperty(ref m_minimumIndentationRight, value); }
        }

        /// <summary>
        /// Uses a dedicated channels attribute rather than a nested-property attribute. It holds
        /// TimeChartGraphGroupProperties items and starts as an empty collection.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<TimeChartGraphGroupProperties> Channels { get; protected set; }

        /// <summary>
        /// Read on every access by the VerticalGridLines adapter. While this is null, reading that
        /// adapter's MajorGridLines or MinorGridLines throws a NullReferenceException.
        /// </summary>
        [ManuscriptNestedProperty]
        public TimeAxisProperties HorizontalScale
        {
            get { return m_horizontalScale; }
            protected set { UpdateProperty(ref m_horizontalScale, value); }
        }

        /// <summary>
        /// Read on every access by the VerticalValueGridLines adapter, so it must be assigned
        /// before that adapter's grid lines are read.
        /// </summary>
        [ManuscriptNestedProperty]
        public ValueAxisProperties HorizontalValueScale
        {
            get { return m_horizontalValueScale; }
            protected set { UpdateProperty(ref m_horizontalValueScale, value); }
        }

        /// <summary>
        /// MainScale and AlternateScale are both ValueAxisProperties that start null. Nothing in
        /// this class reads them, so they are only stored and notified through UpdateProperty.
        /// </summary>
        [ManuscriptNestedProperty]
        public ValueAxisProperties MainScale
        {
            get { return m_mainScale; }
            protected set { UpdateProperty(ref m_mainScale, value); }
        }

        [ManuscriptNestedProperty]
        public ValueAxisProperties AlternateScale
        {
            get { return m_alternateScale; }
            protected set { UpdateProperty(ref m_alternateScale, value); }
        }

        [ManuscriptNestedProperty]
        public MainTitleProperties MainTitle
        {
            get { return m_mainTitle; }
            protected set { UpdateProperty(ref m_mainTitle, value); }
        }

        [ManuscriptNestedProperty]
        public SubtitleProperties Subtitle
        {
            get { return m_subtitle; }
            protected set { UpdateProperty(ref m_subtitle, value); }
        }

        /// <summary>
        /// Does not use UpdateProperty because it must move the PropertyChanged subscription from
        /// the old legend to the new one and raise two names.
        /// </summary>
        [ManuscriptNestedProperty]
        public LegendProperties Legend
        {
            get { return m_legend; }
            protected set
            {
                // Assigning the current legend again does nothing, so no subscription is
                // duplicated and no notification is raised.
                if (m_legend != value)
                {
                    // Unsubscribing first stops the replaced legend from forwarding
                    // ShowLegendLabels changes into this object and releases its reference to this
                    // object's handler.
                    if (m_legend != null)
                        m_legend.PropertyChanged -= HandleLegendPropertyChanged;

                    m_legend = value;

                    // Null is accepted. The old legend is detached and nothing is subscribed, but
                    // ShowLegendLabels then throws on access until a legend is set again.
                    if (m_legend != null)
                        m_legend.PropertyChanged += HandleLegendPropertyChanged;

                    // Both names are raised because ShowLegendLabels is derived from the legend.
                    // Swapping a legend whose flag is false for one whose flag is true changes
                    // ShowLegendLabels without any call to its setter.
                    OnPropertyChanged("Legend");
                    OnPropertyChanged("ShowLegendLabels");
                }
            }
        }

        /// <summary>
        /// Re-raises only the ShowLegendLabels change from the subscribed legend. All other legend
        /// property changes stay on the legend and are not re-raised by this object.
        /// </summary>
        private void HandleLegendPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ShowLegendLabels")
                OnPropertyChanged("ShowLegendLabels");
        }

        [ManuscriptNestedProperty]
        public GraphAreaProperties GraphArea
        {
            get { return m_graphArea; }
            protected set { UpdateProperty(ref m_graphArea, value); }
        }

        [ManuscriptNestedProperty]
        public CopyrightProperties Copyright
        {
            get { return m_copyright; }
            protected set { UpdateProperty(ref m_copyright, value); }
        }

        [ManuscriptNestedProperty]
        public ToolTipStyleProperties ToolTipStyle
        {
            get { return m_toolTipStyle; }
            protected set { UpdateProperty(ref m_toolTipStyle, value); }
        }

        /// <summary>
        /// The text box, line and arrow ornament templates each have their own
        /// TemplateOrnamentProperties slot. All start null until assigned.
        /// </summary>
        [ManuscriptNestedProperty]
        public TemplateOrnamentProperties TemplateTextBoxOrnamentProperties
        {
            get { return m_templateTextBoxOrnamentProperties; }
            protected set { UpdateProperty(ref m_templateTextBoxOrnamentProperties, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateOrnamentProperties TemplateLineOrnamentProperties
        {
            get { return m_templateLineOrnamentProperties; }
            protected set { UpdateProperty(ref m_templateLineOrnamentProperties, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateOrnamentProperties TemplateArrowOrnamentProperties
        {
            get { return m_templateArrowOrnamentProperties; }
            protected set { UpdateProperty(ref m_templateArrowOrnamentProperties, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateAxisAnnotationProperties TemplateLineAxisAnnotationProperties
        {
            get { return m_templateLineAxisAnnotationProperties; }
            protected set { UpdateProperty(ref m_templateLineAxisAnnotationProperties, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateAxisAnnotationValueLabelProperties TemplateAxisAnnotationValueLabelProperties
        {
            get { return m_templateAxisAnnotationValueLabelProperties; }
            protected set { UpdateProperty(ref m_templateAxisAnnotationValueLabelProperties, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateObservationLabelProperties TemplateObservationLabelProperties
        {
            get { return m_templateObservationLabelProperties; }
            protected set { UpdateProperty(ref m_templateObservationLabelProperties, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateRangePaintProperties TemplateRangePaintProperties
        {
            get { return m_templateRangePaintProperties; }
            protected set { UpdateProperty(ref m_templateRangePaintProperties, value); }
        }

        /// <summary>
        /// Eight graph templates are exposed as numbered properties, each with its own field and
        /// protected setter, rather than as a collection. Adding another means adding both a
        /// property and a field.
        /// </summary>
        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties1
        {
            get { return m_templateGraphProperties1; }
            protected set { UpdateProperty(ref m_templateGraphProperties1, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties2
        {
            get { return m_templateGraphProperties2; }
            protected set { UpdateProperty(ref m_templateGraphProperties2, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties3
        {
            get { return m_templateGraphProperties3; }
            protected set { UpdateProperty(ref m_templateGraphProperties3, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties4
        {
            get { return m_templateGraphProperties4; }
            protected set { UpdateProperty(ref m_templateGraphProperties4, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties5
        {
            get { return m_templateGraphProperties5; }
            protected set { UpdateProperty(ref m_templateGraphProperties5, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties6
        {
            get { return m_templateGraphProperties6; }
            protected set { UpdateProperty(ref m_templateGraphProperties6, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties7
        {
            get { return m_templateGraphProperties7; }
            protected set { UpdateProperty(ref m_templateGraphProperties7, value); }
        }

        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties8
        {
            get { return m_templateGraphProperties8; }
            protected set { UpdateProperty(ref m_templateGraphProperties8, value); }
        }

        /// <summary>
        /// The field has no initialiser, so this returns null until a value is assigned.
        /// </summary>
        [ManuscriptProperty("Annotation drawing", Default = "")]
        public string ChartInkData
        {
            get { return m_chartInkData; }
            set { UpdateProperty(ref m_chartInkData, value); }
        }

        /// <summary>
        /// Getter-only and assigned in the constructor, so the collection instance cannot be
        /// swapped. Only its contents can change.
        /// </summary>
        [ManuscriptNestedProperty]
        public OrnamentCollectionProperties OrnamentCollection { get; }

        [ManuscriptNestedProperty]
        public OrnamentCollectionProperties OrnamentCollection2 { get; }

        /// <summary>
        /// Created in the constructor without an owner reference, unlike the two ornament
        /// collections.
        /// </summary>
        [ManuscriptNestedProperty]
        public AxisAnnotationCollectionProperties AxisAnnotationCollection { get; }

        /// <summary>
        /// Starts null, like the other nested settings with protected setters.
        /// </summary>
        [ManuscriptNestedProperty]
        public RangePaintCollectionProperties RangePaint
        {
            get { return m_rangePaint; }
            protected set { UpdateProperty(ref m_rangePaint, value); }
        }

        // For back compatibility only, do not serialize
        private sealed class InternalTimeAxisGridLinesProperties : IGridLinesProperties
        {
            /// <summary>
            /// The only state the adapter holds. Every read goes through the owner's current
            /// HorizontalScale, so the adapter never caches an axis.
            /// </summary>
            private readonly TimeChartProperties<TPaneProperties> m_chartProperties;

            public InternalTimeAxisGridLinesProperties(TimeChartProperties<TPaneProperties> chartProperties)
            {
                m_chartProperties = chartProperties;
            }

            /// <summary>
            /// The getter returns the time axis's major grid lines. The setter discards its value,
            /// so assignments through IGridLinesProperties have no effect on the chart.
            /// </summary>
            public MajorGridLinesProperties MajorGridLines
            {
                get { return m_chartProperties.HorizontalScale.GridLines; }
                set { }
            }

            /// <summary>
            /// Returns the time axis's minor grid lines. Assignments are discarded in the same way.
            /// </summary>
            public MinorGridLinesProperties MinorGridLines
            {
                get { return m_chartProperties.HorizontalScale.MinorGridLines; }
                set { }
            }

            /// <summary>
            /// Explicit event with empty accessors. Subscriptions are accepted and dropped, so
            /// listeners on this adapter never receive change notifications and must watch the axis
            /// itself.
            /// </summary>
            event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
            {
                add { }
                remove { }
            }
        }

        // For back compatibility only, do not serialize
        private sealed class InternalValueAxisGridLinesProperties : IGridLinesProperties
        {
            /// <summary>
            /// Back reference to the owning chart settings. The adapter reads HorizontalValueScale
            /// through it on each access.
            /// </summary>
            private readonly TimeChartProperties<TPaneProperties> m_chartProperties;

            public InternalValueAxisGridLinesProperties(TimeChartProperties<TPaneProperties> chartProperties)
            {
                m_chartProperties = chartProperties;
            }

            /// <summary>
            /// Returns the horizontal value axis's major grid lines. The setter ignores its value.
            /// </summary>
            public MajorGridLinesProperties MajorGridLines
            {
                get { return m_chartProperties.HorizontalValueScale.GridLines; }
                set { }
            }

            /// <summary>
            /// Returns the horizontal value axis's minor grid lines. The setter ignores its value.
            /// </summary>
            public MinorGridLinesProperties MinorGridLines
            {
                get { return m_chartProperties.HorizontalValueScale.MinorGridLines; }
                set { }
            }

            /// <summary>
            /// Empty accessors, as in the time-axis adapter. No notification ever reaches a
            /// subscriber.
            /// </summary>
            event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
            {
                add { }
                remove { }
            }
        }

        /// <summary>
        /// Gets the grid lines properties.
        /// </summary>
        public IGridLinesProperties VerticalGridLines { get; }

        /// <summary>
        /// Getter-only. It is set once in the constructor to the adapter over HorizontalValueScale.
        /// </summary>
        public IGridLinesProperties VerticalValueGridLines { get; }

        /// <summary>
        /// Stores nothing itself. Both accessors forward to Legend, so Legend must be set first.
        /// Change notifications for this name come from the Legend setter and the relay handler,
        /// not from this setter.
        /// </summary>
        public bool ShowLegendLabels
        {
            get { return Legend.ShowLegendLabels; }
            set { Legend.ShowLegendLabels = value; }
        }

        /// <summary>
        /// The field initialiser holds the same template string as this attribute default. The
        /// escaped quotes are part of the stored value.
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

        [ManuscriptProperty("Default horizontal axis value label text", Default = "{s .Value}")]
        public string DefaultHorizontalAxisValueLabelText
        {
            get { return m_defaultHorizontalAxisValueLabelText; }
            set { UpdateProperty(ref m_defaultHorizontalAxisValueLabelText, value); }
        }

        /// <summary>
        /// The getter normalises the field, so it never returns null even though the field starts
        /// null.
        /// </summary>
        [ManuscriptProperty("Chart formatting locale name", Default = "")]
        public string LocaleName
        {
            get
            {
                // Null or empty is written back as an empty string directly, not through
                // UpdateProperty, so no change notification is raised. A freshly built object
                // returns an empty string on the first read, and the field holds it from then on.
                if (string.IsNullOrEmpty(m_localeName))
                {
                    m_localeName = "";
                }
                return m_localeName;
            }
            set { UpdateProperty(ref m_localeName, value); }
        }

        /// <summary>
        /// The designator defaults are repeated in the field initialisers below, so the attribute
        /// and field must change together.
        /// </summary>
        [ManuscriptProperty("Text used to designate chart plotted against right axis", Default = ", rhs")]
        public string RightAxisDesignator
        {
            get { return m_rightAxisDesignator; }
            set { UpdateProperty(ref m_rightAxisDesignator, value); }
        }

        [ManuscriptProperty("Text used to designate chart plotted against left axis", Default = ", lhs")]
        public string LeftAxisDesignator
        {
            get { return m_leftAxisDesignator; }
            set { UpdateProperty(ref m_leftAxisDesignator, value); }
        }

        /// <summary>
        /// Defaults to false through the zero-initialised field, matching the attribute.
        /// </summary>
        [ManuscriptProperty("Determines whether we should use thousand separators or not", Default = false)]
        public bool ThousandSeparator
        {
            get { return m_thousandSeparator; }
            set { UpdateProperty(ref m_thousandSeparator, value); }
        }

        /// <summary>
        /// Has no attribute default. The field starts at the enum's zero value.
        /// </summary>
        [ManuscriptProperty("Unit for chart size")]
        public ChartSizeUnit Unit
        {
            get { return m_unit; }
            set { UpdateProperty(ref m_unit, value); }
        }

        /// <summary>
        /// Backed by m_userSizeInUnit despite the differing name. The field starts as a Size of 0
        /// by 0.
        /// </summary>
        [ManuscriptProperty("Presentation size in unit")]
        public Size PresentationSizeInUnit
        {
            get { return m_userSizeInUnit; }
            set { UpdateProperty(ref m_userSizeInUnit, value); }
        }

        /// <summary>
        /// Typed by the class's TPaneProperties parameter and null until assigned through the
        /// protected setter.
        /// </summary>
        [ManuscriptNestedProperty]
        public PaneCollectionProperties<TPaneProperties> Panes
        {
            get { return m_panes; }
            protected set { UpdateProperty(ref m_panes, value); }
        }

        /// <summary>
        /// The field initialiser repeats the attribute default of 4.0.
        /// </summary>
        [ManuscriptProperty("Pane margin", Default = 4.0)]
        public double PaneMargin
        {
            get { return m_paneMargin; }
            set { UpdateProperty(ref m_paneMargin, value); }
        }

        /// <summary>
        /// Both name-settings properties are auto-properties, so replacing them raises no change
        /// notification from this class.
        /// </summary>
        [ManuscriptNestedProperty]
        public LocalizedFrequencyNameProperties FrequencyNameProperties { get; protected set; }

        [ManuscriptNestedProperty]
        public MagnitudeNameProperties MagnitudeNameProperties { get; protected set; }

        /// <summary>
        /// Defaults to true through its field initialiser, matching the attribute.
        /// </summary>
        [ManuscriptProperty("Include series automatically", Default = true)]
        public bool IncludeSeriesAutomatically
        {
            get { return m_includeSeriesAutomatically; }
            set { UpdateProperty(ref m_includeSeriesAutomatically, value); }
        }

        [ManuscriptProperty("Default legend text", Default = "{s .GraphText}")]
        public string DefaultLegendText
        {
            get { return m_defaultLegendText; }
            set { UpdateProperty(ref m_defaultLegendText, value); }
        }

        [ManuscriptProperty("Axis value labels default", Default = false)]
        public bool DefaultAxisValueLabelsIsEnabled
        {
            get { return m_defaultAxisValueLabelsIsEnabled; }
            set { UpdateProperty(ref m_defaultAxisValueLabelsIsEnabled, value); }
        }

        [ManuscriptProperty("Axis value labels default", Default = false)]
        public bool DefaultHorizontalAxisValueLabelsIsEnabled
        {
            get { return m_defaultHorizontalAxisValueLabelsIsEnabled; }
            set { UpdateProperty(ref m_defaultHorizontalAxisValueLabelsIsEnabled, value); }
        }

        [ManuscriptProperty("Axis annotation labels default", Default = false)]
        public bool DefaultAxisAnnotationLabelsIsEnabled
        {
            get { return m_defaultAxisAnnotationLabelsIsEnabled; }
            set { UpdateProperty(ref m_defaultAxisAnnotationLabelsIsEnabled, value); }
        }

        /// <summary>
        /// Like PaneContext, it carries a PresentationProperty attribute and has no Source
        /// companion.
        /// </summary>
        [PresentationProperty]
        public SeriesCalendar Calendar
        {
            get { return m_calendar; }
            set { UpdateProperty(ref m_calendar, value); }
        }

        /// <summary>
        /// Each Source string names exactly one target property through nameof, so renaming the
        /// target updates the attribute at compile time. A string literal here would stop matching
        /// silently after a rename.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(PaneIndex) })]
        public string PaneIndexSource
        {
            get { return m_paneIndexSource; }
            set { UpdateProperty(ref m_paneIndexSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(PaneHeight) })]
        public string PaneHeightSource
        {
            get { return m_paneHeightSource; }
            set { UpdateProperty(ref m_paneHeightSource, value); }
        }

        /// <summary>
        /// Targets Background, the GradientColor property, not BackgroundColor.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Background) })]
        public string BackgroundSource
        {
            get { return m_backgroundSource; }
            set { UpdateProperty(ref m_backgroundSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderColor) })]
        public string BorderColorSource
        {
            get { return m_borderColorSource; }
            set { UpdateProperty(ref m_borderColorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultFontFamily) })]
        public string DefaultFontFamilySource
        {
            get { return m_defaultFontFamilySource; }
            set { UpdateProperty(ref m_defaultFontFamilySource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultGraphMargin) })]
        public string DefaultGraphMarginSource
        {
            get { return m_defaultGraphMarginSource; }
            set { UpdateProperty(ref m_defaultGraphMarginSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultGroupMargin) })]
        public string DefaultGroupMarginSource
        {
            get { return m_defaultGroupMarginSource; }
            set { UpdateProperty(ref m_defaultGroupMarginSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderWidth) })]
        public string BorderWidthSource
        {
            get { return m_borderWidthSource; }
            set { UpdateProperty(ref m_borderWidthSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderRounding) })]
        public string BorderRoundingSource
        {
            get { return m_borderRoundingSource; }
            set { UpdateProperty(ref m_borderRoundingSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderPadding) })]
        public string BorderPaddingSource
        {
            get { return m_borderPaddingSource; }
            set { UpdateProperty(ref m_borderPaddingSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MinimumIndentationLeft) })]
        public string MinimumIndentationLeftSource
        {
            get { return m_minimumIndentationLeftSource; }
            set { UpdateProperty(ref m_minimumIndentationLeftSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MinimumIndentationRight) })]
        public string MinimumIndentationRightSource
        {
            get { return m_minimumIndentationRightSource; }
            set { UpdateProperty(ref m_minimumIndentationRightSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ChartInkData) })]
        public string ChartInkDataSource
        {
            get { return m_chartInkDataSource; }
            set { UpdateProperty(ref m_chartInkDataSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultObservationLabelText) })]
        public string DefaultObservationLabelTextSource
        {
            get { return m_defaultObservationLabelTextSource; }
            set { UpdateProperty(ref m_defaultObservationLabelTextSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultAxisValueLabelText) })]
        public string DefaultAxisValueLabelTextSource
        {
            get { return m_defaultAxisValueLabelTextSource; }
            set { UpdateProperty(ref m_defaultAxisValueLabelTextSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultHorizontalAxisValueLabelText) })]
        public string DefaultHorizontalAxisValueLabelTextSource
        {
            get { return m_defaultHorizontalAxisValueLabelTextSource; }
            set { UpdateProperty(ref m_defaultHorizontalAxisValueLabelTextSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LocaleName) })]
        public string LocaleNameSource
        {
            get { return m_localeNameSource; }
            set { UpdateProperty(ref m_localeNameSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(RightAxisDesignator) })]
        public string RightAxisDesignatorSource
        {
            get { return m_rightAxisDesignatorSource; }
            set { UpdateProperty(ref m_rightAxisDesignatorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LeftAxisDesignator) })]
        public string LeftAxisDesignatorSource
        {
            get { return m_leftAxisDesignatorSource; }
            set { UpdateProperty(ref m_leftAxisDesignatorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ThousandSeparator) })]
        public string ThousandSeparatorSource
        {
            get { return m_thousandSeparatorSource; }
            set { UpdateProperty(ref m_thousandSeparatorSource, value); }
        }

        /// <summary>
        /// Targets Unit. The size source below targets the PresentationSizeInUnit property by its
        /// public name, not by its m_userSizeInUnit field.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Unit) })]
        public string UnitSource
        {
            get { return m_unitSource; }
            set { UpdateProperty(ref m_unitSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(PresentationSizeInUnit) })]
        public string PresentationSizeInUnitSource
        {
            get { return m_presentationSizeInUnitSource; }
            set { UpdateProperty(ref m_presentationSizeInUnitSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(PaneMargin) })]
        public string PaneMarginSource
        {
            get { return m_paneMarginSource; }
            set { UpdateProperty(ref m_paneMarginSource, value); }
        }

        /// <summary>
        /// These remaining sources follow the same one-target pattern. Their fields start null, as
        /// none has an initialiser.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IncludeSeriesAutomatically) })]
        public string IncludeSeriesAutomaticallySource
        {
            get { return m_includeSeriesAutomaticallySource; }
            set { UpdateProperty(ref m_includeSeriesAutomaticallySource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultLegendText) })]
        public string DefaultLegendTextSource
        {
            get { return m_defaultLegendTextSource; }
            set { UpdateProperty(ref m_defaultLegendTextSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultAxisValueLabelsIsEnabled) })]
        public string DefaultAxisValueLabelsIsEnabledSource
        {
            get { return m_defaultAxisValueLabelsIsEnabledSource; }
            set { UpdateProperty(ref m_defaultAxisValueLabelsIsEnabledSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultHorizontalAxisValueLabelsIsEnabled) })]
        public string DefaultHorizontalAxisValueLabelsIsEnabledSource
        {
            get { return m_defaultHorizontalAxisValueLabelsIsEnabledSource; }
            set { UpdateProperty(ref m_defaultHorizontalAxisValueLabelsIsEnabledSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultAxisAnnotationLabelsIsEnabled) })]
        public string DefaultAxisAnnotationLabelsIsEnabledSource
        {
            get { return m_defaultAxisAnnotationLabelsIsEnabledSource; }
            set { UpdateProperty(ref m_defaultAxisAnnotationLabelsIsEnabledSource, value); }
        }

        #endregion

        #region Private Data

        /// <summary>
        /// Fields without initialisers start at their type default: 0, false or null. The colour,
        /// font, margin, padding, designator, pane and label-text initialisers repeat the matching
        /// attribute Default.
        /// </summary>
        private double m_defaultGroupMargin;

        private Color m_borderColor = Colors.Black;
        private FontFamily m_defaultFontFamily = new FontFamily("Arial");
        private double m_defaultGraphMargin = 0.1;
        private string m_chartInkData;
        private TimeAxisProperties m_horizontalScale;
        private ValueAxisProperties m_horizontalValueScale;
        private ValueAxisProperties m_mainScale;
        private ValueAxisProperties m_alternateScale;
        private MainTitleProperties m_mainTitle;
        private SubtitleProperties m_subtitle;
        /// <summary>
        /// Written only by the Legend setter, which keeps the PropertyChanged subscription attached
        /// to whatever this field holds.
        /// </summary>
        private LegendProperties m_legend;
        private CopyrightProperties m_copyright;
        private ToolTipStyleProperties m_toolTipStyle;
        private GraphAreaProperties m_graphArea;
        private double m_borderWidth;
        private bool m_borderRounding;
        private double m_borderPadding = 8.0;
        private TemplateOrnamentProperties m_templateTextBoxOrnamentProperties;
        private TemplateOrnamentProperties m_templateLineOrnamentProperties;
        private TemplateOrnamentProperties m_templateArrowOrnamentProperties;
        private TemplateAxisAnnotationProperties m_templateLineAxisAnnotationProperties;
        private TemplateObservationLabelProperties m_templateObservationLabelProperties;
        private TemplateRangePaintProperties m_templateRangePaintProperties;
        private RangePaintCollectionProperties m_rangePaint;
        private TemplateAxisAnnotationValueLabelProperties m_templateAxisAnnotationValueLabelProperties;
        /// <summary>
        /// Also written by the LocaleName getter, which replaces null with an empty string.
        /// </summary>
        private string m_localeName;
        private string m_rightAxisDesignator = ", rhs";
        private string m_leftAxisDesignator = ", lhs";
        private bool m_thousandSeparator;
        private TemplateGraphProperties m_templateGraphProperties1;
        private TemplateGraphProperties m_templateGraphProperties2;
        private TemplateGraphProperties m_templateGraphProperties3;
        private TemplateGraphProperties m_templateGraphProperties4;
        private TemplateGraphProperties m_templateGraphProperties5;
        private TemplateGraphProperties m_templateGraphProperties6;
        private TemplateGraphProperties m_templateGraphProperties7;
        private TemplateGraphProperties m_templateGraphProperties8;
        private PaneCollectionProperties<TPaneProperties> m_panes;
        private int m_paneIndex;
        private double m_paneHeight = 1.0;
        private double m_paneMargin = 4.0;
        private IExpressionContext m_paneContext;
        private bool m_includeSeriesAutomatically = true;
        private string m_defaultObservationLabelText = "{s .Date -m -s \" \"}{s .ValueLabel -m -s \" \"}{s .Value}";
        private string m_defaultLegendText;
        private string m_defaultAxisValueLabelText = "{s .Value}";
        private bool m_defaultAxisValueLabelsIsEnabled;
        private string m_defaultHorizontalAxisValueLabelText = "{s .Value}";
        private bool m_defaultHorizontalAxisValueLabelsIsEnabled;
        private bool m_defaultAxisAnnotationLabelsIsEnabled;
        private double m_minimumIndentationLeft;
        private double m_minimumIndentationRight;
        /// <summary>
        /// Starts at GradientColor.Default and is separate from m_backgroundColor, which starts at
        /// white.
        /// </summary>
        private GradientColor m_background = GradientColor.Default;
        private Color m_backgroundColor = Colors.White;
        private ChartSizeUnit m_unit;
        /// <summary>
        /// Backs PresentationSizeInUnit.
        /// </summary>
        private Size m_userSizeInUnit;
        private SeriesCalendar m_calendar;

        // Variable sources
        private string m_paneIndexSource;
        /// <summary>
        /// All source fields start null and are changed only through their properties'
        /// UpdateProperty calls.
        /// </summary>
        private string m_paneHeightSource;
        private string m_backgroundSource;
        private string m_borderColorSource;
        private string m_defaultFontFamilySource;
        private string m_defaultGraphMarginSource;
        private string m_defaultGroupMarginSource;
        private string m_borderWidthSource;
        private string m_borderRoundingSource;
        private string m_borderPaddingSource;
        private string m_minimumIndentationLeftSource;
        private string m_minimumIndentationRightSource;
        private string m_chartInkDataSource;
        private string m_defaultObservationLabelTextSource;
        private string m_defaultAxisValueLabelTextSource;
        private string m_defaultHorizontalAxisValueLabelTextSource;
        private string m_localeNameSource;
        private string m_rightAxisDesignatorSource;
        private string m_leftAxisDesignatorSource;
        private string m_thousandSeparatorSource;
        private string m_unitSource;
        private string m_presentationSizeInUnitSource;
        private string m_paneMarginSource;
        private string m_includeSeriesAutomaticallySource;
        private string m_defaultLegendTextSource;
        private string m_defaultAxisValueLabelsIsEnabledSource;
        private string m_defaultHorizontalAxisValueLabelsIsEnabledSource;
        private string m_defaultAxisAnnotationLabelsIsEnabledSource;

        #endregion
    }
}

/*
 * Holds the editable settings of one time chart (layout, colours, fonts, axes, titles, legend,
 * templates, labels and panes) so that a designer or presentation layer can bind to and persist
 * them. Most properties store their value in a private field and route every assignment through
 * the base class's UpdateProperty together with the property's name, while the attributes describe
 * each setting's label, default and nesting for the Manuscript machinery. The constructor builds
 * the get-only sub-objects (grid lines, channels, annotations, ornaments), but the other nested
 * objects start as null and must be assigned before anything reads through them. Legend is the one
 * property with hand-written change tracking: the class subscribes to the current legend's
 * PropertyChanged so that ShowLegendLabels and legend location changes surface on this object.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class TimeChartProperties : VariableProperties, IPaneProperties, IChartPresentationSize
    {
        /// <summary>
        /// This is used to get saving of all properties. 
        /// </summary>
        [PresentationProperty]
        public bool SaveAllProperties { get; set; }
        /// <summary>
        /// Constructor.  
        /// </summary>
        public TimeChartProperties()
        {
            // The two grid line helpers are handed this instance and are exposed through get-only
            // properties, so each chart keeps the same pair for its whole lifetime and they can
            // read back into the chart that owns them.
            VerticalGridLines = new InternalTimeAxisGridLinesProperties(this);
            VerticalValueGridLines = new InternalValueAxisGridLinesProperties(this);
            // Channels starts as an empty collection rather than null; because its setter is
            // init-only, only construction or an object initializer can swap the collection, and
            // later changes must go through the collection itself.
            Channels = new ObservableCollection<TimeChartGraphGroupProperties>();
            // The annotation collection is created without a reference to this chart, unlike the
            // ornament collection on the next line, which receives this instance.
            AxisAnnotationCollection = new AxisAnnotationCollectionProperties();
            // OrnamentCollection and AxisAnnotationCollection are get-only, so each chart holds
            // exactly one instance of each, created here and never replaced.
            OrnamentCollection = new OrnamentCollectionProperties(this);
        }

        /// <summary>
        /// Gets the channel id.
        /// </summary>
        /// <value>The channel id.</value>
        public string ChannelId => null;

        /// <summary>
        /// Gets the activated variable ids.
        /// </summary>
        /// <value>The activated variable ids.</value>
        [ManuscriptNestedProperty]
        public OrderedObservableNestedItems<Variables.ActivatableVariable> ActivatedVariableIds { get; } = new();

        /// <summary>
        /// Gets or sets the line graph group reversed z order.
        /// </summary>
        /// <value>The line graph group reversed z order.</value>
        [ObservableProperty()]
        [property: ManuscriptProperty("Draw line graph group in reversed z order", Default = false)]
        bool m_lineGraphGroupReversedZOrder = false;

        /// <summary>
        /// Gets or sets the graph groups reversed z order.
        /// </summary>
        /// <value>The graph groups reversed z order.</value>
        [ObservableProperty()]
        [property: ManuscriptProperty("Draw all graph groups in reversed z order relative each other", Default = false)]
        bool m_graphGroupsReversedZOrder = false;

        /// <summary>
        /// </summary>
        /// <returns></returns>
        [JsonIgnore, PresentationProperty]
        public IExpressionContextData PaneContext
        {
            // PaneContext is excluded from JSON by JsonIgnore, and its field starts as null, so it
            // holds a value only after something assigns it at runtime.
            get
            {
                return m_paneContext;
            }
            set
            {
                // Every setter in this class that calls UpdateProperty passes nameof of its own
                // property, so renaming a property keeps the reported name in step; passing
                // another property's name would report the wrong change.
                base.UpdateProperty(ref m_paneContext, value, nameof(PaneContext));
            }
        }

        /// <summary>
        /// </summary>
        /// <remarks>
        /// This property is used by the analysis designer to keep track of which analysis pane you are in.  The first analysis pane
        /// would have an index of zero.  The second analysis pane would have an index of one.
        /// </remarks>
        [ManuscriptProperty("Pane index", Default = 0)]
        public int PaneIndex
        {
            // PaneIndex starts at 0 from both the field initializer and the attribute default,
            // which is the first pane.
            get
            {
                return this.m_paneIndex;
            }
            set
            {
                base.UpdateProperty(ref m_paneIndex, value, nameof(PaneIndex));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Pane height", Default = 1.0)]
        public double PaneHeight
        {
            // PaneHeight starts at 1.0 from m_paneHeight, the same value the attribute declares as
            // its default; the two must be changed together.
            get
            {
                return m_paneHeight;
            }
            set
            {
                base.UpdateProperty(ref m_paneHeight, value, nameof(PaneHeight));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "White")]
        public GradientColor Background
        {
            // Background is a GradientColor whose field starts at GradientColor.Default, while its
            // attribute declares "White" as the default and names BackgroundColor as its mirror.
            get
            {
                return m_background;
            }
            set
            {
                base.UpdateProperty(ref m_background, value, nameof(Background));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [ManuscriptProperty("Background color", Default = "White", ReadOnly = true)]
        [JsonIgnore]
        public Color BackgroundColor
        {
            // BackgroundColor has its own field, m_backgroundColor, which starts at Colors.White;
            // nothing in this class copies values between it and m_background, so setting one here
            // leaves the other unchanged.
            get
            {
                return m_backgroundColor;
            }
            // Although the attribute marks BackgroundColor ReadOnly and JsonIgnore keeps it out of
            // JSON, this setter still stores the value and passes it to UpdateProperty.
            set
            {
                base.UpdateProperty(ref m_backgroundColor, value, nameof(BackgroundColor));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [ManuscriptProperty("Border color", Default = "Black")]
        public Color BorderColor
        {
            // BorderColor starts as Colors.Black, matching the attribute default.
            get
            {
                return m_borderColor;
            }
            set
            {
                base.UpdateProperty(ref m_borderColor, value, nameof(BorderColor));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Chart font", Default = "Arial")]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily DefaultFontFamily
        {
            // The font field is initialised with its own new FontFamily("Arial"), matching the
            // "Arial" attribute default.
            get
            {
                return m_defaultFontFamily;
            }
            set
            {
                base.UpdateProperty(ref m_defaultFontFamily, value, nameof(DefaultFontFamily));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Default graph margin", Default = .1)]
        public double DefaultGraphMargin
        {
            // DefaultGraphMargin starts at 0.1 and DefaultGroupMargin at 0.0; both initial values
            // are repeated in the field initializers and must stay in step with the attribute
            // defaults.
            get
            {
                return m_defaultGraphMargin;
            }
            set
            {
                base.UpdateProperty(ref m_defaultGraphMargin, value, nameof(DefaultGraphMargin));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Default group margin", Default = 0.0)]
        public double DefaultGroupMargin
        {
            get
            {
                return m_defaultGroupMargin;
            }
            set
            {
                base.UpdateProperty(ref m_defaultGroupMargin, value, nameof(DefaultGroupMargin));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [ManuscriptProperty("Border width", Default = 0.0)]
        public double BorderWidth
        {
            // BorderWidth starts at 0.0 and BorderRounding at false, from both the field
            // initializers and the attribute defaults.
            get
            {
                return m_borderWidth;
            }
            set
            {
                base.UpdateProperty(ref m_borderWidth, value, nameof(BorderWidth));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Rounded corners on border", Default = false)]
        public bool BorderRounding
        {
            get
            {
                return m_borderRounding;
            }
            set
            {
                base.UpdateProperty(ref m_borderRounding, value, nameof(BorderRounding));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [ManuscriptProperty("Margin between the border and chart.", Default = 8.0)]
        public double BorderPadding
        {
            // BorderPadding starts at 8.0, which is the same value the field initializer and the
            // attribute default use.
            get
            {
                return m_borderPadding;
            }
            set
            {
                base.UpdateProperty(ref m_borderPadding, value, nameof(BorderPadding));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <remarks>
        /// Note that the set operator is init so anything pushed through here would have to be synced back from the presentation.  It has been
        /// changed to init as I wanted the ability to have a model ChartProperties without the need for the collection to be existing.
        /// </remarks>
        [ManuscriptChannelsProperty()]
        public ObservableCollection<TimeChartGraphGroupProperties> Channels { get; protected init; }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public TimeAxisProperties HorizontalScale
        {
            // HorizontalScale and the three value scales below start as null, so callers must
            // assign them before reading their members.
            get
            {
                return m_horizontalScale;
            }
            set
            {
                base.UpdateProperty(ref m_horizontalScale, value, nameof(HorizontalScale));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public ValueAxisProperties HorizontalValueScale
        {
            get
            {
                return m_horizontalValueScale;
            }
            set
            {
                base.UpdateProperty(ref m_horizontalValueScale, value, nameof(HorizontalValueScale));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public ValueAxisProperties MainScale
        {
            // MainScale and AlternateScale are two separate ValueAxisProperties fields, so
            // assigning one never changes the other.
            get
            {
                return m_mainScale;
            }
            set
            {
                base.UpdateProperty(ref m_mainScale, value, nameof(MainScale));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public ValueAxisProperties AlternateScale
        {
            get
            {
                return m_alternateScale;
            }
            set
            {
                base.UpdateProperty(ref m_alternateScale, value, nameof(AlternateScale));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public MainTitleProperties MainTitle
        {
            get
            {
                return m_mainTitle;
            }
            set
            {
                base.UpdateProperty(ref m_mainTitle, value, nameof(MainTitle));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public SubtitleProperties Subtitle
        {
            get
            {
                return m_subtitle;
            }
            set
            {
                base.UpdateProperty(ref m_subtitle, value, nameof(Subtitle));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public LegendProperties Legend
        {
            get
            {
                return m_legend;
            }
            set
            {
                // Assigning the instance that is already held does nothing, which avoids a second
                // subscription to the same legend and avoids raising the notifications again.
                if (m_legend != value)
                {
                    // The handler is detached from the outgoing legend first; otherwise changes on
                    // a replaced legend would still raise notifications on this chart, and the old
                    // legend would keep a reference to it through the delegate.
                    if (m_legend != null)
                    {
                        m_legend.PropertyChanged -= HandleLegendPropertyChanged;
                    }

                    // The field is updated before the new subscription, so the handler and any
                    // listener reacting to the notifications below already see the new legend.
                    m_legend = value;

                    // A null legend is accepted; no handler is attached, and reading
                    // ShowLegendLabels then fails because that property reads through Legend.
                    if (m_legend != null)
                    {
                        m_legend.PropertyChanged += HandleLegendPropertyChanged;
                    }

                    OnPropertyChanged(nameof(Legend));
                    // ShowLegendLabels is raised as well because its value is read from whichever
                    // legend is current, so swapping legends can change it without its own setter
                    // running.
                    OnPropertyChanged(nameof(ShowLegendLabels));
                }
            }
        }

        /// <summary>
        /// This handler is attached only to the legend held in m_legend. It forwards the legend's
        /// ShowLegendLabels change under this chart's property of the same name and turns a
        /// Location change into a call to the OnLegendLocationChanged hook. Any other legend
        /// property change is ignored here.
        /// </summary>
        private void HandleLegendPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // The comparison works because this chart's ShowLegendLabels property and the legend's
            // property use the same name string.
            if (e.PropertyName == nameof(ShowLegendLabels))
            {
                OnPropertyChanged(nameof(ShowLegendLabels));
            }
            else if (e.PropertyName == nameof(LegendProperties.Location))
            {
                // Location changes go to the virtual hook rather than raising a PropertyChanged
                // event on this chart.
                OnLegendLocationChanged();
            }
        }

        /// <summary>
        /// This hook is empty here; subclasses can override it to react when the current legend's
        /// Location changes. It runs only for a legend that was assigned through the Legend setter,
        /// because that setter is the only place that subscribes the handler.
        /// </summary>
        protected virtual void OnLegendLocationChanged()
        {
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public GraphAreaProperties GraphArea
        {
            get
            {
                return m_graphArea;
            }
            set
            {
                base.UpdateProperty(ref m_graphArea, value, nameof(GraphArea));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public CopyrightProperties Copyright
        {
            get
            {
                return m_copyright;
            }
            set
            {
                base.UpdateProperty(ref m_copyright, value, nameof(Copyright));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public ToolTipStyleProperties ToolTipStyle
        {
            get
            {
                return m_toolTipStyle;
            }
            set
            {
                base.UpdateProperty(ref m_toolTipStyle, value, nameof(ToolTipStyle));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public TemplateOrnamentProperties TemplateTextBoxOrnamentProperties
        {
            get
            {
                return m_templateTextBoxOrnamentProperties;
            }
            set
            {
                // The template properties in this block start as null. Each is a separate field,
                // so the text box, line, arrow and circle templates can be assigned independently
                // even though they share one type.
                base.UpdateProperty(ref m_templateTextBoxOrnamentProperties, value, nameof(TemplateTextBoxOrnamentProperties));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateOrnamentProperties TemplateLineOrnamentProperties
        {
            get
            {
                return m_templateLineOrnamentProperties;
            }
            set
            {
                base.UpdateProperty(ref m_templateLineOrnamentProperties, value, nameof(TemplateLineOrnamentProperties));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateOrnamentProperties TemplateArrowOrnamentProperties
        {
            get
            {
                return m_templateArrowOrnamentProperties;
            }
            set
            {
                base.UpdateProperty(ref m_templateArrowOrnamentProperties, value, nameof(TemplateArrowOrnamentProperties));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateOrnamentProperties TemplateCircleOrnamentProperties
        {
            get
            {
                return m_templateCircleOrnamentProperties;
            }
            set
            {
                base.UpdateProperty(ref m_templateCircleOrnamentProperties, value, nameof(TemplateCircleOrnamentProperties));
            }
        }

        /// <summary>
        /// The line axis annotation template and the value label template below use different types
        /// and separate fields, so each must be assigned on its own.
        /// </summary>
        [ManuscriptNestedProperty()]
        public TemplateAxisAnnotationProperties TemplateLineAxisAnnotationProperties
        {
            get
            {
                return m_templateLineAxisAnnotationProperties;
            }
            set
            {
                base.UpdateProperty(ref m_templateLineAxisAnnotationProperties, value, nameof(TemplateLineAxisAnnotationProperties));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateAxisAnnotationValueLabelProperties TemplateAxisAnnotationValueLabelProperties
        {
            get
            {
                return m_templateAxisAnnotationValueLabelProperties;
            }
            set
            {
                base.UpdateProperty(ref m_templateAxisAnnotationValueLabelProperties, value, nameof(TemplateAxisAnnotationValueLabelProperties));
            }
        }


        /// <summary>
        /// The observation label and range paint templates start as null like the other templates
        /// and are replaced whole through UpdateProperty.
        /// </summary>
        [ManuscriptNestedProperty()]
        public TemplateObservationLabelProperties TemplateObservationLabelProperties
        {
            get
            {
                return m_templateObservationLabelProperties;
            }
            set
            {
                base.UpdateProperty(ref m_templateObservationLabelProperties, value, nameof(TemplateObservationLabelProperties));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateRangePaintProperties TemplateRangePaintProperties
        {
            get
            {
                return m_templateRangePaintProperties;
            }
            set
            {
                base.UpdateProperty(ref m_templateRangePaintProperties, value, nameof(TemplateRangePaintProperties));
            }
        }

        /// <summary>
        /// TemplateGraphProperties1 to TemplateGraphProperties8 are eight independent slots, each
        /// with its own field (m_templateGraphProperties1 to m_templateGraphProperties8), and all
        /// of them are null until assigned.
        /// </summary>
        [ManuscriptNestedProperty()]
        public TemplateGraphProperties TemplateGraphProperties1
        {
            get
            {
                return m_templateGraphProperties1;
            }
            set
            {
                base.UpdateProperty(ref m_templateGraphProperties1, value, nameof(TemplateGraphProperties1));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateGraphProperties TemplateGraphProperties2
        {
            get
            {
                return m_templateGraphProperties2;
            }
            set
            {
                base.UpdateProperty(ref m_templateGraphProperties2, value, nameof(TemplateGraphProperties2));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateGraphProperties TemplateGraphProperties3
        {
            get
            {
                return m_templateGraphProperties3;
            }
            set
            {
                base.UpdateProperty(ref m_templateGraphProperties3, value, nameof(TemplateGraphProperties3));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateGraphProperties TemplateGraphProperties4
        {
            get
            {
                return m_templateGraphProperties4;
            }
            set
            {
                base.UpdateProperty(ref m_templateGraphProperties4, value, nameof(TemplateGraphProperties4));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateGraphProperties TemplateGraphProperties5
        {
            get
            {
                return m_templateGraphProperties5;
            }
            set
            {
                base.UpdateProperty(ref m_templateGraphProperties5, value, nameof(TemplateGraphProperties5));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateGraphProperties TemplateGraphProperties6
        {
            get
            {
                return m_templateGraphProperties6;
            }
            set
            {
                base.UpdateProperty(ref m_templateGraphProperties6, value, nameof(TemplateGraphProperties6));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateGraphProperties TemplateGraphProperties7
        {
            get
            {
                return m_templateGraphProperties7;
            }
            set
            {
                base.UpdateProperty(ref m_templateGraphProperties7, value, nameof(TemplateGraphProperties7));
            }
        }

        [ManuscriptNestedProperty()]
        public TemplateGraphProperties TemplateGraphProperties8
        {
            get
            {
                return m_templateGraphProperties8;
            }
            set
            {
                base.UpdateProperty(ref m_templateGraphProperties8, value, nameof(TemplateGraphProperties8));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Annotation drawing", Default = "")]
        public string ChartInkData
        {
            // ChartInkData starts as String.Empty, matching the empty attribute default.
            get
            {
                return m_chartInkData;
            }
            set
            {
                base.UpdateProperty(ref m_chartInkData, value, nameof(ChartInkData));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public OrnamentCollectionProperties OrnamentCollection { get; }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public AxisAnnotationCollectionProperties AxisAnnotationCollection { get; }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public RangePaintCollectionProperties RangePaint
        {
            // RangePaint starts as null and, unlike OrnamentCollection and
            // AxisAnnotationCollection, can be replaced through its setter.
            get
            {
                return m_rangePaint;
            }
            set
            {
                base.UpdateProperty(ref m_rangePaint, value, nameof(RangePaint));
            }
        }

        /// <summary>
        /// </summary>
        public IGridLinesProperties VerticalGridLines { get; }

        /// <summary>
        /// </summary>
        public IGridLinesProperties VerticalValueGridLines { get; }

        /// <summary>
        /// 
        /// </summary>
        [JsonIgnore]
        public bool ShowLegendLabels
        {
            // ShowLegendLabels keeps no value of its own: it reads the current legend without a
            // null check, so Legend must be assigned first or this getter throws a
            // NullReferenceException. JsonIgnore leaves the value to be stored with the legend.
            get
            {
                return this.Legend.ShowLegendLabels;
            }
            set
            {
                // The setter writes straight to the legend and raises nothing itself; this chart
                // reports the change only if the legend raises PropertyChanged for
                // ShowLegendLabels, which HandleLegendPropertyChanged forwards.
                this.Legend.ShowLegendLabels = value;
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Default observation label text", Default = "{s .Date -m -s \" \"}{s .ValueLabel -m -s \" \"}{s .Value}")]
        public string DefaultObservationLabelText
        {
            // The default observation label template is stored both in the attribute and in
            // m_defaultObservationLabelText, character for character; editing one without the
            // other makes the two defaults differ.
            get
            {
                return m_defaultObservationLabelText;
            }
            set
            {
                base.UpdateProperty(ref m_defaultObservationLabelText, value, nameof(DefaultObservationLabelText));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Default axis value label text", Default = "{s .Value}")]
        public string DefaultAxisValueLabelText
        {
            // The axis value label text and the horizontal axis value label text below have
            // separate fields with the same default template, so they can be changed
            // independently.
            get
            {
                return m_defaultAxisValueLabelText;
            }
            set
            {
                base.UpdateProperty(ref m_defaultAxisValueLabelText, value, nameof(DefaultAxisValueLabelText));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Default horizontal axis value label text", Default = "{s .Value}")]
        public string DefaultHorizontalAxisValueLabelText
        {
            get
            {
                return m_defaultHorizontalAxisValueLabelText;
            }
            set
            {
                base.UpdateProperty(ref m_defaultHorizontalAxisValueLabelText, value, nameof(DefaultHorizontalAxisValueLabelText));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Chart formatting locale name", Default = "")]
        public string LocaleName
        {
            get
            {
                // A null or empty locale name is normalised to String.Empty, so this getter never
                // returns null even after null is assigned. The field is written directly here, so
                // the normalisation raises no notification.
                if (string.IsNullOrEmpty(m_localeName))
                {
                    m_localeName = String.Empty;
                }

                return m_localeName;
            }
            set
            {
                base.UpdateProperty(ref m_localeName, value, nameof(LocaleName));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Text used to designate chart plotted against right axis", Default = ", rhs")]
        public string RightAxisDesignator
        {
            // RightAxisDesignator defaults to ", rhs" and LeftAxisDesignator below to ", lhs",
            // each repeated in its field initializer.
            get
            {
                return m_rightAxisDesignator;
            }
            set
            {
                base.UpdateProperty(ref m_rightAxisDesignator, value, nameof(RightAxisDesignator));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Text used to designate chart plotted against left axis", Default = ", lhs")]
        public string LeftAxisDesignator
        {
            get
            {
                return m_leftAxisDesignator;
            }
            set
            {
                base.UpdateProperty(ref m_leftAxisDesignator, value, nameof(LeftAxisDesignator));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [ManuscriptProperty("Determines whether we should use thousand separators or not", Default = false)]
        public bool ThousandSeparator
        {
            // ThousandSeparator starts as false from both the field initializer and the attribute
            // default.
            get
            {
                return m_thousandSeparator;
            }
            set
            {
                base.UpdateProperty(ref m_thousandSeparator, value, nameof(ThousandSeparator));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptNestedProperty()]
        public PaneCollectionProperties Panes
        {
            // Panes starts as null and is replaced whole through UpdateProperty.
            get
            {
                return m_panes;
            }
            set
            {
                base.UpdateProperty(ref m_panes, value, nameof(Panes));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [ManuscriptProperty("Pane margin", Default = 4.0)]
        public double PaneMargin
        {
            // PaneMargin starts at 4.0, matching its attribute default.
            get
            {
                return m_paneMargin;
            }
            set
            {
                base.UpdateProperty(ref m_paneMargin, value, nameof(PaneMargin));
            }
        }

        /// <summary>
        /// FrequencyNameProperties and MagnitudeNameProperties below are plain auto-properties, so
        /// assigning them skips UpdateProperty; they also start as null.
        /// </summary>
        [ManuscriptNestedProperty()]
        public LocalizedFrequencyNameProperties FrequencyNameProperties { get; set; }

        [ManuscriptNestedProperty()]
        public MagnitudeNameProperties MagnitudeNameProperties { get; set; }

        /// <summary>
        /// 
        /// </summary>
        [ManuscriptProperty("Include series automatically", Default = true)]
        public bool IncludeSeriesAutomatically
        {
            // IncludeSeriesAutomatically is one of the few flags here that starts as true.
            get
            {
                return m_includeSeriesAutomatically;
            }
            set
            {
                base.UpdateProperty(ref m_includeSeriesAutomatically, value, nameof(IncludeSeriesAutomatically));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Default legend text", Default = "{s .GraphText}")]
        public string DefaultLegendText
        {
            // DefaultLegendText holds the template whose default matches m_defaultLegendText; both
            // strings must be kept identical.
            get
            {
                return m_defaultLegendText;
            }
            set
            {
                base.UpdateProperty(ref m_defaultLegendText, value, nameof(DefaultLegendText));
            }
        }

        /// <summary>
        /// </summary>
        [ManuscriptProperty("Axis value labels default", Default = false)]
        public bool DefaultAxisValueLabelsIsEnabled
        {
            // DefaultAxisValueLabelsIsEnabled starts as false, matching its attribute default.
            get
            {
                return m_defaultAxisValueLabelsIsEnabled;
            }
            set
            {
                base.UpdateProperty(ref m_defaultAxisValueLabelsIsEnabled, value, nameof(DefaultAxisValueLabelsIsEnabled));
            }
        }

        /// <summary>
        /// The field initializers below are the values a new instance actually starts with; where a
        /// property's attribute also declares a Default, the two must agree, or a new instance and
        /// the declared default will differ.
        /// </summary>
        double m_defaultGroupMargin = 0.0;
        /// <summary>
        /// Fields initialised with null! only silence nullable warnings; they really are null after
        /// construction and must be assigned before use.
        /// </summary>
        TimeAxisProperties m_horizontalScale = null!;
        ValueAxisProperties m_horizontalValueScale = null!;
        ValueAxisProperties m_mainScale = null!;
        ValueAxisProperties m_alternateScale = null!;
        MainTitleProperties m_mainTitle = null!;
        SubtitleProperties m_subtitle = null!;
        LegendProperties m_legend = null!;
        CopyrightProperties m_copyright = null!;
        ToolTipStyleProperties m_toolTipStyle = null!;
        GraphAreaProperties m_graphArea = null!;
        double m_borderWidth = 0.0;
        bool m_borderRounding = false;
        TemplateOrnamentProperties m_templateTextBoxOrnamentProperties = null!;
        TemplateOrnamentProperties m_templateLineOrnamentProperties = null!;
        TemplateOrnamentProperties m_templateCircleOrnamentProperties = null!;
        TemplateOrnamentProperties m_templateArrowOrnamentProperties = null!;
        TemplateAxisAnnotationProperties m_templateLineAxisAnnotationProperties = null!;
        TemplateObservationLabelProperties m_templateObservationLabelProperties = null!;
        TemplateRangePaintProperties m_templateRangePaintProperties = null!;
        RangePaintCollectionProperties m_rangePaint = null!;
        TemplateAxisAnnotationValueLabelProperties m_templateAxisAnnotationValueLabelProperties = null!;
        bool m_thousandSeparator = false;
        /// <summary>
        /// Border colour and font default to Black and Arial here, mirroring the attribute defaults
        /// above.
        /// </summary>
        Color m_borderColor = Colors.Black;
        /// <summary>
        /// Each instance builds its own FontFamily object here, so instances never share a font
        /// object from this initializer.
        /// </summary>
        FontFamily m_defaultFontFamily = new FontFamily("Arial");
        double m_defaultGraphMargin = 0.1;
        TemplateGraphProperties m_templateGraphProperties1 = null!;
        TemplateGraphProperties m_templateGraphProperties2 = null!;
        TemplateGraphProperties m_templateGraphProperties3 = null!;
        TemplateGraphProperties m_templateGraphProperties4 = null!;
        TemplateGraphProperties m_templateGraphProperties5 = null!;
        TemplateGraphProperties m_templateGraphProperties6 = null!;
        TemplateGraphProperties m_templateGraphProperties7 = null!;
        TemplateGraphProperties m_templateGraphProperties8 = null!;
        /// <summary>
        /// ChartInkData and LocaleName start as String.Empty, so neither is null on a new instance.
        /// </summary>
        string m_chartInkData = String.Empty;
        double m_borderPadding = 8.0;
        PaneCollectionProperties m_panes = null!;
        int m_paneIndex = 0;
        string m_localeName = String.Empty;
        string m_rightAxisDesignator = ", rhs";
        string m_leftAxisDesignator = ", lhs";
        /// <summary>
        /// m_paneContext starts as null and is set only through PaneContext at runtime, since that
        /// property is excluded from JSON.
        /// </summary>
        IExpressionContextData m_paneContext = null!;
        double m_paneHeight = 1.0;
        double m_paneMargin = 4.0;
        bool m_includeSeriesAutomatically = true;
        string m_defaultLegendText = "{s .GraphText}";
        string m_defaultObservationLabelText = "{s .Date -m -s \" \"}{s .ValueLabel -m -s \" \"}{s .Value}";
        string m_defaultAxisValueLabelText = "{s .Value}";
        string m_defaultHorizontalAxisValueLabelText = "{s .Value}";
        bool m_defaultAxisValueLabelsIsEnabled = false;
        bool m_defaultHorizontalAxisValueLabelsIsEnabled = false;
        bool m_defaultAxisAnnotationLabelsIsEnabled = false;
        Color m_backgroundColor = Colors.White;
        /// <summary>
        /// The gradient background starts from GradientColor.Default, while the flat colour on the
        /// line above starts at Colors.White; the two fields are initialised independently.
        /// </summary>
        GradientColor m_background = GradientColor.Default;
        SeriesCalendar m_calendar = null!;
        /// <summary>
        /// m_dataLanguage, m_animateState and m_unit have no initializer, so they start at their
        /// types' default values.
        /// </summary>
        Language m_dataLanguage;
        AnimateWhenState m_animateState;
        /// <summary>
        /// Animation values start at a duration of 3.00 and a start delay and end delay of 0.00
        /// each.
        /// </summary>
        double m_animationDuration = 3.00;
        double m_animationDelay = 0.00;
        double m_animationEndDelay = 0.00;
        /// <summary>
        /// m_showValuesOnHover starts as true, while m_showLabels and m_isLegacyShowLabels start as
        /// false.
        /// </summary>
        bool m_showValuesOnHover = true;
        bool m_showLabels = false;
        bool m_isLegacyShowLabels = false;
        /// <summary>
        /// The four minimum indentation fields have no initializer and so start at 0.0.
        /// </summary>
        double m_minimumIndentationLeft;
        double m_minimumIndentationRight;
        double m_minimumIndentationTop;
        double m_minimumIndentationBottom;
        ChartSizeUnit m_unit;
        /// <summary>
        /// m_presentationSizeInUnit starts as a default Size, whose width and height are both zero,
        /// and m_isFixedSize starts as false.
        /// </summary>
        System.Windows.Size m_presentationSizeInUnit;
        bool m_isFixedSize = false;
    }
}

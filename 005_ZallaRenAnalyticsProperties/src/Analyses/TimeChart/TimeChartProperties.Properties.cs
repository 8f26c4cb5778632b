using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using ZallaRen.AnalyticsProperties.Analyses;
using System.Collections.ObjectModel;
using System.Windows;
using System;
using ZallaRen.Common.Enums;
using ZallaRen.AnalyticsProperties.Variables;
using System.Text.Json.Serialization;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Entities;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Time chart properties.
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class TimeChartProperties : VariableProperties, IPaneProperties, IChartPresentationSize, IChartPresentation
    {
        private bool m_isLegacyShowLabels;

        /// <summary>
        /// Only the grid lines, the channel list and the two annotation collections are created
        /// here. Axes, titles, legend, templates, panes, range paint and the other nested
        /// properties stay null until assigned, so code reading them right after construction must
        /// allow for null.
        /// </summary>
        public TimeChartProperties()
        {
            // Both grid-line objects are handed this instance. Their properties are get-only, so
            // they are created once here and never replaced.
            VerticalGridLines = new InternalTimeAxisGridLinesProperties(this);
            VerticalValueGridLines = new InternalValueAxisGridLinesProperties(this);
            // Starts empty. The protected init accessor lets a derived type or an object
            // initializer supply a different collection, but only during construction.
            Channels = new ObservableCollection<TimeChartGraphGroupProperties>();
            // Unlike the ornament collection, the axis annotation collection is not given a
            // reference to this object.
            AxisAnnotationCollection = new AxisAnnotationCollectionProperties();
            // OrnamentCollection and AxisAnnotationCollection are get-only, so these instances
            // stay for the object's lifetime and can safely be held by reference.
            OrnamentCollection = new OrnamentCollectionProperties(this);
        }

        /// <inheritdoc />
        public string ChannelId
        {
            get
            {
                // This chart type always reports a null channel id.
                return null;
            }
        }

        /// <inheritdoc />
        [PresentationProperty]
        public bool SaveAllProperties { get; set; }

        /// <summary>
        /// Gets or sets the expression context
        /// </summary>
        [JsonIgnore]
        [PresentationProperty]
        public IExpressionContextData PaneContext
        {
            // Excluded from JSON, so the context exists only at runtime and must be supplied again
            // after deserialization.
            get => m_paneContext;
            set => UpdateProperty(ref m_paneContext, value);
        }

        /// <summary>
        /// Gets or sets the pane in this chart which the property settings are for. Pane 0 is the pane at the bottom of the chart.
        /// </summary>
        [ManuscriptProperty("Pane index", Default = 0)]
        public int PaneIndex
        {
            get => m_paneIndex;
            set => UpdateProperty(ref m_paneIndex, value);
        }

        /// <summary>
        /// Gets or sets the height of the current pane (the one that these properties are for).
        /// </summary>
        /// <remarks>
        /// If only one pane, than the height has no effect.
        /// </remarks>
        [ManuscriptProperty("Pane height", Default = 1d)]
        public double PaneHeight
        {
            get => m_paneHeight;
            set => UpdateProperty(ref m_paneHeight, value);
        }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "White")]
        [ManuscriptPropertyMirror("StartColor", nameof(BackgroundColor), TransferBack = nameof(GradientColor.ApplyLegacy))]
        public GradientColor Background
        {
            get => m_background;
            set => UpdateProperty(ref m_background, value);
        }

        /// <summary>
        /// Gets or sets the background color
        /// </summary>
        /// <remarks>
        /// <para>Deprecated: Use background instead.</para>
        /// <para>
        /// We need the setter in order to maintain backwards compatibility in regards to saving 
        /// when the title controls are saved by calling SaveProperties().
        /// </para>
        /// </remarks>
        [ManuscriptProperty("Background color", Default = "White", ReadOnly = true)]
        [JsonIgnore]
        public Color BackgroundColor
        {
            // Excluded from JSON; the persisted background is carried by Background.
            get => m_backgroundColor;
            set => UpdateProperty(ref m_backgroundColor, value);
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [ManuscriptProperty("Border color", Default = "Black")]
        public Color BorderColor
        {
            get => m_borderColor;
            set => UpdateProperty(ref m_borderColor, value);
        }

        /// <summary>
        /// Gets or sets the default font family.
        /// </summary>
        [ManuscriptProperty("Chart font", Default = "Arial")]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily DefaultFontFamily
        {
            get => m_defaultFontFamily;
            set => UpdateProperty(ref m_defaultFontFamily, value);
        }

        /// <summary>
        /// Gets or sets the default graph margin.
        /// </summary>
        [ManuscriptProperty("Default graph margin", Default = 0.1d)]
        public double DefaultGraphMargin
        {
            get => m_defaultGraphMargin;
            set => UpdateProperty(ref m_defaultGraphMargin, value);
        }

        /// <summary>
        /// Gets or sets the default group margin.
        /// </summary>
        [ManuscriptProperty("Default group margin", Default = 0d)]
        public double DefaultGroupMargin
        {
            get => m_defaultGroupMargin;
            set => UpdateProperty(ref m_defaultGroupMargin, value);
        }

        /// <summary>
        /// Gets or sets the size of the border.
        /// </summary>
        [ManuscriptProperty("Border width", Default = 0.0d)]
        public double BorderWidth
        {
            get => m_borderWidth;
            set => UpdateProperty(ref m_borderWidth, value);
        }

        /// <summary>
        /// Gets or sets the border rounding.
        /// </summary>
        [ManuscriptProperty("Rounded corners on border", Default = false)]
        public bool BorderRounding
        {
            get => m_borderRounding;
            set => UpdateProperty(ref m_borderRounding, value);
        }

        /// <summary>
        /// Gets or sets the border padding.
        /// </summary>
        [ManuscriptProperty("Margin between the border and chart.", Default = 8d)]
        public double BorderPadding
        {
            get => m_borderPadding;
            set => UpdateProperty(ref m_borderPadding, value);
        }

        /// <summary>
        /// Gets the channels.
        /// </summary>
        /// <value>
        /// The channels.
        /// </value>
        [ManuscriptChannelsProperty]
        public ObservableCollection<TimeChartGraphGroupProperties> Channels { get; protected init; }

        /// <summary>
        /// Gets the horizontal scale.
        /// </summary>
        /// <value>
        /// The horizontal scale.
        /// </value>
        [ManuscriptNestedProperty]
        public TimeAxisProperties HorizontalScale
        {
            get => m_horizontalScale;
            set => UpdateProperty(ref m_horizontalScale, value);
        }

        /// <summary>
        /// Gets or sets the horizontal value-scale.
        /// </summary>
        /// <value>
        /// The horizontal value-scale.
        /// </value>
        [ManuscriptNestedProperty]
        public ValueAxisProperties HorizontalValueScale
        {
            get => m_horizontalValueScale;
            set => UpdateProperty(ref m_horizontalValueScale, value);
        }

        /// <summary>
        /// Gets the main scale.
        /// </summary>
        /// <value>
        /// The main scale.
        /// </value>
        [ManuscriptNestedProperty]
        public ValueAxisProperties MainScale
        {
            get => m_mainScale;
            set => UpdateProperty(ref m_mainScale, value);
        }

        /// <summary>
        /// Gets the alternate scale.
        /// </summary>
        /// <value>
        /// The alternate scale.
        /// </value>
        [ManuscriptNestedProperty]
        public ValueAxisProperties AlternateScale
        {
            get => m_alternateScale;
            set => UpdateProperty(ref m_alternateScale, value);
        }

        /// <summary>
        /// Gets the main title.
        /// </summary>
        /// <value>
        /// The main title.
        /// </value>
        [ManuscriptNestedProperty]
        public MainTitleProperties MainTitle
        {
            get => m_mainTitle;
            set => UpdateProperty(ref m_mainTitle, value);
        }

        /// <summary>
        /// Gets the subtitle.
        /// </summary>
        /// <value>
        /// The subtitle.
        /// </value>
        [ManuscriptNestedProperty]
        public SubtitleProperties Subtitle
        {
            get => m_subtitle;
            set => UpdateProperty(ref m_subtitle, value);
        }

        /// <summary>
        /// Gets the legend.
        /// </summary>
        /// <value>
        /// The legend.
        /// </value>
        [ManuscriptNestedProperty]
        public LegendProperties Legend
        {
            get => m_legend;
            set
            {
                // Assigning the instance that is already held returns here without touching any
                // handler. A legend is therefore never subscribed twice, and a no-op assignment
                // raises no notification.
                if (!ReferenceEquals(m_legend, value))
                {
                    // Detach from the outgoing legend before replacing it. Otherwise that legend's
                    // later changes would still reach this object and raise ShowLegendLabels or
                    // the location hook for a legend no longer in use.
                    if (m_legend != null)
                        m_legend.PropertyChanged -= this.HandleLegendPropertyChanged;

                    m_legend = value;

                    // Null is accepted and leaves this object with no legend subscription.
                    // ShowLegendLabels cannot be read or written again until a non-null legend is
                    // assigned.
                    if (m_legend != null)
                        m_legend.PropertyChanged += this.HandleLegendPropertyChanged;


                    // Both names are raised because ShowLegendLabels reads through Legend.
                    // Swapping the legend can change that value even though no flag was set on
                    // this object.
                    OnPropertyChanged(nameof(Legend));
                    OnPropertyChanged(nameof(ShowLegendLabels));
                }
            }
        }

        /// <summary>
        /// Relays selected changes from the current legend. Matching works only because
        /// LegendProperties and this class use the same property name, ShowLegendLabels. Renaming
        /// either side stops the forwarding without any error. Every other legend property name is
        /// ignored.
        /// </summary>
        private void HandleLegendPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ShowLegendLabels))
            {
                // Raised again under this object's own property name, so bindings to
                // TimeChartProperties.ShowLegendLabels refresh when the flag is changed directly
                // on the legend.
                OnPropertyChanged(nameof(ShowLegendLabels)); 
                return;
            }
            if (e.PropertyName == nameof(LegendProperties.Location))
            {
                // Only a Location change on the current legend reaches the hook. Replacing the
                // whole Legend does not call it.
                OnLegendLocationChanged();
            }
        }

        /// <summary>
        /// Empty by default so that derived classes can react to the legend moving. It runs
        /// synchronously inside the legend's PropertyChanged handler.
        /// </summary>
        protected virtual void OnLegendLocationChanged()
        {
        }

        /// <summary>
        /// Gets the graph area.
        /// </summary>
        /// <value>
        /// The graph area.
        /// </value>
        [ManuscriptNestedProperty]
        public GraphAreaProperties GraphArea
        {
            get => m_graphArea;
            set => UpdateProperty(ref m_graphArea, value);
        }

        /// <summary>
        /// Gets the copyright.
        /// </summary>
        /// <value>
        /// The copyright.
        /// </value>
        [ManuscriptNestedProperty]
        public CopyrightProperties Copyright
        {
            get => m_copyright;
            set => UpdateProperty(ref m_copyright, value);
        }

        /// <summary>
        /// Gets the style of x-axis tooltips.
        /// </summary>
        /// <value>
        /// The style of the tooltip.
        /// </value>
        [ManuscriptNestedProperty]
        public ToolTipStyleProperties ToolTipStyle
        {
            get => m_toolTipStyle;
            set => UpdateProperty(ref m_toolTipStyle, value);
        }

        /// <summary>
        /// Gets the template text box ornament properties.
        /// </summary>
        /// <value>
        /// The template text box ornament properties.
        /// </value>
        [ManuscriptNestedProperty]
        public TemplateOrnamentProperties TemplateTextBoxOrnamentProperties
        {
            get => m_templateTextBoxOrnamentProperties;
            set => UpdateProperty(ref m_templateTextBoxOrnamentProperties, value);
        }

        /// <summary>
        /// Gets the template line ornament properties.
        /// </summary>
        /// <value>
        /// The template line ornament properties.
        /// </value>
        [ManuscriptNestedProperty]
        public TemplateOrnamentProperties TemplateLineOrnamentProperties
        {
            get => m_templateLineOrnamentProperties;
            set => UpdateProperty(ref m_templateLineOrnamentProperties, value);
        }

        /// <summary>
        /// Gets the template arrow ornament properties.
        /// </summary>
        /// <value>
        /// The template arrow ornament properties.
        /// </value>
        [ManuscriptNestedProperty]
        public TemplateOrnamentProperties TemplateArrowOrnamentProperties
        {
            get => m_templateArrowOrnamentProperties;
            set => UpdateProperty(ref m_templateArrowOrnamentProperties, value);
        }

        /// <summary>
        /// Gets the template circle ornament properties.
        /// </summary>
        /// <value>
        /// The template circle ornament properties.
        /// </value>
        [ManuscriptNestedProperty]
        public TemplateOrnamentProperties TemplateCircleOrnamentProperties
        {
            get => m_templateCircleOrnamentProperties;
            set => UpdateProperty(ref m_templateCircleOrnamentProperties, value);
        }

        /// <summary>
        /// Gets the template axis annotation properties.
        /// </summary>
        /// <value>
        /// The template axis annotation properties.
        /// </value>
        [ManuscriptNestedProperty]
        public TemplateAxisAnnotationProperties TemplateLineAxisAnnotationProperties
        {
            get => m_templateLineAxisAnnotationProperties;
            set => UpdateProperty(ref m_templateLineAxisAnnotationProperties, value);
        }

        /// <summary>
        /// Gets the template axis annotation value label properties.
        /// </summary>
        /// <value>
        /// The template axis annotation value label properties.
        /// </value>
        [ManuscriptNestedProperty]
        public TemplateAxisAnnotationValueLabelProperties TemplateAxisAnnotationValueLabelProperties
        {
            get => m_templateAxisAnnotationValueLabelProperties;
            set => UpdateProperty(ref m_templateAxisAnnotationValueLabelProperties, value);
        }

        /// <summary>
        /// Gets the template observation label properties.
        /// </summary>
        /// <value>
        /// The template observation label properties.
        /// </value>
        [ManuscriptNestedProperty]
        public TemplateObservationLabelProperties TemplateObservationLabelProperties
        {
            get => m_templateObservationLabelProperties;
            set => UpdateProperty(ref m_templateObservationLabelProperties, value);
        }

        /// <summary>
        /// Gets the template range paint properties.
        /// </summary>
        /// <value>
        /// The template range paint properties.
        /// </value>
        [ManuscriptNestedProperty]
        public TemplateRangePaintProperties TemplateRangePaintProperties
        {
            get => m_templateRangePaintProperties;
            set => UpdateProperty(ref m_templateRangePaintProperties, value);
        }

        /// <summary>
        /// Gets the template for the line properties.
        /// </summary>
        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties1
        {
            get => m_templateGraphProperties1;
            set => UpdateProperty(ref m_templateGraphProperties1, value);
        }

        /// <summary>
        /// Gets the template for the line properties.
        /// </summary>
        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties2
        {
            get => m_templateGraphProperties2;
            set => UpdateProperty(ref m_templateGraphProperties2, value);
        }

        /// <summary>
        /// Gets the template for the line properties.
        /// </summary>
        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties3
        {
            get => m_templateGraphProperties3;
            set => UpdateProperty(ref m_templateGraphProperties3, value);
        }

        /// <summary>
        /// Gets the template for the line properties.
        /// </summary>
        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties4
        {
            get => m_templateGraphProperties4;
            set => UpdateProperty(ref m_templateGraphProperties4, value);
        }

        /// <summary>
        /// Gets the template for the line properties.
        /// </summary>
        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties5
        {
            get => m_templateGraphProperties5;
            set => UpdateProperty(ref m_templateGraphProperties5, value);
        }

        /// <summary>
        /// Gets the template for the line properties.
        /// </summary>
        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties6
        {
            get => m_templateGraphProperties6;
            set => UpdateProperty(ref m_templateGraphProperties6, value);
        }

        /// <summary>
        /// Gets the template for the line properties.
        /// </summary>
        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties7
        {
            get => m_templateGraphProperties7;
            set => UpdateProperty(ref m_templateGraphProperties7, value);
        }

        /// <summary>
        /// Gets the template for the line properties.
        /// </summary>
        [ManuscriptNestedProperty]
        public TemplateGraphProperties TemplateGraphProperties8
        {
            get => m_templateGraphProperties8;
            set => UpdateProperty(ref m_templateGraphProperties8, value);
        }

        /// <summary>
        /// Gets the chart ink data.
        /// </summary>
        /// <value>
        /// The ornament ink data.
        /// </value>
        [ManuscriptProperty("Annotation drawing", Default = "")]
        public string ChartInkData
        {
            get => m_chartInkData;
            set => UpdateProperty(ref m_chartInkData, value);
        }

        /// <summary>
        /// Gets or sets the ornament collection.
        /// </summary>
        /// <value>
        /// The ornament collection.
        /// </value>
        [ManuscriptNestedProperty]
        public OrnamentCollectionProperties OrnamentCollection { get; }

        /// <summary>
        /// Gets or sets the axis annotation collection.
        /// </summary>
        /// <value>
        /// The axis annotation collection.
        /// </value>
        [ManuscriptNestedProperty]
        public AxisAnnotationCollectionProperties AxisAnnotationCollection { get; }

        /// <summary>
        /// Gets or sets the range paint.
        /// </summary>
        /// <value>
        /// The range paint.
        /// </value>
        [ManuscriptNestedProperty]
        public RangePaintCollectionProperties RangePaint
        {
            get => m_rangePaint;
            set => UpdateProperty(ref m_rangePaint, value);
        }

        /// <summary>
        /// Gets the vertical grid lines.
        /// </summary>
        /// <value>
        /// The vertical grid lines.
        /// </value>
        public IGridLinesProperties VerticalGridLines { get; }

        /// <summary>
        /// Gets the vertical value grid lines.
        /// </summary>
        /// <value>
        /// The vertical value grid lines.
        /// </value>
        public IGridLinesProperties VerticalValueGridLines { get; }

        /// <summary>
        /// Gets or sets a value indicating whether legend labels are shown.
        /// </summary>
        [JsonIgnore]
        public bool ShowLegendLabels
        {
            // Forwards straight to Legend with no null check, so Legend must be assigned first or
            // this throws NullReferenceException. The value is held by the legend, which is why it
            // is excluded from JSON here.
            get => Legend.ShowLegendLabels;
            set => Legend.ShowLegendLabels = value;
        }

        /// <summary>
        /// Gets or sets the default observation label text.
        /// </summary>
        [ManuscriptProperty("Default observation label text", Default = "{s .Date -m -s \" \"}{s .ValueLabel -m -s \" \"}{s .Value}")]
        public string DefaultObservationLabelText
        {
            get => m_defaultObservationLabelText;
            set => UpdateProperty(ref m_defaultObservationLabelText, value);
        }

        /// <summary>
        /// Gets or sets the default axis value label text.
        /// </summary>
        [ManuscriptProperty("Default axis value label text", Default = "{s .Value}")]
        public string DefaultAxisValueLabelText
        {
            get => m_defaultAxisValueLabelText;
            set => UpdateProperty(ref m_defaultAxisValueLabelText, value);
        }

        /// <summary>
        /// Gets or sets the default horizontal axis value label text.
        /// </summary>
        [ManuscriptProperty("Default horizontal axis value label text", Default = "{s .Value}")]
        public string DefaultHorizontalAxisValueLabelText
        {
            get => m_defaultHorizontalAxisValueLabelText;
            set => UpdateProperty(ref m_defaultHorizontalAxisValueLabelText, value);
        }

        /// <summary>
        /// Gets the name of the locale in which the chart should be formatted.
        /// </summary>
        /// <value>
        /// The name of the locale.
        /// </value>
        [ManuscriptProperty("Chart formatting locale name", Default = "")]
        public string LocaleName
        {
            get
            {
                // Normalizes null to an empty string, so this getter never returns null. For
                // example, after LocaleName = null the next read stores and returns "".
                if (string.IsNullOrEmpty(m_localeName))
                {
                    // Assigned straight to the field, so this normalization raises no change
                    // notification.
                    this.m_localeName = string.Empty;
                }

                return this.m_localeName;
            }

            set => UpdateProperty(ref m_localeName, value);
        }

        /// <summary>
        /// Gets or sets the right axis designator.
        /// </summary>
        /// <value>
        /// The right axis designator.
        /// </value>
        [ManuscriptProperty("Text used to designate chart plotted against right axis", Default = ", rhs")]
        public string RightAxisDesignator
        {
            get => this.m_rightAxisDesignator;
            set => UpdateProperty(ref m_rightAxisDesignator, value);
        }

        /// <summary>
        /// Gets or sets the left axis designator.
        /// </summary>
        /// <value>
        /// The left axis designator.
        /// </value>
        [ManuscriptProperty("Text used to designate chart plotted against left axis", Default = ", lhs")]
        public string LeftAxisDesignator
        {
            get => this.m_leftAxisDesignator;
            set => UpdateProperty(ref m_leftAxisDesignator, value);
        }

        /// <summary>
        /// Determines whether we should use thousand separators or not.
        /// </summary>
        [ManuscriptProperty("Determines whether we should use thousand separators or not" , Default = false)]
        public bool ThousandSeparator
        {
            get => this.m_thousandSeparator;
            set => UpdateProperty(ref m_thousandSeparator, value);
        }

        /// <summary>
        /// Gets or sets the pane collection.
        /// </summary>
        [ManuscriptNestedProperty]
        public PaneCollectionProperties Panes
        {
            get => m_panes;
            set => UpdateProperty(ref m_panes, value);
        }

        /// <summary>
        /// Gets or sets the pane margin.
        /// </summary>
        [ManuscriptProperty("Pane margin", Default = 4d)]
        public double PaneMargin
        {
            get => m_paneMargin;
            set => UpdateProperty(ref m_paneMargin, value);
        }

        /// <summary>
        /// Gets or sets the localized name of the frequency name properties.
        /// </summary>
        /// <value>
        /// The localized name of the frequency name properties.
        /// </value>
        [ManuscriptNestedProperty]
        public LocalizedFrequencyNameProperties FrequencyNameProperties { get; set; }

        /// <summary>
        /// Gets or sets the axis name properties. 
        /// This property can be used to set the default name texts 
        /// that is used when showing range names in different terms.
        /// </summary>
        /// <value>
        /// The localized name of the magnitude name properties.
        /// </value>
        [ManuscriptNestedProperty]
        public MagnitudeNameProperties MagnitudeNameProperties { get; set; }

        /// <summary>
        /// Determines whether series should be included automatically  [include series automatically].
        /// </summary>
        /// <value><c>true</c> if [include series automatically]; otherwise, <c>false</c>.</value>
        [ManuscriptProperty("Include series automatically", Default = true)]
        public bool IncludeSeriesAutomatically
        {
            get => this.m_includeSeriesAutomatically;
            set => UpdateProperty(ref this.m_includeSeriesAutomatically, value);
        }

        /// <summary>
        /// Gets or sets the default legend text.
        /// </summary>
        /// <value>
        /// The default legend text.
        /// </value>
        [ManuscriptProperty("Default legend text", Default = "{s .GraphText}")]
        public string DefaultLegendText
        {
            get => m_defaultLegendText;
            set => UpdateProperty(ref m_defaultLegendText, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [default value label is enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [default value label is enabled]; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Axis value labels default", Default = false)]
        public bool DefaultAxisValueLabelsIsEnabled
        {
            get => m_defaultAxisValueLabelsIsEnabled;
            set => UpdateProperty(ref m_defaultAxisValueLabelsIsEnabled, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [axis value label is enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [axis valuelabel is default enabled]; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Axis value labels default", Default = false)]
        public bool DefaultHorizontalAxisValueLabelsIsEnabled
        {
            get => m_defaultHorizontalAxisValueLabelsIsEnabled;
            set => UpdateProperty(ref m_defaultHorizontalAxisValueLabelsIsEnabled, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [default axis annotation is enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [default axis annotation is enabled]; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Axis annotation labels default", Default = false)]
        public bool DefaultAxisAnnotationLabelsIsEnabled
        {
            get => m_defaultAxisAnnotationLabelsIsEnabled;
            set => UpdateProperty(ref m_defaultAxisAnnotationLabelsIsEnabled, value);
        }

        /// <summary>
        /// Gets the ActivatedVariable Ids.
        /// </summary>
        [ManuscriptNestedProperty]
        public NestedItems<ActivatableVariable> ActivatedVariableIds { get; } = new NestedItems<ActivatableVariable>();

        [ManuscriptProperty("Draw line graph group in reversed z order", Default = false)]
        public bool LineGraphGroupReversedZOrder
        {
            get => m_lineGraphGroupReversedZOrder;
            set => UpdateProperty(ref m_lineGraphGroupReversedZOrder, value);
        }

        [ManuscriptProperty("Draw all graph groups in reversed z order relative each other", Default = false)]
        public bool GraphGroupsReversedZOrder
        {
            get => m_graphGroupsReversedZOrder;
            set => UpdateProperty(ref m_graphGroupsReversedZOrder, value);
        }

        [ManuscriptProperty("Minimum indentation left", Default = 0.0)]
        public double MinimumIndentationLeft
        {
            get => m_minimumIndentationLeft;
            set => UpdateProperty(ref m_minimumIndentationLeft, value);
        }

        [ManuscriptProperty("Minimum indentation right", Default = 0.0)]
        public double MinimumIndentationRight
        {
            get => m_minimumIndentationRight;
            set => UpdateProperty(ref m_minimumIndentationRight, value);
        }

        [ManuscriptProperty("Minimum indentation top", Default = 0.0)]
        public double MinimumIndentationTop
        {
            get => m_minimumIndentationTop;
            set => UpdateProperty(ref m_minimumIndentationTop, value);
        }

        [ManuscriptProperty("Minimum indentation bottom", Default = 0.0)]
        public double MinimumIndentationBottom
        {
            get => m_minimumIndentationBottom;
            set => UpdateProperty(ref m_minimumIndentationBottom, value);
        }

        [ManuscriptProperty("Unit for chart size")]
        public ChartSizeUnit Unit
        {
            get => m_unit;
            set => UpdateProperty(ref m_unit, value);
        }

        [ManuscriptProperty("Presentation size in unit")]
        public Size PresentationSizeInUnit
        {
            get => m_presentationSizeInUnit;
            set => UpdateProperty(ref m_presentationSizeInUnit, value);
        }

        [ManuscriptProperty("Fixed size", Default = false)]
        public bool IsFixedSize
        {
            get => m_isFixedSize;
            set => UpdateProperty(ref m_isFixedSize, value);
        }

        [ManuscriptProperty("Show labels", Default = true)]
        public bool ShowLabels
        {
            get => m_showLabels;
            set => UpdateProperty(ref m_showLabels, value);
        }

        [ManuscriptProperty("Legacy show labels", Default = false)]
        public bool IsLegacyShowLabels
        {
            get => m_isLegacyShowLabels;
            set => UpdateProperty(ref m_isLegacyShowLabels, value);
        }

        /// <summary>
        /// Gets or sets the data language.
        /// </summary>
        [ManuscriptProperty("Data language", Default = Language.English)]
        public Language DataLanguage
        {
            get => m_dataLanguage;
            set => UpdateProperty(ref m_dataLanguage, value);
        }

        /// <summary>
        /// Gets or sets AnimateWhenState.
        /// </summary>
        [ManuscriptProperty("Animate state", Default = AnimateWhenState.AfterPrevious)]
        public AnimateWhenState AnimateState
        {
            get => m_animateState;
            set => UpdateProperty(ref m_animateState, value);
        }

        /// <summary>
        /// Gets or sets AnimationDelay.
        /// </summary>
        [ManuscriptProperty("Animation delay", Default = 0d)]
        public double AnimationDelay
        {
            get => m_animationDelay;
            set => UpdateProperty(ref m_animationDelay, value);
        }

        /// <summary>
        /// Gets or sets AnimationDuration.
        /// </summary>
        [ManuscriptProperty("Animation duration", Default = 3d)]
        public double AnimationDuration
        {
            get => m_animationDuration;
            set => UpdateProperty(ref m_animationDuration, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show values on hover.
        /// </summary>
        [ManuscriptProperty("Show Data Point Values On Hover", Default = true)]
        public bool ShowValuesOnHover
        {
            get => this.m_showValuesOnHover;
            set => UpdateProperty(ref m_showValuesOnHover, value);
        }

        /// <summary>
        /// Fields without an initializer start at the CLR default, which matches their declared
        /// Default. m_defaultGroupMargin, m_borderWidth and m_animationDelay start at 0, while
        /// m_borderRounding, m_thousandSeparator and the three Default*IsEnabled flags start at
        /// false.
        /// </summary>
        private double m_defaultGroupMargin;
        private TimeAxisProperties m_horizontalScale;
        private ValueAxisProperties m_horizontalValueScale;
        private ValueAxisProperties m_mainScale;
        private ValueAxisProperties m_alternateScale;
        private MainTitleProperties m_mainTitle;
        private SubtitleProperties m_subtitle;
        private LegendProperties m_legend;
        private CopyrightProperties m_copyright;
        private ToolTipStyleProperties m_toolTipStyle;
        private GraphAreaProperties m_graphArea;
        private double m_borderWidth;
        private bool m_borderRounding;
        private TemplateOrnamentProperties m_templateTextBoxOrnamentProperties;
        private TemplateOrnamentProperties m_templateLineOrnamentProperties;
        private TemplateOrnamentProperties m_templateCircleOrnamentProperties;
        private TemplateOrnamentProperties m_templateArrowOrnamentProperties;
        private TemplateAxisAnnotationProperties m_templateLineAxisAnnotationProperties;
        private TemplateObservationLabelProperties m_templateObservationLabelProperties;
        private TemplateRangePaintProperties m_templateRangePaintProperties;
        private RangePaintCollectionProperties m_rangePaint;
        private TemplateAxisAnnotationValueLabelProperties m_templateAxisAnnotationValueLabelProperties;
        private bool m_thousandSeparator;
        private TemplateGraphProperties m_templateGraphProperties1;
        private TemplateGraphProperties m_templateGraphProperties2;
        private TemplateGraphProperties m_templateGraphProperties3;
        private TemplateGraphProperties m_templateGraphProperties4;
        private TemplateGraphProperties m_templateGraphProperties5;
        private TemplateGraphProperties m_templateGraphProperties6;
        private TemplateGraphProperties m_templateGraphProperties7;
        private TemplateGraphProperties m_templateGraphProperties8;
        private PaneCollectionProperties m_panes;

        private int m_paneIndex;
        private IExpressionContextData m_paneContext;

        private bool m_defaultAxisValueLabelsIsEnabled;
        private bool m_defaultHorizontalAxisValueLabelsIsEnabled;
        private bool m_defaultAxisAnnotationLabelsIsEnabled;
        private SeriesCalendar m_calendar;
        private Language m_dataLanguage;
        private AnimateWhenState m_animateState;
        private double m_animationDelay;
        private double m_animationEndDelay;

        private double m_minimumIndentationLeft;
        private double m_minimumIndentationRight;
        private double m_minimumIndentationTop;
        private double m_minimumIndentationBottom;
        private ChartSizeUnit m_unit;
        private Size m_presentationSizeInUnit;
        private bool m_isFixedSize;

        private string m_paneIndexSource;
        private string m_paneHeightSource;
        private string m_backgroundSource;
        private string m_borderColorSource;
        private string m_defaultFontFamilySource;
        private string m_defaultGraphMarginSource;
        private string m_defaultGroupMarginSource;
        private string m_borderWidthSource;
        private string m_borderRoundingSource;
        private string m_borderPaddingSource;
        private string m_chartInkDataSource;
        private string m_defaultObservationLabelTextSource;
        private string m_defaultAxisValueLabelTextSource;
        private string m_defaultHorizontalAxisValueLabelTextSource;
        private string m_localeNameSource;
        private string m_rightAxisDesignatorSource;
        private string m_leftAxisDesignatorSource;
        private string m_thousandSeparatorSource;
        private string m_paneMarginSource;
        private string m_includeSeriesAutomaticallySource;
        private string m_defaultLegendTextSource;
        private string m_defaultAxisValueLabelsIsEnabledSource;
        private string m_defaultHorizontalAxisValueLabelsIsEnabledSource;
        private string m_defaultAxisAnnotationLabelsIsEnabledSource;
        private string m_dataLanguageSource;
        private string m_animateStateSource;
        private string m_animationDelaySource;
        private string m_animationDurationSource;
        private string m_showValuesOnHoverSource;
        private string m_animationEndDelaySource;
        private string m_minimumIndentationLeftSource;
        private string m_minimumIndentationRightSource;
        private string m_minimumIndentationTopSource;
        private string m_minimumIndentationBottomSource;
        private string m_unitSource;
        private string m_presentationSizeInUnitSource;
        private string m_isFixedSizeSource;
        private string m_showLabelsSource;
        private string m_isLegacyShowLabelsSource;
        private bool m_showLabels = true;
        private bool m_lineGraphGroupReversedZOrder;
        private bool m_graphGroupsReversedZOrder;
        private string m_lineGraphGroupReversedZOrderSource;
        private string m_graphGroupsReversedZOrderSource;
        /// <summary>
        /// Each initializer below repeats the Default of the matching ManuscriptProperty attribute.
        /// For example, m_borderPadding = 8d matches Default = 8d, m_paneMargin = 4d matches
        /// Default = 4d, and m_animationDuration = 3d matches Default = 3d. Change both together,
        /// or a freshly constructed instance and the declared default will disagree.
        /// </summary>
        private Color m_borderColor = Colors.Black;
        /// <summary>
        /// A new FontFamily is created for each instance, so separate charts never share one object
        /// through this default.
        /// </summary>
        private FontFamily m_defaultFontFamily = new FontFamily("Arial");
        private double m_defaultGraphMargin = 0.1;
        private string m_chartInkData = string.Empty;
        private double m_borderPadding = 8d;
        private string m_localeName = string.Empty;
        /// <summary>
        /// Both designators include their leading comma and space, in the field and in the
        /// attribute Default alike. Keep the two identical when editing.
        /// </summary>
        private string m_rightAxisDesignator = ", rhs";
        private string m_leftAxisDesignator = ", lhs";
        private double m_paneHeight = 1d;
        private double m_paneMargin = 4d;
        private bool m_includeSeriesAutomatically = true;
        private string m_defaultLegendText = "{s .GraphText}";
        /// <summary>
        /// Must equal the attribute Default character for character, including the escaped quotes,
        /// for the same reason as the other defaults.
        /// </summary>
        private string m_defaultObservationLabelText = "{s .Date -m -s \" \"}{s .ValueLabel -m -s \" \"}{s .Value}";
        private string m_defaultAxisValueLabelText = "{s .Value}";
        /// <summary>
        /// The vertical and horizontal axis label defaults are separate fields with equal text.
        /// Changing one does not change the other.
        /// </summary>
        private string m_defaultHorizontalAxisValueLabelText = "{s .Value}";
        private GradientColor m_background = GradientColor.Default;
        private Color m_backgroundColor = Colors.White;
        private double m_animationDuration = 3d;
        private bool m_showValuesOnHover = true;
    }
}

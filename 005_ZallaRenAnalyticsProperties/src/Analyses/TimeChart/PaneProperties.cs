using System;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using CommunityToolkit.Mvvm.Messaging;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart;

/// <summary>
/// Properties that represent a single ordinary pane.
/// </summary>
[ManuscriptGenerator]
[CLSCompliant(false)]
public partial class PaneProperties : ChannelIdPropertiesBase, IPaneProperties
{
    /// <summary>
    /// Default observation value text.
    /// </summary>
    private const string TheDefaultObservationValueLabelText = "{s .Date -m -s \" \"}{s .ValueLabel -m -s \" \"}{s .Value}";

    /// <summary>
    /// Default axis value text.
    /// </summary>
    private const string TheDefaultAxisValueLabelText = "{s .Value}";

    #region Variables

    private ValueAxisProperties m_mainScale;
    private ValueAxisProperties m_alternateScale;
    private GraphAreaProperties m_graphArea;
    private RangePaintCollectionProperties m_rangePaint;
    private GridLinesProperties m_verticalGridLines;
    private GridLinesProperties m_verticalValueGridLines;
    private bool m_showLegendLabels = false;
    private bool m_defaultAxisValueLabelsIsEnabled = false;
    private bool m_defaultAxisAnnotationLabelsIsEnabled = false;
    private IExpressionContextData? m_paneContext;
    /// <summary>
    /// Subtitle, the scales, graph area, range paint and grid lines start null and rely on being
    /// assigned after construction.
    /// </summary>
    private SubtitleProperties m_subtitle;

    private string? m_paneIndexSource;
    private string? m_paneHeightSource;
    private string? m_chartInkDataSource;
    private string? m_showLegendLabelsSource;
    private string? m_defaultObservationLabelTextSource;
    private string? m_defaultAxisValueLabelTextSource;
    private string? m_defaultAxisValueLabelsIsEnabledSource = null;
    private string? m_defaultAxisAnnotationLabelsIsEnabledSource = null;

    /// <summary>
    /// Starts as an empty string, never null, so consumers of ChartInkData need no null check until
    /// a caller assigns one.
    /// </summary>
    private string m_chartInkData = string.Empty;
    /// <summary>
    /// A height of 1 matches the manuscript default; the value is a plain double and is not
    /// range-checked here, so zero or negative heights pass through unchanged.
    /// </summary>
    private double m_paneHeight = 1;
    /// <summary>
    /// int.MaxValue matches the manuscript default and marks a pane that has not been given an
    /// explicit position.
    /// </summary>
    private int m_paneIndex = int.MaxValue;
    /// <summary>
    /// The default template and the attribute Default both use the same constant, so changing the
    /// constant keeps the stored value and the manuscript default in step.
    /// </summary>
    private string m_defaultObservationLabelText = TheDefaultObservationValueLabelText;
    private string m_defaultAxisValueLabelText = TheDefaultAxisValueLabelText;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="PaneProperties"/> class.
    /// </summary>
    public PaneProperties()
    {
        AxisAnnotationCollection = new AxisAnnotationCollectionProperties();
        // The ornament collection is handed this pane as its owner, so it is built in the
        // constructor rather than by an initializer; both collections are get-only and are never
        // replaced after construction.
        OrnamentCollection = new OrnamentCollectionProperties(this);
    }

    /// <summary>
    /// Settings specified by the context. Visual environment for the pane.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [PresentationProperty]
    public IExpressionContextData? PaneContext
    {
        get => m_paneContext;
        set => UpdateProperty(ref m_paneContext, value);
    }

    /// <summary>
    /// Gets and sets the pane index.
    /// </summary>
    [ManuscriptProperty("Pane index", Default = int.MaxValue)]
    public int PaneIndex
    {
        get => m_paneIndex;
        set => UpdateProperty(ref m_paneIndex, value);
    }

    /// <summary>
    /// Gets and sets the pane height (as a double).
    /// </summary>
    [ManuscriptProperty("Pane height", Default = 1.0d)]
    public double PaneHeight
    {
        get => m_paneHeight;
        set => UpdateProperty(ref m_paneHeight, value);
    }

    /// <summary>
    /// Gets and sets the subtitle for the pane.
    /// </summary>
    [ManuscriptNestedProperty]
    public SubtitleProperties Subtitle
    {
        get => m_subtitle;
        set => UpdateProperty(ref m_subtitle, value);
    }

    /// <summary>
    /// Gets or sets properties that define the main Y-axis scale.
    /// </summary>
    [ManuscriptNestedProperty]
    public ValueAxisProperties MainScale
    {
        get => m_mainScale;
        set => UpdateProperty(ref m_mainScale, value);
    }

    /// <summary>
    /// Gets or sets properties that define the alternate Y-axis scale.
    /// </summary>
    [ManuscriptNestedProperty]
    public ValueAxisProperties AlternateScale
    {
        get => m_alternateScale;
        set => UpdateProperty(ref m_alternateScale, value);
    }

    /// <summary>
    /// Gets or sets print properties that define the surface on which the data would be plotted. That
    /// surface is the clipping area which doesn't include the value and date axes.
    /// </summary>
    [ManuscriptNestedProperty]
    public GraphAreaProperties GraphArea
    {
        get => m_graphArea;
        set => UpdateProperty(ref m_graphArea, value);
    }

    /// <summary>
    /// Gets or sets the serialized storage for any user annotations drawn on the chart.
    /// </summary>
    [ManuscriptProperty("Annotation drawing", Default = "")]
    public string ChartInkData
    {
        get => m_chartInkData;
        set => UpdateProperty(ref m_chartInkData, value);
    }

    /// <summary>
    /// Gets a collection of pane-level ornaments.
    /// </summary>
    [ManuscriptNestedProperty]
    public OrnamentCollectionProperties OrnamentCollection
    {
        get;
    }

    /// <summary>
    /// Gets a collection of axis annotations.
    /// </summary>
    [ManuscriptNestedProperty]
    public AxisAnnotationCollectionProperties AxisAnnotationCollection
    {
        get;
    }

    /// <summary>
    /// Gets or sets range painting specification.
    /// </summary>
    [ManuscriptNestedProperty]
    public RangePaintCollectionProperties RangePaint
    {
        get => m_rangePaint;
        set => UpdateProperty(ref m_rangePaint, value);
    }

    /// <summary>
    /// Gets or sets properties that determine whether the pane displays a vertical gridline.
    /// </summary>
    [ManuscriptNestedProperty]
    public GridLinesProperties VerticalGridLines
    {
        get => m_verticalGridLines;
        set => UpdateProperty(ref m_verticalGridLines, value);
    }

    // Explicit interface implementation for VerticalGridLines since this concrete type must be
    // mutable from within our library (because there are no user-specified values). For access to
    // PaneProperties from outside of our library, we don't allow access to the mutable type, but
    // instead we allow access via the interface.
    IGridLinesProperties IPaneProperties.VerticalGridLines => VerticalGridLines;

    /// <summary>
    /// Gets or sets properties that determine whether the pane displays data at value intervals.
    /// </summary>
    [ManuscriptNestedProperty]
    public GridLinesProperties VerticalValueGridLines
    {
        get => m_verticalValueGridLines;
        set => UpdateProperty(ref m_verticalValueGridLines, value);
    }

    // Explicit interface implementation for VerticalValueGridLines since this concrete type must be mutable
    // from within our library (because there are no user-specified values). For access to PaneProperties
    // from outside of our library, we don't allow access to the mutable type, but instead we allow access
    // via the interface.
    IGridLinesProperties IPaneProperties.VerticalValueGridLines => VerticalValueGridLines;

    /// <summary>
    /// Unlike most settings, Legend is an auto-property, so replacing it raises no change
    /// notification to bound views.
    /// </summary>
    [ManuscriptNestedProperty]
    public LegendProperties Legend { get; set; }

    /// <summary>
    /// Defaults to false both here and in the field, so a pane shows no legend labels unless a
    /// document or variable turns them on.
    /// </summary>
    [ManuscriptProperty("Show legend labels", Default = false)]
    public bool ShowLegendLabels
    {
        get => m_showLegendLabels;
        set => UpdateProperty(ref m_showLegendLabels, value);
    }

    /// <summary>
    /// Gets or sets default observation label text
    /// </summary>
    [ManuscriptProperty("Default observation label text", Default = TheDefaultObservationValueLabelText)]
    public string DefaultObservationLabelText
    {
        get => m_defaultObservationLabelText;
        set => UpdateProperty(ref m_defaultObservationLabelText, value);
    }

    /// <summary>
    /// Gets or sets default axis value label text
    /// </summary>
    [ManuscriptProperty("Default axis value label text", Default = TheDefaultAxisValueLabelText)]
    public string DefaultAxisValueLabelText
    {
        get => m_defaultAxisValueLabelText;
        set => UpdateProperty(ref m_defaultAxisValueLabelText, value);
    }

    /// <summary>
    /// Off by default; DefaultAxisValueLabelText only supplies the template for when these labels
    /// are enabled.
    /// </summary>
    [ManuscriptProperty("Axis value labels default", Default = false)]
    public bool DefaultAxisValueLabelsIsEnabled
    {
        get => m_defaultAxisValueLabelsIsEnabled; 
        set => UpdateProperty(ref m_defaultAxisValueLabelsIsEnabled, value);
    }

    [ManuscriptProperty("Axis annotation labels default", Default = false)]
    public bool DefaultAxisAnnotationLabelsIsEnabled
    {
        get => m_defaultAxisAnnotationLabelsIsEnabled; 
        set => UpdateProperty(ref m_defaultAxisAnnotationLabelsIsEnabled, value);
    }

    [ManuscriptNestedProperty]
    public CopyrightProperties Copyright
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the source for variable that generates the pane index. The 
    /// value must be of the correct type. Also, setting this property may have a side
    /// effect of modifying the <see cref="PaneIndex"/> property if the variable
    /// specified by the source value reads and stores its value.
    /// </summary>
    /// <value>
    /// The pane index source.
    /// </value>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(PaneIndex) })]
    public string? PaneIndexSource
    {
        get => m_paneIndexSource;
        // Source properties use SetProperty while their targets use UpdateProperty, so assigning a
        // source name does not itself go through the same change path as the value it drives.
        set => SetProperty(ref m_paneIndexSource, value);
    }

    /// <summary>
    /// Gets or sets the source for variable that generates the pane height. The 
    /// value must be of the correct type. Also, setting this property may have a side
    /// effect of modifying the <see cref="PaneHeight"/> property if the variable
    /// specified by the source value reads and stores its value.
    /// </summary>
    /// <value>
    /// The pane height source.
    /// </value>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(PaneHeight) })]
    public string? PaneHeightSource
    {
        get => m_paneHeightSource;
        set => SetProperty(ref m_paneHeightSource, value);
    }

    /// <summary>
    /// Lets a document variable supply the serialized annotation drawing instead of the stored
    /// string.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ChartInkData) })]
    public string? ChartInkDataSource
    {
        get => m_chartInkDataSource;
        set => SetProperty(ref m_chartInkDataSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowLegendLabels) })]
    public string? ShowLegendLabelsSource
    {
        get => m_showLegendLabelsSource;
        set => SetProperty(ref m_showLegendLabelsSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultObservationLabelText) })]
    public string? DefaultObservationLabelTextSource
    {
        get => m_defaultObservationLabelTextSource;
        set => SetProperty(ref m_defaultObservationLabelTextSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultAxisValueLabelText) })]
    public string? DefaultAxisValueLabelTextSource
    {
        get => m_defaultAxisValueLabelTextSource;
        set => SetProperty(ref m_defaultAxisValueLabelTextSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultAxisValueLabelsIsEnabled) })]
    public string? DefaultAxisValueLabelsIsEnabledSource
    {
        get => m_defaultAxisValueLabelsIsEnabledSource;
        set => SetProperty(ref m_defaultAxisValueLabelsIsEnabledSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultAxisAnnotationLabelsIsEnabled) })]
    public string? DefaultAxisAnnotationLabelsIsEnabledSource
    {
        get => m_defaultAxisAnnotationLabelsIsEnabledSource;
        set => SetProperty(ref m_defaultAxisAnnotationLabelsIsEnabledSource, value);
    }

    /// <summary>
    /// Gets the channel ID.
    /// This is externally publicized through <see cref="IPaneProperties"/>.
    /// </summary>
    string IPaneProperties.ChannelId => ChannelId;
}

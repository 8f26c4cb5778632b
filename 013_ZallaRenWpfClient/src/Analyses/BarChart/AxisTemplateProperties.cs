/*
 * Holds the axis appearance settings that AxisProperties builds on: font, tick mark color and
 * mode, minor tick marks, major and minor grid lines, and axis location. The seven scalar settings
 * are ManuscriptProperty values with a label and Default, each paired with a string Source
 * property whose VariableTargets names it, and every setter goes through UpdateProperty from
 * PropertyChangedBase. Font and the two grid line sets are nested objects fixed at construction,
 * either created fresh by the public constructor or supplied by a derived class through the
 * protected one.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.BarChart;

[ManuscriptGenerator]
public class AxisTemplateProperties : PropertyChangedBase
{
    /// <summary>
    /// Creates three new objects, so major and minor grid lines get separate GridLineProperties
    /// instances and editing one leaves the other unchanged.
    /// </summary>
    public AxisTemplateProperties()
        : this(new FontProperties(), new GridLineProperties(), new GridLineProperties())
    {
    }

    /// <summary>
    /// Derived classes pass their own font and grid line objects; they are stored as given, with no
    /// null check, and nothing stops the same instance being used for both grid line slots.
    /// </summary>
    protected AxisTemplateProperties(FontProperties font,
                                     GridLineProperties majorGridLines,
                                     GridLineProperties minorGridLines)
    {
        // These three properties are get-only, so this constructor is the only place they are set;
        // later changes go through the nested objects' own members.
        Font = font;
        MajorGridLines = majorGridLines;
        MinorGridLines = minorGridLines;
    }


    /// <summary>
    ///     Axis font
    /// </summary>
    [ManuscriptNestedProperty]
    [ActualProperty]
    public FontProperties Font { get; }

    /// <summary>
    ///     Axis tick mark color
    /// </summary>
    [ManuscriptProperty("Tick mark color", Default = "Black")]
    public Color TickMarkColor
    {
        get => m_tickMarkColor;
        // m_tickMarkColor has no initializer, so it holds default(Color) until set; this class
        // does not apply the attribute's "Black".
        set => UpdateProperty(ref m_tickMarkColor, value);
    }

    /// <summary>
    ///     The type of ticks displayed in the axis (major ticks, minor ticks, or all)
    /// </summary>
    [ManuscriptProperty("Axis tick mode", Default = AxisTickMode.All)]
    public AxisTickMode TickMode
    {
        get => m_tickMode;
        set => UpdateProperty(ref m_tickMode, value);
    }

    /// <summary>
    ///     Minor tick marks are displayed for this axis
    /// </summary>
    [ManuscriptProperty("Show minor tick marks", Default = false)]
    public bool ShowMinorTickMarks
    {
        get => m_showMinorTickMarks;
        set => UpdateProperty(ref m_showMinorTickMarks, value);
    }

    /// <summary>
    ///     Minor tick mark divisions
    /// </summary>
    [ManuscriptProperty("Minor tick mark divisions", Default = 5)]
    public int MinorTickMarkDivisions
    {
        get => m_minorTickMarkDivisions;
        // Starts at 0 because the field has no initializer; the attribute's Default of 5 is not
        // applied anywhere in this class.
        set => UpdateProperty(ref m_minorTickMarkDivisions, value);
    }

    /// <summary>
    ///     Major grid lines are displayed for this axis
    /// </summary>
    [ManuscriptProperty("Show major grid lines", Default = true)]
    public bool ShowMajorGridLines
    {
        get => m_showMajorGridLines;
        // Starts false from the field even though the attribute Default is true; only a setter
        // call changes it.
        set => UpdateProperty(ref m_showMajorGridLines, value);
    }

    /// <summary>
    ///     Major grid lines
    /// </summary>
    [ManuscriptNestedProperty]
    [ActualProperty]
    public GridLineProperties MajorGridLines { get; }

    /// <summary>
    ///     Minor grid lines are displayed for this axis
    /// </summary>
    [ManuscriptProperty("Show minor grid lines", Default = false)]
    public bool ShowMinorGridLines
    {
        get => m_showMinorGridLines;
        set => UpdateProperty(ref m_showMinorGridLines, value);
    }

    /// <summary>
    ///     Minor grid lines
    /// </summary>
    [ManuscriptNestedProperty]
    [ActualProperty]
    public GridLineProperties MinorGridLines { get; }
    
    /// <summary>
    ///     Axis location
    /// </summary>
    [ManuscriptProperty("Default axis location", Default = AxisLocation.Left)]
    public AxisLocation AxisLocation
    {
        // The property shares its type's name, and C# still resolves AxisLocation.Left in the
        // attribute to the enum member because the member's name and type match.
        get => m_axisLocation;
        set => UpdateProperty(ref m_axisLocation, value);
    }

    #region [ Sources ]

    /// <summary>
    /// Same pattern as in AxisProperties: nameof ties this Source to TickMarkColor so a rename of
    /// the target stays in step.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TickMarkColor) })]
    public string TickMarkColorSource
    {
        get => m_tickMarkColorSource;
        set => UpdateProperty(ref m_tickMarkColorSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TickMode) })]
    public string TickModeSource
    {
        get => m_tickModeSource;
        set => UpdateProperty(ref m_tickModeSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowMinorTickMarks) })]
    public string ShowMinorTickMarksSource
    {
        get => m_showMinorTickMarksSource;
        set => UpdateProperty(ref m_showMinorTickMarksSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MinorTickMarkDivisions) })]
    public string MinorTickMarkDivisionsSource
    {
        get => m_minorTickMarkDivisionsSource;
        set => UpdateProperty(ref m_minorTickMarkDivisionsSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowMajorGridLines) })]
    public string ShowMajorGridLinesSource
    {
        get => m_showMajorGridLinesSource;
        set => UpdateProperty(ref m_showMajorGridLinesSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowMinorGridLines) })]
    public string ShowMinorGridLinesSource
    {
        get => m_showMinorGridLinesSource;
        set => UpdateProperty(ref m_showMinorGridLinesSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(AxisLocation) })]
    public string AxisLocationSource
    {
        get => m_axisLocationSource;
        set => UpdateProperty(ref m_axisLocationSource, value);
    }

    #endregion

    #region [ Data members ]

    /// <summary>
    /// None of these fields has an initializer, so each starts at its CLR default and the Source
    /// strings start null.
    /// </summary>
    private Color m_tickMarkColor;
    private AxisTickMode m_tickMode;
    private bool m_showMinorTickMarks;
    private int m_minorTickMarkDivisions;
    private bool m_showMajorGridLines;
    private bool m_showMinorGridLines;
    private AxisLocation m_axisLocation;

    private string m_tickMarkColorSource;
    private string m_tickModeSource;
    private string m_showMinorTickMarksSource;
    private string m_minorTickMarkDivisionsSource;
    private string m_showMajorGridLinesSource;
    private string m_showMinorGridLinesSource;
    private string m_axisLocationSource;

    #endregion
}

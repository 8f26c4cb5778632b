/*
 * Holds the styling settings for time-chart tool tips: the outer margin, the margin between
 * description and value, background and border colours, border rounding and width, value
 * alignment, and four nested text-setting objects for the title, point in time, description and
 * value. Every scalar setter stores its value through the base class's UpdateProperty helper.
 * Attributes give each property a label and a default for the manuscript machinery, and each
 * Default matches the field initializer. The string Source properties are each flagged IsSource
 * and name one styling property in VariableTargets. The public constructor creates the three
 * default text-setting subclasses, and derived classes can pass their own through the protected
 * constructor.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.TimeChart;

[ManuscriptGenerator]
public class ToolTipStyleProperties : PropertyChangedBase {
    /// <summary>
    /// Builds the default point-in-time, description and value text settings and hands them to the
    /// protected constructor, so on this path PointInTime, Description and Value are set before any
    /// caller can read them.
    /// </summary>
    public ToolTipStyleProperties()
        : this(new ToolTipPointInTimeTextProperties(), new ToolTipDescriptionTextProperties(), new ToolTipValueTextProperties()) {
    }

    #region Title
    /// <summary>
    /// Title is not routed through either constructor, so every instance gets its own settings with
    /// empty default text and Arial from this initializer.
    /// </summary>
    [ManuscriptNestedProperty]
    public ToolTipTextProperties Title { get; } = new ToolTipTextProperties("", "Arial");
    #endregion

    #region Tool tip margin
    /// <summary>
    /// The initial 3.0 must stay equal to the attribute's Default below, or a new instance would
    /// disagree with the default the attribute declares.
    /// </summary>
    private double m_margin = 3.0;

    [ManuscriptProperty("ToolTip Margin", Default = 3.0)]
    public double Margin {
        get => m_margin;
        set => UpdateProperty(ref m_margin, value);
    }
    #endregion

    #region Description and value margin
    private double m_descriptionAndValueMargin = 3.0;

    [ManuscriptProperty("ToolTip description and value Margin", Default = 3.0)]
    public double DescriptionAndValueMargin {
        get => m_descriptionAndValueMargin;
        set => UpdateProperty(ref m_descriptionAndValueMargin, value);
    }
    #endregion

    #region Background color
    private Color m_backgroundColor = Colors.White;

    [ManuscriptProperty("ToolTip Background color", Default = "White")]
    public Color BackgroundColor {
        get => m_backgroundColor;
        set => UpdateProperty(ref m_backgroundColor, value);
    }
    #endregion

    #region Border color
    private Color m_borderColor = Colors.Black;

    [ManuscriptProperty("ToolTip border color", Default = "Black")]
    public Color BorderColor {
        get => m_borderColor;
        set => UpdateProperty(ref m_borderColor, value);
    }
    #endregion

    #region Border rounding
    /// <summary>
    /// Starts false as the field's default value, which matches the attribute's Default = false.
    /// </summary>
    private bool m_borderRounding;

    [ManuscriptProperty("ToolTip border rounding", Default = false)]
    public bool BorderRounding {
        get => m_borderRounding;
        set => UpdateProperty(ref m_borderRounding, value);
    }
    #endregion

    #region Border width
    private double m_borderWidth = 1.0;

    [ManuscriptProperty("ToolTip border width", Default = 1.0)]
    public double BorderWidth {
        get => m_borderWidth;
        set => UpdateProperty(ref m_borderWidth, value);
    }
    #endregion

    #region Value alignment
    /// <summary>
    /// The initializer and the attribute's Default name the same enum member, Right.
    /// </summary>
    private HorizontalAlignment m_valueHorizontalAlignment = HorizontalAlignment.Right;

    [ManuscriptProperty("Value text horizontal alignment", Default = HorizontalAlignment.Right)]
    public HorizontalAlignment ValueHorizontalAlignment {
        get => m_valueHorizontalAlignment;
        set => UpdateProperty(ref m_valueHorizontalAlignment, value);
    }
    #endregion

    #region Point in time text mode and font
    /// <summary>
    /// Getter-only, so it is assigned only in the protected constructor and the object cannot be
    /// swapped afterwards, only edited.
    /// </summary>
    [ManuscriptNestedProperty]
    public ToolTipPointInTimeTextProperties PointInTime { get; }
    #endregion

    #region Description text mode and font

    [ManuscriptNestedProperty]
    public ToolTipDescriptionTextProperties Description { get; }
    #endregion

    #region Value text mode and font

    [ManuscriptNestedProperty]
    public ToolTipValueTextProperties Value { get; }
    #endregion

    /// <summary>
    /// Stores the three arguments as given with no null check, so a derived class that passes null
    /// leaves the matching property null.
    /// </summary>
    protected ToolTipStyleProperties(ToolTipPointInTimeTextProperties pointInTime, ToolTipDescriptionTextProperties description, ToolTipValueTextProperties value) {
        PointInTime = pointInTime;
        Description = description;
        Value = value;
    }

    #region Source fields

    /// <summary>
    /// Each Source field starts null. Its property lists exactly one target in VariableTargets,
    /// here ValueHorizontalAlignment, and shares the label "Variable source" with the other Source
    /// properties.
    /// </summary>
    private string m_valueHorizontalAlignmentSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ValueHorizontalAlignment) })]
    public string ValueHorizontalAlignmentSource {
        get => m_valueHorizontalAlignmentSource;
        set => UpdateProperty(ref m_valueHorizontalAlignmentSource, value);
    }

    /// <summary>
    /// Same pattern as above, targeting Margin; ValueHorizontalAlignment, Margin,
    /// DescriptionAndValueMargin, BackgroundColor, BorderColor, BorderRounding and BorderWidth each
    /// get one such source, while the nested text settings get none here.
    /// </summary>
    private string m_marginSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Margin) })]
    public string MarginSource {
        get => m_marginSource;
        set => UpdateProperty(ref m_marginSource, value);
    }

    private string m_descriptionAndValueMarginSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DescriptionAndValueMargin) })]
    public string DescriptionAndValueMarginSource {
        get => m_descriptionAndValueMarginSource;
        set => UpdateProperty(ref m_descriptionAndValueMarginSource, value);
    }

    private string m_backgroundColorSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BackgroundColor) })]
    public string BackgroundColorSource {
        get => m_backgroundColorSource;
        set => UpdateProperty(ref m_backgroundColorSource, value);
    }

    private string m_borderColorSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderColor) })]
    public string BorderColorSource {
        get => m_borderColorSource;
        set => UpdateProperty(ref m_borderColorSource, value);
    }

    /// <summary>
    /// Stored as a string even though its target BorderRounding is a bool, like every other Source
    /// property regardless of its target's type.
    /// </summary>
    private string m_borderRoundingSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderRounding) })]
    public string BorderRoundingSource {
        get => m_borderRoundingSource;
        set => UpdateProperty(ref m_borderRoundingSource, value);
    }

    private string m_borderWidthSource;

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderWidth) })]
    public string BorderWidthSource {
        get => m_borderWidthSource;
        set => UpdateProperty(ref m_borderWidthSource, value);
    }

    #endregion
}

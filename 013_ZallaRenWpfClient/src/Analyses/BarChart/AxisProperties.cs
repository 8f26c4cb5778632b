/*
 * Adds to the shared axis template the bar chart settings for value range, step length, decimals,
 * reversal, logarithmic or automatic scale and grading, plus flags for custom location, grid
 * lines, minor tick marks, tick mark color and tick mode. ManuscriptProperty settings carry a
 * label and a Default, and each one except the UseCustom* flags has a string Source property whose
 * VariableTargets names it. PresentationProperty values (HasUserDefinedValueRange, the Actual*
 * members) have neither, and nothing in this class computes them from the settings. Every setter
 * writes through UpdateProperty, so the class only holds state and imposes no call order.
 */
using System.Collections.Generic;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.WpfClient.ChartCommon;
using ZallaRen.Common.Extensions;
namespace ZallaRen.WpfClient.Analyses.BarChart;

/// <summary>
///     Axis properties
/// </summary>
[ManuscriptGenerator]
public class AxisProperties : AxisTemplateProperties
{
    // ReSharper disable once MemberCanBePrivate.Global
    protected AxisProperties(FontProperties font,
                             GridLineProperties majorGridLines,
                             GridLineProperties minorGridLines)
        : base(font, majorGridLines, minorGridLines)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="T:ZallaRen.WpfClient.Analyses.BarChart.AxisProperties" /> class.
    /// </summary>
    public AxisProperties()
    {
    }

    #region [ Axis range ]

    /// <summary>
    ///     Whether the range properties have been changed by the user.
    /// </summary>
    [PresentationProperty]
    public bool HasUserDefinedValueRange
    {
        get => m_hasUserDefinedValueRange;
        // Like every setter in both axis classes, the write goes through UpdateProperty inherited
        // from PropertyChangedBase; assigning an m_ field directly would bypass whatever that
        // method does.
        set => UpdateProperty(ref m_hasUserDefinedValueRange, value);
    }

    /// <summary>
    ///     Axis range minimum value
    /// </summary>
    [PresentationProperty]
    public double ActualValueRangeMinimum
    {
        get => m_actualValueRangeMinimum;
        // Unlike ValueRangeMinimum, this double setter passes no comparison to UpdateProperty, and
        // its field has no initializer, so it starts at 0 rather than NaN.
        set => UpdateProperty(ref m_actualValueRangeMinimum, value);
    }

    /// <summary>
    ///     Axis range maximum value
    /// </summary>
    [PresentationProperty]
    public double ActualValueRangeMaximum
    {
        get => m_actualValueRangeMaximum;
        set => UpdateProperty(ref m_actualValueRangeMaximum, value);
    }

    #endregion

    #region [ Auto properties ]

    /// <summary>
    ///     Use custom axis location
    /// </summary>
    [ManuscriptProperty("Use custom axis location", Default = false, IsPinning = true)]
    public bool UseCustomLocation
    {
        // IsPinning = true appears on this and the four other UseCustom* flags and on nothing else
        // here; none of the five has a Source property.
        get => m_useCustomLocation;
        set => UpdateProperty(ref m_useCustomLocation, value);
    }

    /// <summary>
    ///     Use custom grid lines
    /// </summary>
    [ManuscriptProperty("Use custom grid lines", Default = false, IsPinning = true)]
    public bool UseCustomGridLines
    {
        get => m_useCustomGridLines;
        set => UpdateProperty(ref m_useCustomGridLines, value);
    }

    /// <summary>
    ///     Use custom minor tick marks
    /// </summary>
    [ManuscriptProperty("Use custom minor tick marks", Default = false, IsPinning = true)]
    public bool UseCustomMinorTickMarks
    {
        get => m_useCustomMinorTickMarks;
        set => UpdateProperty(ref m_useCustomMinorTickMarks, value);
    }

    /// <summary>
    ///     Use custom tick mark color
    /// </summary>
    [ManuscriptProperty("Use custom tick mark color", Default = false, IsPinning = true)]
    public bool UseCustomTickMarkColor
    {
        get => m_useCustomTickMarkColor;
        set => UpdateProperty(ref m_useCustomTickMarkColor, value);
    }

    /// <summary>
    ///     Use custom tick mode
    /// </summary>
    [ManuscriptProperty("Use custom tick mode", Default = false, IsPinning = true)]
    public bool UseCustomTickMode
    {
        get => m_useCustomTickMode;
        set => UpdateProperty(ref m_useCustomTickMode, value);
    }

    /// <summary>
    ///     Axis range minimum value
    /// </summary>
    [ManuscriptProperty("Value range minimum", Default = double.NaN)]
    public double ValueRangeMinimum
    {
        get => m_valueRangeMinimum;
        // NaN is both the attribute Default and the field's starting value;
        // DoubleExtension.IsEqualValue is handed to UpdateProperty as the comparison, as it also
        // is for ValueRangeMaximum, StepLength and LogarithmicScaleStep.
        set => UpdateProperty(ref m_valueRangeMinimum, value, DoubleExtension.IsEqualValue);
    }

    /// <summary>
    ///     Axis range maximum value
    /// </summary>
    [ManuscriptProperty("Value range maximum", Default = double.NaN)]
    public double ValueRangeMaximum
    {
        get => m_valueRangeMaximum;
        set => UpdateProperty(ref m_valueRangeMaximum, value, DoubleExtension.IsEqualValue);
    }

    /// <summary>
    ///     Step size for axis
    /// </summary>
    [ManuscriptProperty("Step length", Default = double.NaN)]
    public double StepLength
    {
        get => m_stepLength;
        set => UpdateProperty(ref m_stepLength, value, DoubleExtension.IsEqualValue);
    }

    /// <summary>
    ///     Number of decimals
    /// </summary>
    [ManuscriptProperty("Decimals", Default = -1)]
    public int Decimals
    {
        // Starts at -1 through the field initializer, the same value the attribute declares as
        // Default.
        get => m_decimals;
        set => UpdateProperty(ref m_decimals, value);
    }

    /// <summary>
    ///     Whether the axis is reversed
    /// </summary>
    [ManuscriptProperty("Is reversed", Default = false)]
    public bool IsReversed
    {
        // IsReversed and IsReversed2 share the label "Is reversed" and each has its own Source;
        // neither setter writes ActualIsReversed, which is a separate presentation value.
        get => m_isReversed;
        set => UpdateProperty(ref m_isReversed, value);
    }

    /// <summary>
    ///     Whether the axis is reversed
    /// </summary>
    [ManuscriptProperty("Is reversed", Default = WpfClient.Analyses.IsReversed.Auto)]
    public IsReversed IsReversed2
    {
        // The attribute spells the default as WpfClient.Analyses.IsReversed.Auto because inside
        // this class the simple name IsReversed binds to the bool property above, not to the enum
        // type.
        get => m_isReversed2;
        set => UpdateProperty(ref m_isReversed2, value);
    }

    /// <summary>
    ///     Whether the axis is reversed
    /// </summary>
    [PresentationProperty]
    public bool ActualIsReversed
    {
        get => m_actualIsReversed;
        set => UpdateProperty(ref m_actualIsReversed, value);
    }

    /// <summary>
    ///     Whether to use a logarithmic scale.
    /// </summary>
    [ManuscriptProperty("Logarithmic scale", Default = false)]
    public bool UseLogarithmicScale
    {
        get => m_useLogarithmicScale;
        set => UpdateProperty(ref m_useLogarithmicScale, value);
    }

    /// <summary>
    ///     Value step size of a logarithmic base 10 scale.
    /// </summary>
    [ManuscriptProperty("Logarithmic scale step", Default = double.NaN)]
    public double LogarithmicScaleStep
    {
        get => m_logarithmicScaleStep;
        set => UpdateProperty(ref m_logarithmicScaleStep, value, DoubleExtension.IsEqualValue);
    }

    /// <summary>
    ///     Switch between linear and logarithmic scale, or automatically determine the scale from the axis value range.
    /// </summary>
    [ManuscriptProperty("Scale mode", Default = ChartScaleMode.Auto)]
    public ChartScaleMode ScaleMode
    {
        // m_scaleMode has no initializer, so it starts at the enum's zero value; nothing in this
        // class assigns the attribute's Auto.
        get => m_scaleMode;
        set => UpdateProperty(ref m_scaleMode, value);
    }

    /// <summary>
    ///     Grading of the axis.
    /// </summary>
    [ManuscriptProperty("Grading", Default = "")]
    public string Grading
    {
        get => m_grading;
        // Starts as string.Empty, matching Default; ActualGradings is a separate presentation list
        // and is not touched by this setter.
        set => UpdateProperty(ref m_grading, value);
    }

    /// <summary>
    ///     The actual gradings of the axis.
    /// </summary>
    [PresentationProperty]
    public IReadOnlyList<Grading> ActualGradings
    {
        // m_actualGradings has no initializer, so this returns null until something assigns a
        // list; readers must handle null.
        get => m_actualGradings;
        set => UpdateProperty(ref m_actualGradings, value);
    }

    #endregion

    #region [ Sources ]

    /// <summary>
    /// Each Source string is tied to one setting through VariableTargets; nameof keeps that link
    /// compile-checked, so renaming ValueRangeMinimum updates this array instead of leaving a stale
    /// name.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ValueRangeMinimum) })]
    public string ValueRangeMinimumSource
    {
        get => m_valueRangeMinimumSource;
        set => UpdateProperty(ref m_valueRangeMinimumSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ValueRangeMaximum) })]
    public string ValueRangeMaximumSource
    {
        get => m_valueRangeMaximumSource;
        set => UpdateProperty(ref m_valueRangeMaximumSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(StepLength) })]
    public string StepLengthSource
    {
        get => m_stepLengthSource;
        set => UpdateProperty(ref m_stepLengthSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Decimals) })]
    public string DecimalsSource
    {
        get => m_decimalsSource;
        set => UpdateProperty(ref m_decimalsSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsReversed) })]
    public string IsReversedSource
    {
        get => m_isReversedSource;
        set => UpdateProperty(ref m_isReversedSource, value);
    }

    /// <summary>
    /// Targets the enum-typed IsReversed2, not the bool IsReversed, which has its own
    /// IsReversedSource above.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsReversed2) })]
    public string IsReversed2Source
    {
        get => m_isReversed2Source;
        set => UpdateProperty(ref m_isReversed2Source, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(UseLogarithmicScale) })]
    public string UseLogarithmicScaleSource
    {
        get => m_useLogarithmicScaleSource;
        set => UpdateProperty(ref m_useLogarithmicScaleSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LogarithmicScaleStep) })]
    public string LogarithmicScaleStepSource
    {
        get => m_logarithmicScaleStepSource;
        set => UpdateProperty(ref m_logarithmicScaleStepSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ScaleMode) })]
    public string ScaleModeSource
    {
        get => m_scaleModeSource;
        set => UpdateProperty(ref m_scaleModeSource, value);
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Grading) })]
    public string GradingSource
    {
        get => m_gradingSource;
        set => UpdateProperty(ref m_gradingSource, value);
    }

    #endregion

    #region [ Data members ]

    /// <summary>
    /// Fields without an initializer start at the CLR default (false, 0, null); the initializers
    /// for Decimals, StepLength, LogarithmicScaleStep, the value range and Grading mirror their
    /// attribute Defaults.
    /// </summary>
    private bool m_useCustomLocation;
    private double m_actualValueRangeMinimum;
    private double m_actualValueRangeMaximum;
    private int m_decimals = -1;
    private double m_stepLength = double.NaN;
    private bool m_isReversed;
    private bool m_useLogarithmicScale;
    private double m_logarithmicScaleStep = double.NaN;
    private ChartScaleMode m_scaleMode;
    private bool m_useCustomGridLines;
    private bool m_useCustomMinorTickMarks;
    private bool m_useCustomTickMarkColor;
    private bool m_useCustomTickMode;
    private bool m_hasUserDefinedValueRange;

    private double m_valueRangeMinimum = double.NaN;
    private double m_valueRangeMaximum = double.NaN;
    private IReadOnlyList<Grading> m_actualGradings;
    private bool m_actualIsReversed;
    /// <summary>
    /// All Source strings start null, not empty.
    /// </summary>
    private string m_valueRangeMinimumSource;
    private string m_valueRangeMaximumSource;
    private string m_stepLengthSource;
    private string m_decimalsSource;
    private string m_isReversedSource;
    private string m_isReversed2Source;
    private string m_useLogarithmicScaleSource;
    private string m_logarithmicScaleStepSource;
    private string m_scaleModeSource;
    private string m_gradingSource;
    private string m_grading = string.Empty;
    /// <summary>
    /// Starts at default(IsReversed); nothing in this class sets it to the attribute's Auto.
    /// </summary>
    private IsReversed m_isReversed2;

    #endregion
}

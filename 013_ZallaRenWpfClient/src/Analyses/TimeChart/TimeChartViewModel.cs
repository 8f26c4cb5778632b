/*
 * Defines the settable models behind a time chart's value axis and its value labels, plus the set
 * of document property names the chart window recognises. Manuscript properties, those marked with
 * a Default, are the saved settings. Presentation properties such as Title, ActualIsReversed and
 * ActualGradings carry values that other code works out and pushes in. Every XxxSource string
 * names the properties it feeds through VariableTargets, and FontSource alone feeds six font
 * properties at once. Nearly every setter goes through UpdateProperty with its own nameof name.
 * ValueLabelProperties keeps one series reference as both a string id and a PointInTime,
 * converting between them on each set.
 */
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.SeriesDefinition.Standard;
using ZallaRen.Analytics.TraceSelector;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.WpfControls.Analytics.Analyses;
using ZallaRen.WpfClient.ChartCommon;
using ZallaRen.WpfClient.Commands;
using ZallaRen.WpfClient.DialogServices;
using ZallaRen.WpfClient.Presentation;
using ZallaRen.WpfClient.Utilities;
using DocumentFormat.OpenXml.Bibliography;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Windows.System;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ChangeType = ZallaRen.DataSeries.ChangeType;
using Visibility = ZallaRen.WpfClient.ChartCommon.Visibility;
using static ZallaRen.WpfClient.Analyses.TimeChart.TimeChartViewModel;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    #region Manuscripts

    /// <summary>
    /// Value axis properties.
    /// </summary>
    [ManuscriptGenerator]
    public class ValueAxisProperties : PropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// No initializer and no manuscript Default, so the font family stays null until a
        /// manuscript, a FontSource variable or a caller sets it.
        /// </summary>
        private FontFamily m_fontFamily;
        /// <summary>
        /// Starts at 12 to agree with the manuscript Default, which the attribute gives as the
        /// string "12".
        /// </summary>
        private double m_fontSize = 12;
        /// <summary>
        /// Matches the manuscript default of Point declared on SelectedFontUnit.
        /// </summary>
        private FontUnit m_selectedFontUnit = FontUnit.Point;
        /// <summary>
        /// FontStyle, FontWeight and FontStretch start at Normal, Normal and Medium, although their
        /// manuscript attributes declare no Default.
        /// </summary>
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontWeight m_fontWeight = FontWeights.Normal;
        private FontStretch m_fontStretch = FontStretches.Medium;

        /// <summary>
        /// Both colours start at Black, the same value the manuscript attributes give in string
        /// form.
        /// </summary>
        private Color m_textColor = Colors.Black;
        private Color m_tickMarkColor = Colors.Black;

        /// <summary>
        /// Matches the manuscript default of Automatic declared on TitleMode.
        /// </summary>
        private ChartTitleMode m_titleMode = ChartTitleMode.Automatic;
        /// <summary>
        /// Starts as the empty string to agree with the manuscript Default of "".
        /// </summary>
        private string m_customTitle = String.Empty;
        /// <summary>
        /// Starts at None, matching the ScaleMode manuscript default.
        /// </summary>
        private ChartScaleMode m_scaleMode = ChartScaleMode.None;
        private bool m_showScaleInTitle = true;

        /// <summary>
        /// Both range ends start at NaN, the declared manuscript default; their setters compare
        /// with DoubleExtension.IsEqualValue instead of the == used by the other setters.
        /// </summary>
        private double m_displayRangeStart = Double.NaN;
        private double m_displayRangeEnd = Double.NaN;

        /// <summary>
        /// NaN here matches the manuscript Default of Double.NaN.
        /// </summary>
        private double m_stepLength = Double.NaN;
        /// <summary>
        /// -1 matches the Decimals manuscript default.
        /// </summary>
        private int m_decimals = -1;

        /// <summary>
        /// Uses the same BelnetorDefaults constant that the IsReversed attribute declares as its
        /// Default, so the field start and the manuscript default follow one value.
        /// </summary>
        private bool m_isReversed = BelnetorDefaults.TrendChartValueAxisIsReversed;
        /// <summary>
        /// Enum counterpart of the bool flag, starting at Auto. The namespace is written out
        /// because inside this class the plain name IsReversed binds to the bool property.
        /// </summary>
        private IsReversed m_isReversed2 = ZallaRen.WpfClient.Analyses.IsReversed.Auto;
        /// <summary>
        /// The major and minor grid line settings are null until assigned, and each is saved as a
        /// nested manuscript through the properties below.
        /// </summary>
        private MajorGridLinesProperties m_gridLines;
        private MinorGridLinesProperties m_minorGridLines;

        /// <summary>
        /// Left at the language default of false, which is also the declared manuscript default.
        /// </summary>
        private bool m_showMinorTickMarks;

        /// <summary>
        /// 5 matches the MinorTickMarkDivisions manuscript default.
        /// </summary>
        private int m_minorTickMarkDivisions = 5;

        /// <summary>
        /// false and NaN match the Default values declared on UseLogarithmicScale and
        /// LogarithmicScaleStep.
        /// </summary>
        private bool m_useLogarithmicScale = false;
        private double m_logarithmicScaleStep = double.NaN;

        /// <summary>
        /// Null until assigned; exposed as a nested manuscript through AxisTitle.
        /// </summary>
        private AxisTitleProperties m_axisTitle;

        // The actual title, which may depend on channel data (when the title mode is
        // automatic).
        private string m_title;

        /// <summary>
        /// Held only for presentation and not saved with the manuscript; the label model below
        /// keeps one of its own.
        /// </summary>
        private IExpressionContext m_expressionContext;

        /// <summary>
        /// Null until set; the saved grading is the Grading string, and this list is pushed in
        /// through ActualGradings.
        /// </summary>
        private IReadOnlyList<ChartCommon.Grading> m_actualGradings;
        /// <summary>
        /// The reversed state for this axis.
        /// </summary>
        private bool m_actualIsReversed;

        /// <summary>
        /// Step matches the TickMode manuscript default.
        /// </summary>
        private AxisTickMode m_tickMode = AxisTickMode.Step;
        private bool m_showLabels = true;

        /// <summary>
        /// Spacing and Distance both start at 5, agreeing with their Default of 5d.
        /// </summary>
        private double m_spacing = 5;

        private double m_distance = 5;

        /// <summary>
        /// Empty string matches the Grading manuscript default of "".
        /// </summary>
        private string m_grading = string.Empty;

        #endregion






        #region Public properties



        #region Manuscripts

        #region Title

        /// <summary>
        /// The saved, user-entered title text; Title below is a separate presentation value.
        /// </summary>
        [ManuscriptProperty("Value axis title text", Default = "")]
        public string CustomTitle
        {
            get { return m_customTitle; }
            set
            {
                UpdateProperty(ref m_customTitle, value, nameof(CustomTitle));
            }
        }

        /// <summary>
        /// Presentation only; the getter returns whatever was last set and works nothing out from
        /// CustomTitle, TitleMode or ScaleMode here.
        /// </summary>
        [PresentationProperty]
        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                UpdateProperty(ref m_title, value, nameof(Title));
            }
        }

        /// <summary>
        /// A PresentationProperty, so it is not among the saved manuscript settings.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set
            {
                UpdateProperty(ref m_expressionContext, value, nameof(ExpressionContext));
            }
        }

        /// <summary>
        /// Saved scale mode, defaulting to None; ScaleModeSource can feed it from a variable.
        /// </summary>
        [ManuscriptProperty("Value axis scale mode", Default = ChartScaleMode.None)]
        public ChartScaleMode ScaleMode
        {
            get { return m_scaleMode; }
            set
            {
                UpdateProperty(ref m_scaleMode, value, nameof(ScaleMode));
            }
        }

        /// <summary>
        /// Saved flag, default true; ShowScaleInTitleSource targets it.
        /// </summary>
        [ManuscriptProperty("Show scale in title", Default = true)]
        public bool ShowScaleInTitle
        {
            get
            {
                return m_showScaleInTitle;
            }
            set
            {
                UpdateProperty(ref m_showScaleInTitle, value, nameof(ShowScaleInTitle));
            }
        }

        /// <summary>
        /// Saved title mode; TitleModeSource targets it.
        /// </summary>
        [ManuscriptProperty("Value axis title mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TitleMode
        {
            get { return m_titleMode; }
            set
            {
                UpdateProperty(ref m_titleMode, value, nameof(TitleMode));
            }
        }

        #endregion Title

        #region Text

        /// <summary>
        /// Gets or sets the FontFamily used for the value axis labels.
        /// </summary>
        [ManuscriptProperty("Value axis font family", VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily FontFamily
        {
            // This property and the five below all name FontSource as their VariableSource, and
            // each ManuscriptVariable Field picks its own part of that source: Family, Size, Unit,
            // Style, Weight or Stretch.
            get { return m_fontFamily; }
            set { UpdateProperty(ref m_fontFamily, value, nameof(FontFamily)); }
        }

        /// <summary>
        /// The Default is written as the string "12" though the property is a double.
        /// </summary>
        [ManuscriptProperty("Value axis font size", Default = "12", VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Size")]
        public double FontSize
        {
            get { return m_fontSize; }
            set { UpdateProperty(ref m_fontSize, value, nameof(FontSize)); }
        }

        /// <summary>
        /// Takes the Unit field of FontSource, so a font variable can set the size and its unit
        /// together.
        /// </summary>
        [ManuscriptProperty("Font unit", Default = FontUnit.Point, VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Unit")]
        public FontUnit SelectedFontUnit
        {
            get { return m_selectedFontUnit; }
            set { UpdateProperty(ref m_selectedFontUnit, value, nameof(SelectedFontUnit)); }
        }

        /// <summary>
        /// No Default is declared, so the starting value comes only from the field initializer of
        /// Normal.
        /// </summary>
        [ManuscriptProperty("Value axis font style", VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Style")]
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { UpdateProperty(ref m_fontStyle, value, nameof(FontStyle)); }
        }

        [ManuscriptProperty("Value axis font weight", VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Weight")]
        public FontWeight FontWeight
        {
            get { return m_fontWeight; }
            set { UpdateProperty(ref m_fontWeight, value, nameof(FontWeight)); }
        }

        [ManuscriptProperty("Value axis font strech", VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Stretch")]
        public FontStretch FontStretch
        {
            get { return m_fontStretch; }
            set { UpdateProperty(ref m_fontStretch, value, nameof(FontStretch)); }
        }

        /// <summary>
        /// TextColor and TickMarkColor each have their own source property instead of sharing
        /// FontSource.
        /// </summary>
        [ManuscriptProperty("Value axis text color", Default = "Black")]
        public Color TextColor
        {
            get { return m_textColor; }
            set { UpdateProperty(ref m_textColor, value, nameof(TextColor)); }
        }

        [ManuscriptProperty("Tick mark color", Default = "Black")]
        public Color TickMarkColor
        {
            get { return m_tickMarkColor; }
            set { UpdateProperty(ref m_tickMarkColor, value, nameof(TickMarkColor)); }
        }

        #endregion Text

        #region Range

        /// <summary>
        /// Saved start of the displayed value range, default NaN.
        /// </summary>
        [ManuscriptProperty("Display range start", Default = Double.NaN)]
        public double DisplayRangeStart
        {
            get { return m_displayRangeStart; }
            set
            {
                // Passing DoubleExtension.IsEqualValue replaces ordinary equality, which would
                // never call NaN equal to NaN, for the NaN-defaulted doubles in this class.
                UpdateProperty(ref m_displayRangeStart, value, DoubleExtension.IsEqualValue, nameof(DisplayRangeStart));
            }
        }

        [ManuscriptProperty("Display range end", Default = Double.NaN)]
        public double DisplayRangeEnd
        {
            get { return m_displayRangeEnd; }
            set
            {
                // Same comparer as DisplayRangeStart, so both ends of the range are checked the
                // same way.
                UpdateProperty(ref m_displayRangeEnd, value, DoubleExtension.IsEqualValue, nameof(DisplayRangeEnd));
            }
        }

        /// <summary>
        /// StepLength also uses the IsEqualValue comparer, as its default is NaN.
        /// </summary>
        [ManuscriptProperty("Step length", Default = Double.NaN)]
        public double StepLength
        {
            get { return m_stepLength; }
            set { UpdateProperty(ref m_stepLength, value, DoubleExtension.IsEqualValue, nameof(StepLength)); }
        }

        /// <summary>
        /// An int, so the plain UpdateProperty overload is enough; the default is -1.
        /// </summary>
        [ManuscriptProperty("Decimals", Default = -1)]
        public int Decimals
        {
            get { return m_decimals; }
            set { UpdateProperty(ref m_decimals, value, nameof(Decimals)); }
        }

        /// <summary>
        /// Saved bool form of the reversed setting; IsReversedSource targets only this property.
        /// </summary>
        [ManuscriptProperty("Is reversed", Default = BelnetorDefaults.TrendChartValueAxisIsReversed)]
        public bool IsReversed
        {
            get { return m_isReversed; }
            set { UpdateProperty(ref m_isReversed, value, nameof(IsReversed)); }
        }

        /// <summary>
        /// Shares the description text "Is reversed" with the bool property but is a separate
        /// setting with its own source, IsReversed2Source.
        /// </summary>
        [ManuscriptProperty("Is reversed", Default = ZallaRen.WpfClient.Analyses.IsReversed.Auto)]
        public IsReversed IsReversed2
        {
            get { return m_isReversed2; }
            set { UpdateProperty(ref m_isReversed2, value, nameof(IsReversed2)); }
        }
        /// <summary>
        /// Is Reversed at the current situation.
        /// </summary>
        [PresentationProperty]
        public bool ActualIsReversed
        {
            // A PresentationProperty, so the reversed state shown is set from outside and is kept
            // apart from both saved reversed settings.
            get { return m_actualIsReversed; }
            set
            {
                UpdateProperty(ref m_actualIsReversed, value, nameof(ActualIsReversed));
            }
        }

        #endregion Range

         #region Grid lines

        /// <summary>
        /// Nested manuscript; setting it swaps the whole MajorGridLinesProperties object, and a
        /// change inside that object does not go through this setter.
        /// </summary>
        [ManuscriptNestedProperty]
        public MajorGridLinesProperties GridLines
        {
            get { return m_gridLines; }
            set {
                UpdateProperty(ref m_gridLines, value,nameof(GridLines));
            }
        }

        #endregion Grid lines

        [ManuscriptNestedProperty]
        public MinorGridLinesProperties MinorGridLines
        {
            // Nested the same way as GridLines, holding the minor grid line settings.
            get { return m_minorGridLines; }
            set {
                UpdateProperty(ref m_minorGridLines, value, nameof(MinorGridLines));
            }
        }

        #region Tick marks

        /// <summary>
        /// Saved flag; MinorTickMarkDivisions below is stored either way.
        /// </summary>
        [ManuscriptProperty("Show minor tick marks", Default = false)]
        public bool ShowMinorTickMarks
        {
            get { return m_showMinorTickMarks; }
            set { UpdateProperty(ref m_showMinorTickMarks, value, nameof(ShowMinorTickMarks)); }
        }

        /// <summary>
        /// Saved count, default 5; MinorTickMarkDivisionsSource targets it.
        /// </summary>
        [ManuscriptProperty("Minor tick mark divisions", Default = 5)]
        public int MinorTickMarkDivisions
        {
            get { return m_minorTickMarkDivisions; }
            set
            {
                UpdateProperty(ref m_minorTickMarkDivisions, value, nameof(MinorTickMarkDivisions));
            }
        }

        #endregion Tick marks

        #region Scale

        /// <summary>
        /// Saved flag; LogarithmicScaleStep is a separate setting with its own source.
        /// </summary>
        [ManuscriptProperty("Logarithmic scale", Default = false)]
        public bool UseLogarithmicScale
        {
            get { return m_useLogarithmicScale; }
            set {
                UpdateProperty(ref m_useLogarithmicScale, value, nameof(UseLogarithmicScale));
            }
        }

        [ManuscriptProperty("Logarithmic scale step", Default = double.NaN)]
        public double LogarithmicScaleStep
        {
            get { return m_logarithmicScaleStep; }
            set
            {
                // IsEqualValue is used here too, as this value defaults to NaN.
                UpdateProperty(ref m_logarithmicScaleStep, value, DoubleExtension.IsEqualValue, nameof(LogarithmicScaleStep));
            }
        }
        /// <summary>
        /// Nested manuscript holding the axis title settings; like GridLines, replacing it swaps
        /// the whole object.
        /// </summary>
        [ManuscriptNestedProperty]
        public AxisTitleProperties AxisTitle
        {
            get { return m_axisTitle; }
            set {
                UpdateProperty(ref m_axisTitle, value, nameof(AxisTitle));
                  }
        }






        #endregion Scale

        #region Ticks mode


        /// <summary>
        /// Saved tick mode, default Step; TickModeSource targets it.
        /// </summary>
        [ManuscriptProperty("Axis tick mode.", Default = AxisTickMode.Step)]
        public AxisTickMode TickMode
        {
            get { return m_tickMode; }
            set { UpdateProperty(ref m_tickMode, value, nameof(TickMode)); }
        }

        /// <summary>
        /// Saved flag, default true.
        /// </summary>
        [ManuscriptProperty("Show labels", Default = true)]
        public bool ShowLabels
        {
            get { return m_showLabels; }
            set
            {
                UpdateProperty(ref m_showLabels, value, nameof(ShowLabels));
            }
        }

        /// <summary>
        /// Default is the double literal 5d so it matches the property type; Distance below does
        /// the same.
        /// </summary>
        [ManuscriptProperty("Spacing", Default = 5d)]
        public double Spacing
        {
            get { return m_spacing; }
            set
            {
                UpdateProperty(ref m_spacing, value, nameof(Spacing));
            }
        }

        [ManuscriptProperty("Distance", Default = 5d)]
        public double Distance
        {
            get { return m_distance; }
            set
            {
                UpdateProperty(ref m_distance, value, nameof(Distance));
            }
        }



        #endregion Ticks mode

        #region grading

        /// <summary>
        /// Saved grading text; the shown gradings are pushed in through ActualGradings.
        /// </summary>
        [ManuscriptProperty("Grading", Default = "")]
        public string Grading 
        {
            get { return m_grading; }
            set { UpdateProperty(ref m_grading, value, nameof(Grading)); }
        }

        /// <summary>
        /// The gradings currently shown on the axis.
        /// </summary>
        [PresentationProperty]
        public IReadOnlyList<ChartCommon.Grading> ActualGradings 
        {
            get
            {
                // Returns the last list set, which stays null until a caller sets it.
                return m_actualGradings; 
            }
            set
            {
                UpdateProperty(ref m_actualGradings, value, nameof(ActualGradings));
            }
        }



        #endregion grading
        #endregion Manuscripts

        #endregion Public properties

        #region Private fields for variable sources

        /// <summary>
        /// Each of these starts as null and backs one XxxSource property below, holding the
        /// variable source text for the setting named in that property's VariableTargets.
        /// </summary>
        private string m_customTitleSource;
        private string m_scaleModeSource;
        private string m_showScaleInTitleSource;
        private string m_titleModeSource;
        private string m_fontSource;
        private string m_textColorSource;
        private string m_tickMarkColorSource;
        private string m_displayRangeStartSource;
        private string m_displayRangeEndSource;
        private string m_stepLengthSource;
        private string m_decimalsSource;
        private string m_isReversedSource;
        private string m_isReversed2Source;
        private string m_showMinorTickMarksSource;
        private string m_minorTickMarkDivisionsSource;
        private string m_useLogarithmicScaleSource;
        private string m_logarithmicScaleStepSource;
        private string m_tickModeSource;
        private string m_showLabelsSource;
        private string m_spacingSource;
        private string m_distanceSource;
        private string m_gradingSource;
        #endregion

        #region Variable sources

        #region Title settings

        /// <summary>
        /// IsSource marks this string as a variable source, and VariableTargets names CustomTitle
        /// as the one property it feeds.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "CustomTitle" })]
        public string CustomTitleSource
        {
            get { return m_customTitleSource; }
            set { UpdateProperty(ref m_customTitleSource, value, nameof(CustomTitleSource)); }
        }

        /// <summary>
        /// Feeds ScaleMode alone.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ScaleMode" })]
        public string ScaleModeSource
        {
            get { return m_scaleModeSource; }
            set { UpdateProperty(ref m_scaleModeSource, value, nameof(ScaleModeSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "ShowScaleInTitle" })]
        public string ShowScaleInTitleSource
        {
            get { return m_showScaleInTitleSource; }
            set { UpdateProperty(ref m_showScaleInTitleSource, value, nameof(ShowScaleInTitleSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "TitleMode" })]
        public string TitleModeSource
        {
            get { return m_titleModeSource; }
            set { UpdateProperty(ref m_titleModeSource, value, nameof(TitleModeSource)); }
        }

        #endregion Title settings

        #region Text settings

        /// <summary>
        /// The one source with several targets; the six names listed match the six font properties
        /// that declare VariableSource = "FontSource".
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] 
        {
            "FontFamily", 
            "FontSize", 
            "SelectedFontUnit", 
            "FontStyle", 
            "FontWeight", 
            "FontStretch" 
        })]
        public string FontSource
        {
            get { return m_fontSource; }
            set { UpdateProperty(ref m_fontSource, value, nameof(FontSource)); }
        }

        /// <summary>
        /// Feeds TextColor alone; the tick mark colour has its own source below.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "TextColor" })]
        public string TextColorSource
        {
            get { return m_textColorSource; }
            set { UpdateProperty(ref m_textColorSource, value, nameof(TextColorSource)); }
        }
        
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "TickMarkColor" })]
        public string TickMarkColorSource
        {
            get { return m_tickMarkColorSource; }
            set { UpdateProperty(ref m_tickMarkColorSource, value, nameof(TickMarkColorSource)); }
        }

        #endregion Text settings

        #region Range

        /// <summary>
        /// The start and end of the display range each have their own source.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "DisplayRangeStart" })]
        public string DisplayRangeStartSource
        {
            get { return m_displayRangeStartSource; }
            set { UpdateProperty(ref m_displayRangeStartSource, value, nameof(DisplayRangeStartSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "DisplayRangeEnd" })]
        public string DisplayRangeEndSource
        {
            get { return m_displayRangeEndSource; }
            set { UpdateProperty(ref m_displayRangeEndSource, value, nameof(DisplayRangeEndSource)); }
        }

        /// <summary>
        /// Feeds StepLength alone.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "StepLength" })]
        public string StepLengthSource
        {
            get { return m_stepLengthSource; }
            set { UpdateProperty(ref m_stepLengthSource, value, nameof(StepLengthSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "Decimals" })]
        public string DecimalsSource
        {
            get { return m_decimalsSource; }
            set { UpdateProperty(ref m_decimalsSource, value, nameof(DecimalsSource)); }
        }

        /// <summary>
        /// The bool IsReversed and the enum IsReversed2 are fed by separate sources, so a variable
        /// bound to one leaves the other untouched.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "IsReversed" })]
        public string IsReversedSource
        {
            get { return m_isReversedSource; }
            set { UpdateProperty(ref m_isReversedSource, value, nameof(IsReversedSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "IsReversed2" })]
        public string IsReversed2Source
        {
            get { return m_isReversed2Source; }
            set { UpdateProperty(ref m_isReversed2Source, value, nameof(IsReversed2Source)); }
        }

        #endregion Range



        #region Tick marks

        /// <summary>
        /// Feeds ShowMinorTickMarks alone.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "ShowMinorTickMarks" })]
        public string ShowMinorTickMarksSource
        {
            get { return m_showMinorTickMarksSource; }
            set { UpdateProperty(ref m_showMinorTickMarksSource, value, nameof(ShowMinorTickMarksSource)); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "MinorTickMarkDivisions" })]
        public string MinorTickMarkDivisionsSource
        {
            get { return m_minorTickMarkDivisionsSource; }
            set { UpdateProperty(ref m_minorTickMarkDivisionsSource, value, nameof(MinorTickMarkDivisionsSource)); }
        }

        #endregion Tick marks

        #region Scale

        /// <summary>
        /// Feeds UseLogarithmicScale alone; LogarithmicScaleStep has its own source below.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "UseLogarithmicScale" })]
        public string UseLogarithmicScaleSource
        {
            get { return m_useLogarithmicScaleSource; }
            set {
                UpdateProperty(ref m_useLogarithmicScaleSource, value, nameof(UseLogarithmicScaleSource));
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new [] { "LogarithmicScaleStep" })]
        public string LogarithmicScaleStepSource
        {
            get { return m_logarithmicScaleStepSource; }
            set { UpdateProperty(ref m_logarithmicScaleStepSource, value, nameof(LogarithmicScaleStepSource)); }
        }

        #endregion Scale

        #region Ticks mode

        /// <summary>
        /// The sources for TickMode, ShowLabels, Spacing and Distance each name a single target.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "TickMode" })]
        public string TickModeSource
        {
            get { return m_tickModeSource; }
            set
            {
                UpdateProperty(ref m_tickModeSource, value, nameof(TickModeSource));
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ShowLabels" })]
        public string ShowLabelsSource
        {
            get { return m_showLabelsSource; }
            set
            {
                UpdateProperty(ref m_showLabelsSource, value, nameof(ShowLabelsSource));
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Spacing" })]
        public string SpacingSource
        {
            get { return m_spacingSource; }
            set
            {
                UpdateProperty(ref m_spacingSource, value, nameof(SpacingSource));
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Distance" })]
        public string DistanceSource
        {
            get { return m_distanceSource; }
            set
            {
                UpdateProperty(ref m_distanceSource, value, nameof(DistanceSource));
            }
        }

        #endregion Ticks mode

        /// <summary>
        /// Feeds the saved Grading string.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Grading" })]
        public string GradingSource
        {
            get { return m_gradingSource; }
            set { UpdateProperty(ref m_gradingSource, value, nameof(GradingSource)); }
        }

        #endregion Variable sources
    }

    /// <summary>
    /// Contains settings for time chart value labels.
    /// </summary>
    public class ValueLabelProperties : PropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// m_ornamentId and m_pointInTime hold the same reference in two forms; each setter below
        /// rewrites the other field through PointInTimeConverter.
        /// </summary>
        private string m_ornamentId;

        private PointInTime m_pointInTime;

        /// <summary>
        /// Both offsets start at 5, matching the Default of 5 on their manuscript attributes.
        /// </summary>
        private double m_verticalOffset = 5;

        private double m_horizontalOffset = 5;

        /// <summary>
        /// No initializer and no Default on CustomLabelText, so it starts null.
        /// </summary>
        private string m_customLabelText;

        private string m_labelText;

        private IExpressionContext m_expressionContext;

        #endregion

        #region Presentation properties

        /// <summary>
        /// The label text as shown, set from outside; it is not saved and is not worked out here
        /// from CustomLabelText.
        /// </summary>
        [PresentationProperty]
        public string LabelText
        {
            get
            {
                return m_labelText;
            }
            set
            {
                UpdateProperty(ref m_labelText, value, nameof(LabelText));
            }
        }

        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set
            {
                UpdateProperty(ref m_expressionContext, value, nameof(ExpressionContext));
            }
        }

        #endregion

        #region Properties


        /// <summary>
        /// Gets or sets the data ornament id of the series that the label uses as source.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string OrnamentId
        {
            // This is the manuscript-saved form, under ManuscriptChannelIdProperty; PointInTime is
            // the typed view of the same value.
            get
            {
                return m_ornamentId;
            }
            set
            {
                // Assigned directly instead of through UpdateProperty, and with no equality check,
                // so every set reconverts even when the string is unchanged.
                m_ornamentId = value;
                // A new converter is made on each set, and it is called with a null context and
                // the current culture.
                var converter = new PointInTimeConverter();
                // The converted object is cast to PointInTime, which replaces the typed field so
                // both forms stay in step.
                m_pointInTime = (PointInTime) converter.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, value);
            }
        }

        /// <summary>
        /// Carries no manuscript attribute; it is saved only through the OrnamentId string it
        /// rewrites.
        /// </summary>
        public PointInTime PointInTime
        {
            get
            {
                return m_pointInTime;
            }
            set
            {
                // Skips the conversion when the new value compares equal under != to the stored
                // one; like OrnamentId, it raises no notification.
                if (m_pointInTime != value)
                {
                    m_pointInTime = value;
                    var converter = new PointInTimeConverter();
                    // Converts back with the current culture, so OrnamentId holds the string form
                    // of the new value.
                    m_ornamentId = (string)converter.ConvertToString(null, System.Globalization.CultureInfo.CurrentCulture, m_pointInTime);
                }
            }
        }

        /// <summary>
        /// Saved offsets of the label; both use UpdateProperty, unlike OrnamentId and PointInTime.
        /// </summary>
        [ManuscriptProperty("Value label vertical offset", Default = 5)]
        public double VerticalOffset
        {
            get
            {
                return m_verticalOffset;
            }
            set
            {
                UpdateProperty(ref m_verticalOffset, value, nameof(VerticalOffset));
            }
        }

        [ManuscriptProperty("Value label horizontal offset", Default = 5)]
        public double HorizontalOffset
        {
            get
            {
                return m_horizontalOffset;
            }
            set
            {
                UpdateProperty(ref m_horizontalOffset, value, nameof(HorizontalOffset));
            }
        }

        /// <summary>
        /// Saved custom text with no declared Default; LabelText above is the separate presentation
        /// value.
        /// </summary>
        [ManuscriptProperty("Value label text")]
        public string CustomLabelText
        {
            get
            {
                return m_customLabelText;
            }
            set
            {
                UpdateProperty(ref m_customLabelText, value, nameof(CustomLabelText));
            }
        }

        #endregion

    }
    #endregion

    #region Wellknown document properties



    /// <summary>
    /// Contains well known document property names for the time chart window.
    /// </summary>
    public static class WellKnownChartDocumentProperties
    {
        /// <summary>
        /// Property for x-axis automatic unit in the X title.
        /// </summary>
        public const string AutomaticUnitXAxis = "AutomaticUnitXAxis";

        /// <summary>
        /// Property for y-axis automatic unit in the primary Y title.
        /// </summary>
        /// <remarks>
        /// The document is assumed to have a series in the primary Y-axis.
        /// </remarks>
        public const string AutomaticUnitYAxisMain = "AutomaticUnitYAxisMain";

        /// <summary>
        /// Property for y-axis automatic unit in the alternates Y title.
        /// </summary>
        /// <remarks>
        /// The document is assumed to have a series in the alternates Y-axis.
        /// </remarks>
        public const string AutomaticUnitYAxisAlternate = "AutomaticUnitYAxisAlternate";

        /// <summary>
        /// Property for the documents automatic title.
        /// </summary>
        public const string AutomaticTitle = "AutomaticTitle";

        /// <summary>
        /// Gets the document property metadata for the x-axis automatic unit.
        /// </summary>
        public static readonly DocumentPropertyMetadata AutomaticUnitXAxisMetadata =
            new DocumentPropertyMetadata(AutomaticUnitXAxis, "X-axis unit", TypeCode.String, false);

        /// <summary>
        /// Gets the document property metadata for the y-axis automatic unit.
        /// </summary>
        public static readonly DocumentPropertyMetadata AutomaticUnitYAxisMainMetadata =
            new DocumentPropertyMetadata(AutomaticUnitYAxisMain, "Main Y-axis unit", TypeCode.String, false);

        /// <summary>
        /// Gets the document property metadata for the y-axis automatic unit.
        /// </summary>
        public static readonly DocumentPropertyMetadata AutomaticUnitYAxisAlternateMetadata =
            new DocumentPropertyMetadata(AutomaticUnitYAxisAlternate, "Alternate Y-axis unit", TypeCode.String, false);


        /// <summary>
        /// Gets the document property metadata for the automatic title.
        /// </summary>
        public static readonly DocumentPropertyMetadata AutomaticTitleMetadata =
            new DocumentPropertyMetadata(AutomaticTitle, "Automatic title", TypeCode.String, false);

        /// <summary>
        /// Gets a dictionary of all well known document properties.
        /// </summary>
        public static readonly IDictionary<string, DocumentPropertyMetadata> AllDocumentProperties =
            new ReadOnlyDictionary<string, DocumentPropertyMetadata>(new Dictionary<string, DocumentPropertyMetadata>(
                StringComparer.OrdinalIgnoreCase)
            {
                { WellKnownDocumentProperties.Now, WellKnownDocumentProperties.NowMetadata },
                { WellKnownDocumentProperties.DocumentSources, WellKnownDocumentProperties.DocumentSourcesMetadata },
                { WellKnownDocumentProperties.DocumentDatabases, WellKnownDocumentProperties.DocumentDatabasesMetadata },
                { WellKnownDocumentProperties.DocumentSourceAbbreviations, WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata },
                { AutomaticUnitXAxis, AutomaticUnitXAxisMetadata},
                { AutomaticUnitYAxisMain, AutomaticUnitYAxisMainMetadata},
                { AutomaticUnitYAxisAlternate, AutomaticUnitYAxisAlternateMetadata},
                { AutomaticTitle, AutomaticTitleMetadata },
                { WellKnownDocumentProperties.DocumentName, WellKnownDocumentProperties.DocumentNameMetadata },
                { WellKnownDocumentProperties.DocumentLastDataRevision, WellKnownDocumentProperties.DocumentLastDataRevisionMetadata },
            });
    }
    #endregion
}

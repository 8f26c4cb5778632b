/*
 * Holds the settings of a time chart's calendar axis as a bindable set of values: title, display
 * range, font, colours, grid lines, label stepping and abbreviation, tick mode and legend spacing.
 * Every setter passes a ref to its backing field into UpdateProperty from the base class, so
 * whatever that helper does on a change happens the same way for each value. Attributes describe
 * how each value is treated. ManuscriptProperty entries carry a caption and a default, nested
 * entries point at child property objects, and PresentationProperty entries have neither. A second
 * group of string properties is flagged IsSource and names which axis properties a variable may
 * drive; the six font values share one source and map to it field by field.
 */
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.DataSeries;
using System.Windows;
using System.Windows.Media;
using ZallaRen.WpfClient.Analyses;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	/// <summary>
	/// The class carries ManuscriptGenerator alongside the per-property Manuscript attributes.
	/// Apart from the abbreviation conversion pair, it holds no logic, so any behaviour on change
	/// comes from UpdateProperty in PropertyChangedBase.
	/// </summary>
	[ManuscriptGenerator]
  public class TimeAxisProperties : PropertyChangedBase
  {
		/// <summary>
		/// DocumentFrequency, ExpressionContext and Title carry only PresentationProperty. They
		/// have no caption, no declared default and no source string among the variable sources
		/// below.
		/// </summary>
		[PresentationProperty]
	  public SeriesCalendarFrequency DocumentFrequency
	  {
		  get => m_documentFrequency;
		  set => UpdateProperty(ref m_documentFrequency, value);
	  }
		[PresentationProperty]
	  public IExpressionContext ExpressionContext
	  {
			get => m_expressionContext;
			set => UpdateProperty(ref m_expressionContext, value);
		}

		#region MainProperties

		#region Title

		/// <summary>
		/// CustomTitle and TitleMode each have their own source string further down, so a variable
		/// can drive the text and the mode separately.
		/// </summary>
		[ManuscriptProperty("Calendar axis title text", Default = "")]
			public string CustomTitle
			{
			get => m_customTitle;
			set => UpdateProperty(ref m_customTitle, value);
		}

		[ManuscriptProperty("Calendar axis title mode", Default = ChartTitleMode.Automatic)]
			public ChartTitleMode TitleMode
		{
			get => m_titleMode;
			set => UpdateProperty(ref m_titleMode, value);
		}


		/// <summary>
		/// AxisTitle, GridLines and MinorGridLines hold nested property objects rather than scalar
		/// values. Their backing fields have no initializer, so each is null until a caller assigns
		/// one, and code reading them must allow for that.
		/// </summary>
		[ManuscriptNestedProperty]
		public AxisTitleProperties AxisTitle
		{
			get => m_axisTitle;
			set => UpdateProperty(ref m_axisTitle, value);
		}

		#endregion

		#region Range

		/// <summary>
		/// DisplayRangeStartSource and DisplayRangeEndSource are separate, so a variable can supply
		/// either end of the range without the other.
		/// </summary>
		[ManuscriptProperty("Start of display range", Default = "")]
		public PointInTime DisplayRangeStart
		{
			get => m_displayRangeStart;
			set => UpdateProperty(ref m_displayRangeStart, value);
		}

		[ManuscriptProperty("End of display range", Default = "")]
		public PointInTime DisplayRangeEnd
		{
			get => m_displayRangeEnd;
			set => UpdateProperty(ref m_displayRangeEnd, value);
		}

		/// <summary>
		/// Both flags start false, matching their declared defaults. Each has its own source,
		/// independent of the range ends above.
		/// </summary>
		[ManuscriptProperty("Start at shortest", Default = false)]
		public bool StartAtShortest
		{
			get => m_startAtShortest;
			set => UpdateProperty(ref m_startAtShortest, value);
		}

		[ManuscriptProperty("End at shortest", Default = false)]
		public bool EndAtShortest
		{
			get => m_endAtShortest;
			set => UpdateProperty(ref m_endAtShortest, value);
		}

		#endregion

		#region Axis

		/// <summary>
		/// All six font properties name FontSource as their VariableSource and add a
		/// ManuscriptVariable Field (Family, Size, Unit, Style, Weight, Stretch). One variable
		/// bound through FontSource therefore feeds each property from its matching field, instead
		/// of each property needing a source of its own.
		/// </summary>
		[ManuscriptProperty("Axis font family", VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Family")]
		public FontFamily FontFamily
		{
			get => m_fontFamily;
			set => UpdateProperty(ref m_fontFamily, value);
		}

		/// <summary>
		/// The declared default is the string "12" and the field initializer is the double 12, so a
		/// fresh instance agrees with the declared default. SelectedFontUnit below holds the unit
		/// for this number.
		/// </summary>
		[ManuscriptProperty("Axis font size", Default = "12", VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Size")]
		public double FontSize
		{
			get => m_fontSize;
			set => UpdateProperty(ref m_fontSize, value);
		}

		[ManuscriptProperty("Font unit", Default = FontUnit.Points, VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Unit")]
		public FontUnit SelectedFontUnit
		{
			get => m_selectedFontUnit;
			set => UpdateProperty(ref m_selectedFontUnit, value);
		}

		[ManuscriptProperty("Axis font style", VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Style")]
		public FontStyle FontStyle
		{
			get => m_fontStyle;
			set => UpdateProperty(ref m_fontStyle, value);
		}

		[ManuscriptProperty("Axis font weight", VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Weight")]
		public FontWeight FontWeight
		{
			get => m_fontWeight;
			set => UpdateProperty(ref m_fontWeight, value);
		}

		[ManuscriptProperty("Axis font strech", VariableSource = "FontSource")]
		[ManuscriptVariable(Field = "Stretch")]
		public FontStretch FontStretch
		{
			get => m_fontStretch;
			set => UpdateProperty(ref m_fontStretch, value);
		}

		/// <summary>
		/// Both colours start as Colors.Black, matching the declared "Black" default, and each has
		/// a separate source string.
		/// </summary>
		[ManuscriptProperty("Axis text color", Default = "Black")]
		public Color TextColor
		{
			get => m_textColor;
			set => UpdateProperty(ref m_textColor, value);
		}

		[ManuscriptProperty("Tick mark color", Default = "Black")]
		public Color TickMarkColor
		{
			get => m_tickMarkColor;
			set => UpdateProperty(ref m_tickMarkColor, value);
		}

		[ManuscriptNestedProperty]
		public MajorGridLinesProperties GridLines
		{
			get => m_gridLines;
			set => UpdateProperty(ref m_gridLines, value);
		}

		[ManuscriptNestedProperty]
		public MinorGridLinesProperties MinorGridLines
		{
			get => m_minorGridLines;
			set => UpdateProperty(ref m_minorGridLines, value);
		}

		#endregion

		#region Labels

		/// <summary>
		/// AutomaticLabels, MinimumDetail and the manual step pair each have their own source. The
		/// step pair starts at a length of 1 in Months units, in both the attributes and the field
		/// initializers.
		/// </summary>
		[ManuscriptProperty("Automatic labels", Default = true)]
		public bool AutomaticLabels
		{
			get => m_automaticLabels;
			set => UpdateProperty(ref m_automaticLabels, value);
		}

		[ManuscriptProperty("Minimum detail level", Default = TimeAxisMinimumDetail.Day)]
		public TimeAxisMinimumDetail MinimumDetail
		{
			get => m_minimumDetail;
			set => UpdateProperty(ref m_minimumDetail, value);
		}

		/// <summary>
		/// The setter has no bounds check, so any int, including zero or a negative number, is
		/// stored as given.
		/// </summary>
		[ManuscriptProperty("Manual step length", Default = 1)]
		public int ManualStepLength
		{
			get => m_manualStepLength;
			set => UpdateProperty(ref m_manualStepLength, value);
		}

		[ManuscriptProperty("Manual step unit", Default = TimeAxisManualStepUnit.Months)]
		public TimeAxisManualStepUnit ManualStepUnit
		{
			get => m_manualStepUnit;
			set => UpdateProperty(ref m_manualStepUnit, value);
		}

		[ManuscriptProperty("Include century", Default = true)]
		public bool IncludeCentury
		{
			get => m_includeCentury;
			set => UpdateProperty(ref m_includeCentury, value);
		}

		[ManuscriptProperty("Show labels", Default = true)]
		public bool ShowLabels
		{
			get => m_showLabels;
			set => UpdateProperty(ref m_showLabels, value);
		}

		[ManuscriptProperty("Align to last year", Default = false)]
		public bool AlignToLastYear
		{
			get => m_alignToLastYear;
			set => UpdateProperty(ref m_alignToLastYear, value);
		}

		/// <summary>
		/// The ValueConverter names ConvertAbbrevationLevel, so a boolean variable bound through
		/// AbbreviationLevelSource can set this enum: true becomes MultipleLetters and false
		/// becomes SingleLetter.
		/// </summary>
		[ManuscriptProperty("Abbreviation level", Default = TimeAxisAbbreviationLevel.MultipleLetters)]
		[ManuscriptVariable(ValueConverter = nameof(ConvertAbbrevationLevel))]
		public TimeAxisAbbreviationLevel AbbreviationLevel
		{
			get => m_abbreviationLevel;
			set => UpdateProperty(ref m_abbreviationLevel, value);
		}
		/// <summary>
		/// Maps a flag onto two of the abbreviation levels. It is static and depends only on its
		/// argument, and it serves both as the variable converter above and as the setter logic of
		/// AllowMonthInitials.
		/// </summary>
		public static TimeAxisAbbreviationLevel ConvertAbbrevationLevel(bool value) => value
			? TimeAxisAbbreviationLevel.MultipleLetters
			: TimeAxisAbbreviationLevel.SingleLetter;

		/// <summary>
		/// A boolean view over AbbreviationLevel, with no attribute and no field of its own.
		/// Reading returns true only for MultipleLetters, and any other level reads false. Writing
		/// goes through the AbbreviationLevel setter, so UpdateProperty runs on
		/// m_abbreviationLevel. For example, setting false stores SingleLetter, and a later read
		/// returns false.
		/// </summary>
		public bool AllowMonthInitials { get => AbbreviationLevel == TimeAxisAbbreviationLevel.MultipleLetters; set => AbbreviationLevel = ConvertAbbrevationLevel(value); }

		/// <summary>
		/// The declared default of 0.0 is also what the uninitialized double field holds on a fresh
		/// instance.
		/// </summary>
		[ManuscriptProperty("Range end margin", Default = 0.0)]
		public double DisplayRangeEndMargin
		{
			get => m_displayRangeEndMargin;
			set => UpdateProperty(ref m_displayRangeEndMargin, value);
		}
		#endregion
		#endregion

		#region OtherProperties
		/// <summary>
		/// TickMode starts as Automatic in both the attribute and the field initializer, and
		/// ShowValueLabels likewise starts true in both.
		/// </summary>
		[ManuscriptProperty("Axis tick mode.", Default = AxisTickMode.Automatic)]
		public AxisTickMode TickMode
		{
			get => m_tickMode;
			set => UpdateProperty(ref m_tickMode, value);
		}

		[PresentationProperty]
		public string Title
		{
			get => m_title;
			set => UpdateProperty(ref m_title, value);
		}
		[ManuscriptProperty("Show value labels.", Default = true)]
		public bool ShowValueLabels
		{
			get => m_showValueLabels;
			set => UpdateProperty(ref m_showValueLabels, value);
		}
		#endregion

		#region Legend Properties
		/// <summary>
		/// Spacing and Distance both declare 2.0. Their field initializers use the integer literal
		/// 2, which converts to the same double.
		/// </summary>
		[ManuscriptProperty("Spacing", Default = 2.0)]
		public double Spacing
		{
			get => m_spacing;
			set => UpdateProperty(ref m_spacing, value);
		}
		[ManuscriptProperty("Distance", Default = 2.0)]
		public double Distance
		{
			get => m_distance;
			set => UpdateProperty(ref m_distance, value);
		}
		#endregion

		#region Variable sources
		/// <summary>
		/// Each source string is itself a ManuscriptProperty flagged IsSource, and VariableTargets
		/// lists the properties it may drive by nameof. Renaming a target property therefore
		/// updates the list at compile time instead of leaving a stale name.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(CustomTitle) })]
		public string CustomTitleSource { get => m_customTitleSource; set => UpdateProperty(ref m_customTitleSource, value); }
		
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TitleMode) })]
		public string TitleModeSource { get => m_titleModeSource; set => UpdateProperty(ref m_titleModeSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DisplayRangeStart) })]
		public string DisplayRangeStartSource { get => m_displayRangeStartSource; set => UpdateProperty(ref m_displayRangeStartSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DisplayRangeEnd) })]
		public string DisplayRangeEndSource { get => m_displayRangeEndSource; set => UpdateProperty(ref m_displayRangeEndSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(StartAtShortest) })]
		public string StartAtShortestSource { get => m_startAtShortestSource; set => UpdateProperty(ref m_startAtShortestSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(EndAtShortest) })]
		public string EndAtShortestSource { get => m_endAtShortestSource; set => UpdateProperty(ref m_endAtShortestSource, value); }

		/// <summary>
		/// FontSource is the only source with several targets. This list must stay in step with the
		/// VariableSource = "FontSource" entries on the font properties, because the link is
		/// declared from both sides.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {
			nameof(FontFamily),
			nameof(FontSize),
			nameof(SelectedFontUnit),
			nameof(FontStyle),
			nameof(FontWeight),
			nameof(FontStretch)
		})]
		public string FontSource { get => m_fontSource; set => UpdateProperty(ref m_fontSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TextColor) })]
		public string TextColorSource { get => m_textColorSource; set => UpdateProperty(ref m_textColorSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TickMarkColor) })]
		public string TickMarkColorSource { get => m_tickMarkColorSource; set => UpdateProperty(ref m_tickMarkColorSource, value); }
		
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(AutomaticLabels) })]
		public string AutomaticLabelsSource { get => m_automaticLabelsSource; set => UpdateProperty(ref m_automaticLabelsSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(MinimumDetail) })]
		public string MinimumDetailSource { get => m_minimumDetailSource; set => UpdateProperty(ref m_minimumDetailSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ManualStepLength) })]
		public string ManualStepLengthSource { get => m_manualStepLengthSource; set => UpdateProperty(ref m_manualStepLengthSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ManualStepUnit) })]
		public string ManualStepUnitSource { get => m_manualStepUnitSource; set => UpdateProperty(ref m_manualStepUnitSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IncludeCentury) })]
		public string IncludeCenturySource { get => m_includeCenturySource; set => UpdateProperty(ref m_includeCenturySource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowLabels) })]
		public string ShowLabelsSource { get => m_showLabelsSource; set => UpdateProperty(ref m_showLabelsSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(AlignToLastYear) })]
		public string AlignToLastYearSource { get => m_alignToLastYearSource; set => UpdateProperty(ref m_alignToLastYearSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(AbbreviationLevel) })]
		public string AbbreviationLevelSource { get => m_abbreviationLevelSource; set => UpdateProperty(ref m_abbreviationLevelSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DisplayRangeEndMargin) })]
		public string DisplayRangeEndMarginSource { get => m_displayRangeEndMarginSource; set => UpdateProperty(ref m_displayRangeEndMarginSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TickMode) })]
		public string TickModeSource { get => m_tickModeSource; set => UpdateProperty(ref m_tickModeSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowValueLabels) })]
		public string ShowValueLabelsSource { get => m_showValueLabelsSource; set => UpdateProperty(ref m_showValueLabelsSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Spacing) })]
		public string SpacingSource { get => m_spacingSource; set => UpdateProperty(ref m_spacingSource, value); }

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Distance) })]
		public string DistanceSource { get => m_distanceSource; set => UpdateProperty(ref m_distanceSource, value); }
		#endregion

		#region Fields

		#region MainFields
		/// <summary>
		/// The initializers set the starting state of a fresh instance. m_fontFamily and
		/// m_selectedFontUnit have none, so the family is null and the unit holds its type's
		/// default value until assigned.
		/// </summary>
		private FontFamily m_fontFamily;
		private double m_fontSize = 12;
		private FontUnit m_selectedFontUnit;
		/// <summary>
		/// The style, weight and stretch fields start at the WPF Normal, Normal and Medium values,
		/// since their attributes declare no default.
		/// </summary>
		private FontStyle m_fontStyle = FontStyles.Normal;
		private FontWeight m_fontWeight = FontWeights.Normal;
		private FontStretch m_fontStretch = FontStretches.Medium;
		private Color m_textColor = Colors.Black;
		private Color m_tickMarkColor = Colors.Black;

		private bool m_startAtShortest;
		private bool m_endAtShortest;

		private bool m_automaticLabels = true;
		private MajorGridLinesProperties m_gridLines;
		private MinorGridLinesProperties m_minorGridLines;
		/// <summary>
		/// Fields without an initializer here, such as m_minimumDetail, m_titleMode and
		/// m_customTitle, start at their type's default value, not at the value named in the
		/// attribute.
		/// </summary>
		private TimeAxisMinimumDetail m_minimumDetail;
		private bool m_includeCentury = true;
		private int m_manualStepLength = 1;
		private TimeAxisManualStepUnit m_manualStepUnit = TimeAxisManualStepUnit.Months;

		private ChartTitleMode m_titleMode;
		private string m_customTitle;
		private AxisTitleProperties m_axisTitle;

		/// <summary>
		/// Both range ends start at PointInTime.Empty rather than at the type's default value.
		/// </summary>
		private PointInTime m_displayRangeStart = PointInTime.Empty;
		private PointInTime m_displayRangeEnd = PointInTime.Empty;
		#endregion

		#region Other Fields
		private double m_displayRangeEndMargin;
		private TimeAxisAbbreviationLevel m_abbreviationLevel;
		private SeriesCalendarFrequency m_documentFrequency;
		private AxisTickMode m_tickMode = AxisTickMode.Automatic;
		private string m_title;
		private bool m_alignToLastYear;
		private bool m_showValueLabels = true;
		private bool m_showLabels = true;

		/// <summary>
		/// The context starts null and changes only through ExpressionContext; nothing in this
		/// class reads it.
		/// </summary>
		private IExpressionContext m_expressionContext;
		#endregion
		#region Other Fields
		private double m_spacing = 2;
		private double m_distance = 2;
		
		/// <summary>
		/// None of the source fields has an initializer, so every source starts null until a value
		/// is assigned through its property.
		/// </summary>
		private string m_customTitleSource;
		private string m_titleModeSource;
		private string m_displayRangeStartSource;
		private string m_displayRangeEndSource;
		private string m_startAtShortestSource;
		private string m_endAtShortestSource;
		private string m_fontSource;
		private string m_textColorSource;
		private string m_tickMarkColorSource;
		private string m_automaticLabelsSource;
		private string m_minimumDetailSource;
		private string m_manualStepLengthSource;
		private string m_manualStepUnitSource;
		private string m_includeCenturySource;
		private string m_showLabelsSource;
		private string m_alignToLastYearSource;
		private string m_abbreviationLevelSource;
		private string m_displayRangeEndMarginSource;
		private string m_tickModeSource;
		private string m_showValueLabelsSource;
		private string m_spacingSource;
		private string m_distanceSource;
		#endregion
		#endregion
	}
}

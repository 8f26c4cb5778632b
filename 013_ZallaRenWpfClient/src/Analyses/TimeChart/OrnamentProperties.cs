/*
 * Holds the settings of one ornament placed in a time-chart pane: where it sits (edge coordinates,
 * a point in time and offsets) and how it looks (background, font, border, text, alignment,
 * connector line and arrow). Almost every value is a field-backed property. Each setter hands its
 * field by reference, the new value and the property's name to the inherited UpdateProperty.
 * Attributes on each property declare a description, a default and, for many, an IsStyle flag.
 * Every manuscript-attributed property except BackgroundColor has a companion string property
 * ending in Source that names it as its variable target, while Parent links the ornament to its
 * owning pane through a hand-written setter and the OnParentChanged hook.
 */
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Computation;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Collections;
using ZallaRen.DataSeries;
using ZallaRen.Factory;
using ZallaRen.Analytics.Document.Manuscript;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	/// <summary>
	/// Derives from AnnotationProperties and satisfies IChild&lt;IPaneProperties&gt; through the
	/// Parent property further down. No setter in this class reads or changes any other property,
	/// so editing one value never ripples into another here.
	/// </summary>
	[ManuscriptGenerator()]
	public class OrnamentProperties : AnnotationProperties, IChild<IPaneProperties>
	{
		#region Visuals
		/// <summary>
		/// Left, Right, Top and Bottom all default to double.NaN, both in their attributes and in
		/// the field initializers at the end of the class. Because NaN == NaN is false in C#, code
		/// reading these must test with double.IsNaN rather than comparing against double.NaN.
		/// </summary>
		[ManuscriptProperty("Ornament left position", Default = double.NaN)]
		public double Left
		{
			get
			{
				return m_left;
			}
			set
			{
				// The field is passed by reference, so UpdateProperty receives the storage itself
				// rather than a copy. nameof keeps the name argument tied to the property if it is
				// renamed. Every other manuscript setter follows this same pattern with its own
				// field and type.
				UpdateProperty<double>(ref m_left, value, nameof(Left));
			}
		}
		#endregion

		#region Visuals
		[ManuscriptProperty("Ornament right position", Default = double.NaN)]
		public double Right
		{
			get
			{
				return m_right;
			}
			set
			{
				UpdateProperty<double>(ref m_right, value, nameof(Right));
			}
		}
		#endregion

		#region Visuals
		[ManuscriptProperty("Ornament top position", Default = double.NaN)]
		public double Top
		{
			get
			{
				return m_top;
			}
			set
			{
				UpdateProperty<double>(ref m_top, value, nameof(Top));
			}
		}
		#endregion

		#region Visuals
		[ManuscriptProperty("Ornament bottom position", Default = double.NaN)]
		public double Bottom
		{
			get
			{
				return m_bottom;
			}
			set
			{
				UpdateProperty<double>(ref m_bottom, value, nameof(Bottom));
			}
		}
		#endregion

		#region Visuals
		/// <summary>
		/// Position declares no Default in its attribute, and m_position has no initializer, so it
		/// starts at the default value of PointInTime.
		/// </summary>
		[ManuscriptProperty("Ornament position")]
		public PointInTime Position
		{
			get
			{
				return m_position;
			}
			set
			{
				UpdateProperty<PointInTime>(ref m_position, value, nameof(Position));
			}
		}
		#endregion

		#region Visuals
		/// <summary>
		/// VerticalOffset and HorizontalOffset declare 0 as their default, and their fields have no
		/// initializer and so also start at 0. The attribute default and the runtime starting value
		/// agree without extra code.
		/// </summary>
		[ManuscriptProperty("Vertical offset", Default = 0d)]
		public double VerticalOffset
		{
			get
			{
				return m_verticalOffset;
			}
			set
			{
				UpdateProperty<double>(ref m_verticalOffset, value, nameof(VerticalOffset));
			}
		}
		#endregion

		#region Visuals
		[ManuscriptProperty("Horizontal offset", Default = 0d)]
		public double HorizontalOffset
		{
			get
			{
				return m_horizontalOffset;
			}
			set
			{
				UpdateProperty<double>(ref m_horizontalOffset, value, nameof(HorizontalOffset));
			}
		}
		#endregion

		#region Visuals
		/// <summary>
		/// The attribute's 2d and the initializer m_margin = 2 express the same default. Changing
		/// one without the other would make a fresh instance disagree with the declared manuscript
		/// default.
		/// </summary>
		[ManuscriptProperty("Ornament margin", IsStyle = true, Default = 2d)]
		public double Margin
		{
			get
			{
				return m_margin;
			}
			set
			{
				UpdateProperty<double>(ref m_margin, value, nameof(Margin));
			}
		}
		#endregion

		#region Advanced
		/// <summary>
		/// HorizontalFit and VerticalFit are virtual. A derived type that overrides the getter can
		/// return something other than the stored field, so code that needs the raw stored flag
		/// cannot rely on the property in such types.
		/// </summary>
		[ManuscriptProperty("Ornament horizontal fit", IsStyle = true, Default = false)]
		public virtual bool HorizontalFit
		{
			get
			{
				return m_horizontalFit;
			}
			set
			{
				UpdateProperty<bool>(ref m_horizontalFit, value, nameof(HorizontalFit));
			}
		}
		#endregion

		#region Advanced
		[ManuscriptProperty("Ornament vertical fit", IsStyle = true, Default = false)]
		public virtual bool VerticalFit
		{
			get
			{
				return m_verticalFit;
			}
			set
			{
				UpdateProperty<bool>(ref m_verticalFit, value, nameof(VerticalFit));
			}
		}
		#endregion

		#region Background
		/// <summary>
		/// Background is declared as a nested property treated as a value type, with a mirror
		/// attribute naming StartColor and BackgroundColor. Its setter writes only m_background.
		/// Nothing in this class copies values between Background and BackgroundColor, so any
		/// syncing rests with whatever processes the mirror attribute.
		/// </summary>
		[ManuscriptNestedProperty(IsStyle = true, TreatAsValueType = true, Default = "#0C000000")]
		[ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
		public GradientColor Background
		{
			get
			{
				return m_background;
			}
			set
			{
				UpdateProperty<GradientColor>(ref m_background, value, nameof(Background));
			}
		}
		#endregion

		#region Background
		/// <summary>
		/// Its attribute sets ReadOnly = true, while the C# setter stays public and writes only
		/// m_backgroundColor. This is the one manuscript-attributed property with no ...Source
		/// companion.
		/// </summary>
		[ManuscriptProperty("Ornament background color", ReadOnly = true, Default = "#0C000000")]
		public Color BackgroundColor
		{
			get
			{
				return m_backgroundColor;
			}
			set
			{
				UpdateProperty<Color>(ref m_backgroundColor, value, nameof(BackgroundColor));
			}
		}
		#endregion

		#region Font
		/// <summary>
		/// The attribute default "Black" and the initializer Colors.Black describe the same color.
		/// Both sides need updating together if the default changes.
		/// </summary>
		[ManuscriptProperty("Ornament text color", IsStyle = true, Default = "Black")]
		public Color TextColor
		{
			get
			{
				return m_textColor;
			}
			set
			{
				UpdateProperty<Color>(ref m_textColor, value, nameof(TextColor));
			}
		}
		#endregion

		#region Font
		/// <summary>
		/// FontFamily has no attribute default and no initializer. Because
		/// System.Windows.Media.FontFamily is a class, m_fontFamily is null until something assigns
		/// it, and readers of this property must handle null.
		/// </summary>
		[ManuscriptProperty("Ornament font family", IsStyle = true)]
		public FontFamily FontFamily
		{
			get
			{
				return m_fontFamily;
			}
			set
			{
				UpdateProperty<FontFamily>(ref m_fontFamily, value, nameof(FontFamily));
			}
		}
		#endregion

		#region Font
		/// <summary>
		/// The default is written as the string "12" while the field initializer uses the number
		/// 12. Both mean a font size of 12 and should be kept equal.
		/// </summary>
		[ManuscriptProperty("Ornament font size", IsStyle = true, Default = "12")]
		public double FontSize
		{
			get
			{
				return m_fontSize;
			}
			set
			{
				UpdateProperty<double>(ref m_fontSize, value, nameof(FontSize));
			}
		}
		#endregion

		#region Font
		/// <summary>
		/// Unlike the neighboring font settings, SelectedFontUnit is not flagged IsStyle.
		/// </summary>
		[ManuscriptProperty("Font unit", Default = FontUnit.Auto)]
		public FontUnit SelectedFontUnit
		{
			get
			{
				return m_selectedFontUnit;
			}
			set
			{
				UpdateProperty<FontUnit>(ref m_selectedFontUnit, value, nameof(SelectedFontUnit));
			}
		}
		#endregion

		#region Font
		/// <summary>
		/// FontStyle, FontWeight and FontStretch carry no Default in their attributes. Their
		/// starting values come only from the initializers FontStyles.Normal, FontWeights.Normal
		/// and FontStretches.Medium.
		/// </summary>
		[ManuscriptProperty("Ornament font style", IsStyle = true)]
		public FontStyle FontStyle
		{
			get
			{
				return m_fontStyle;
			}
			set
			{
				UpdateProperty<FontStyle>(ref m_fontStyle, value, nameof(FontStyle));
			}
		}
		#endregion

		#region Font
		[ManuscriptProperty("Ornament font weight", IsStyle = true)]
		public FontWeight FontWeight
		{
			get
			{
				return m_fontWeight;
			}
			set
			{
				UpdateProperty<FontWeight>(ref m_fontWeight, value, nameof(FontWeight));
			}
		}
		#endregion

		#region Font
		[ManuscriptProperty("Ornament font strech", IsStyle = true)]
		public FontStretch FontStretch
		{
			get
			{
				return m_fontStretch;
			}
			set
			{
				UpdateProperty<FontStretch>(ref m_fontStretch, value, nameof(FontStretch));
			}
		}
		#endregion

		#region Border
		/// <summary>
		/// Border color defaults to LightBlue, width to 1 and rounding to true. Each default is
		/// stated both in its attribute and in a matching initializer at the end of the class, and
		/// the two must move together.
		/// </summary>
		[ManuscriptProperty("Ornament border color", IsStyle = true, Default = "LightBlue")]
		public Color BorderColor
		{
			get
			{
				return m_borderColor;
			}
			set
			{
				UpdateProperty<Color>(ref m_borderColor, value, nameof(BorderColor));
			}
		}
		#endregion

		#region Border
		[ManuscriptProperty("Ornament border width", IsStyle = true, Default = 1d)]
		public double BorderWidth
		{
			get
			{
				return m_borderWidth;
			}
			set
			{
				UpdateProperty<double>(ref m_borderWidth, value, nameof(BorderWidth));
			}
		}
		#endregion

		#region Border
		[ManuscriptProperty("Rounded corners on ornament border", IsStyle = true, Default = true)]
		public bool BorderRounding
		{
			get
			{
				return m_borderRounding;
			}
			set
			{
				UpdateProperty<bool>(ref m_borderRounding, value, nameof(BorderRounding));
			}
		}
		#endregion

		#region Content
		/// <summary>
		/// Text is stored on its own: the setters of TextMode, TextResult and ExpressionContext
		/// below neither read nor write m_text. Any relation between them is worked out outside
		/// this class.
		/// </summary>
		[ManuscriptProperty("Ornament text", Default = "")]
		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				UpdateProperty<string>(ref m_text, value, nameof(Text));
			}
		}
		#endregion

		#region Content
		/// <summary>
		/// Both alignments default to ContentAlignment.Center, in attribute and initializer alike.
		/// </summary>
		[ManuscriptProperty("Ornament horizontal alignment", IsStyle = true, Default = ContentAlignment.Center)]
		public ContentAlignment HorizontalAlignment
		{
			get
			{
				return m_horizontalAlignment;
			}
			set
			{
				UpdateProperty<ContentAlignment>(ref m_horizontalAlignment, value, nameof(HorizontalAlignment));
			}
		}
		#endregion

		#region Content
		[ManuscriptProperty("Ornament vertical alignment", IsStyle = true, Default = ContentAlignment.Center)]
		public ContentAlignment VerticalAlignment
		{
			get
			{
				return m_verticalAlignment;
			}
			set
			{
				UpdateProperty<ContentAlignment>(ref m_verticalAlignment, value, nameof(VerticalAlignment));
			}
		}
		#endregion

		#region Content
		/// <summary>
		/// LineDirection, DrawLineArrowhead and ArrowStyle are independent settings, and no setter
		/// here checks one against another. For example, an ArrowStyle set while DrawLineArrowhead
		/// is false is simply stored as given.
		/// </summary>
		[ManuscriptProperty("Ornament line direction", Default = LineDirection.Southeast)]
		public LineDirection LineDirection
		{
			get
			{
				return m_lineDirection;
			}
			set
			{
				UpdateProperty<LineDirection>(ref m_lineDirection, value, nameof(LineDirection));
			}
		}
		#endregion

		#region Presentation
		[ManuscriptProperty("Draw arrowhead", IsStyle = true, Default = false)]
		public bool DrawLineArrowhead
		{
			get
			{
				return m_drawLineArrowhead;
			}
			set
			{
				UpdateProperty<bool>(ref m_drawLineArrowhead, value, nameof(DrawLineArrowhead));
			}
		}
		#endregion

		#region
		/// <summary>
		/// UseCustomStyle is itself flagged IsStyle and defaults to false. Its getter only returns
		/// the stored flag, and nothing in this class switches the other style properties on or off
		/// based on it.
		/// </summary>
		[ManuscriptProperty("Use custom ornament style", IsStyle = true, Default = false)]
		public bool UseCustomStyle
		{
			get
			{
				return m_useCustomStyle;
			}
			set
			{
				UpdateProperty<bool>(ref m_useCustomStyle, value, nameof(UseCustomStyle));
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets Text Mode (Automatic or Manual) of OrnamentProperties.
		/// </summary>
		[ManuscriptProperty("Text mode", Default = ChartTitleMode.Automatic)]
		public ChartTitleMode TextMode
		{
			get
			{
				return m_textMode;
			}
			set
			{
				// TextModeSource, further down, names this property in its VariableTargets.
				UpdateProperty<ChartTitleMode>(ref m_textMode, value, nameof(TextMode));
			}
		}

		/// <summary>
		/// Gets or sets Text Result of OrnamentProperties.
		/// </summary>
		[PresentationProperty()]
		public string TextResult
		{
			// TextResult and ExpressionContext carry PresentationProperty instead of
			// ManuscriptProperty and have no ...Source companion. This sets them apart from the
			// manuscript-declared settings around them.
			get
			{
				return m_textResult;
			}
			set
			{
				UpdateProperty<string>(ref m_textResult, value, nameof(TextResult));
			}
		}

		/// <summary>
		/// Gets or sets expression for this OrnamentProperties.
		/// </summary>
		[PresentationProperty()]
		public IExpressionContext ExpressionContext
		{
			get
			{
				return m_expressionContext;
			}
			set
			{
				UpdateProperty<IExpressionContext>(ref m_expressionContext, value, nameof(ExpressionContext));
			}
		}

		#region Advanced
		/// <summary>
		/// PaneId is a string stored independently of Parent. Setting one leaves the other
		/// untouched, and nothing here keeps the two consistent.
		/// </summary>
		[ManuscriptProperty("Pane id")]
		public string PaneId
		{
			get
			{
				return m_paneId;
			}
			set
			{
				UpdateProperty<string>(ref m_paneId, value, nameof(PaneId));
			}
		}
		#endregion

		#region Advanced
		/// <summary>
		/// IsAlternateScale declares false as its default, which matches the bool field's starting
		/// value.
		/// </summary>
		[ManuscriptProperty("Is alternate scale", Default = false)]
		public bool IsAlternateScale
		{
			get
			{
				return m_isAlternateScale;
			}
			set
			{
				UpdateProperty<bool>(ref m_isAlternateScale, value, nameof(IsAlternateScale));
			}
		}
		#endregion

		#region Advanced
		/// <summary>
		/// The attribute declares OrnamentType.TextBox as the default ornament type.
		/// </summary>
		[ManuscriptProperty("Ornament type", Default = OrnamentType.TextBox)]
		public OrnamentType OrnamentType
		{
			get
			{
				return m_ornamentType;
			}
			set
			{
				UpdateProperty<OrnamentType>(ref m_ornamentType, value, nameof(OrnamentType));
			}
		}
		#endregion

		#region States
		/// <summary>
		/// State uses the AxisValueLabelState type and declares AxisValueLabelState.Default as its
		/// default.
		/// </summary>
		[ManuscriptProperty("Axis annotation label state", Default = AxisValueLabelState.Default)]
		public AxisValueLabelState State
		{
			get
			{
				return m_state;
			}
			set
			{
				UpdateProperty<AxisValueLabelState>(ref m_state, value, nameof(State));
			}
		}
		#endregion

		#region
		[ManuscriptProperty("The style of the arrow", IsStyle = true, Default = ArrowStyle.Normal)]
		public ArrowStyle ArrowStyle
		{
			get
			{
				return m_arrowStyle;
			}
			set
			{
				UpdateProperty<ArrowStyle>(ref m_arrowStyle, value, nameof(ArrowStyle));
			}
		}
		#endregion

		#region Parent
		/// <summary>
		/// Empty hook called by the Parent setter after m_parent already holds the new value and
		/// after the Parent change notification. An override receives both the previous and the new
		/// pane, either of which may be null.
		/// </summary>
		protected virtual void OnParentChanged(IPaneProperties oldValue, IPaneProperties newValue)
		{
		}

		/// <summary>
		/// Parent has no manuscript attribute and does not go through UpdateProperty. Its setter
		/// compares by reference, so assigning the same pane instance again does nothing, while
		/// assigning a distinct but equal instance still counts as a change.
		/// </summary>
		public IPaneProperties Parent
		{
			get
			{
				return m_parent;
			}
			set
			{
				if (!ReferenceEquals(m_parent, value))
				{
					// The old pane is captured before the field is overwritten, since the hook
					// needs it and m_parent will already hold the new one.
					IPaneProperties oldValue = m_parent;
					m_parent = value;
					// Listeners are notified before OnParentChanged runs. A handler of this
					// notification sees the new Parent before any override of the hook has done
					// its work.
					OnPropertyChanged(nameof(Parent));
					OnParentChanged(oldValue, value);
				}
			}
		}
		#endregion

		#region Variables
		/// <summary>
		/// Each ...Source property is a plain string whose attribute sets IsSource and names
		/// exactly one target property in VariableTargets; this one targets TextMode. The class
		/// itself never reads these strings to change the target's value.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"TextMode"})]
		public string TextModeSource
		{
			get
			{
				return m_textModeSource;
			}
			set
			{
				// Source setters pass the property name as a string literal rather than nameof.
				// Renaming a Source property therefore requires editing this literal by hand to
				// keep the notified name in step.
				UpdateProperty<string>(ref m_textModeSource, value, "TextModeSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"PaneId"})]
		public string PaneIdSource
		{
			get
			{
				return m_paneIdSource;
			}
			set
			{
				// The VariableTargets entry above must spell the target property name exactly,
				// here PaneId. A misspelled target string is not caught by the compiler.
				UpdateProperty<string>(ref m_paneIdSource, value, "PaneIdSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"IsAlternateScale"})]
		public string IsAlternateScaleSource
		{
			get
			{
				return m_isAlternateScaleSource;
			}
			set
			{
				UpdateProperty<string>(ref m_isAlternateScaleSource, value, "IsAlternateScaleSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"OrnamentType"})]
		public string OrnamentTypeSource
		{
			get
			{
				return m_ornamentTypeSource;
			}
			set
			{
				UpdateProperty<string>(ref m_ornamentTypeSource, value, "OrnamentTypeSource");
			}
		}
		#endregion
		#region Variables
		/// <summary>
		/// LeftSource through BottomSource pair with the four edge coordinates, one source per
		/// edge.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"Left"})]
		public string LeftSource
		{
			get
			{
				return m_leftSource;
			}
			set
			{
				UpdateProperty<string>(ref m_leftSource, value, "LeftSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"Right"})]
		public string RightSource
		{
			get
			{
				return m_rightSource;
			}
			set
			{
				UpdateProperty<string>(ref m_rightSource, value, "RightSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"Top"})]
		public string TopSource
		{
			get
			{
				return m_topSource;
			}
			set
			{
				UpdateProperty<string>(ref m_topSource, value, "TopSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"Bottom"})]
		public string BottomSource
		{
			get
			{
				return m_bottomSource;
			}
			set
			{
				UpdateProperty<string>(ref m_bottomSource, value, "BottomSource");
			}
		}
		#endregion

		#region Variables
		/// <summary>
		/// PositionSource pairs with Position, the point-in-time anchor, separately from the four
		/// edge sources.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Position" })]
		public string PositionSource
		{
			get
			{
				return m_positionSource;
			}
			set
			{
				UpdateProperty<string>(ref m_positionSource, value, "PositionSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"VerticalOffset"})]
		public string VerticalOffsetSource
		{
			get
			{
				return m_verticalOffsetSource;
			}
			set
			{
				UpdateProperty<string>(ref m_verticalOffsetSource, value, "VerticalOffsetSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"HorizontalOffset"})]
		public string HorizontalOffsetSource
		{
			get
			{
				return m_horizontalOffsetSource;
			}
			set
			{
				UpdateProperty<string>(ref m_horizontalOffsetSource, value, "HorizontalOffsetSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"Margin"})]
		public string MarginSource
		{
			get
			{
				return m_marginSource;
			}
			set
			{
				UpdateProperty<string>(ref m_marginSource, value, "MarginSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"HorizontalFit"})]
		public string HorizontalFitSource
		{
			get
			{
				return m_horizontalFitSource;
			}
			set
			{
				UpdateProperty<string>(ref m_horizontalFitSource, value, "HorizontalFitSource");
			}
		}
		#endregion
		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"VerticalFit"})]
		public string VerticalFitSource
		{
			get
			{
				return m_verticalFitSource;
			}
			set
			{
				UpdateProperty<string>(ref m_verticalFitSource, value, "VerticalFitSource");
			}
		}
		#endregion
		#region Variables
		/// <summary>
		/// BackgroundSource targets Background, the nested gradient, not BackgroundColor, which has
		/// no source of its own.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"Background"})]
		public string BackgroundSource
		{
			get
			{
				return m_backgroundSource;
			}
			set
			{
				UpdateProperty<string>(ref m_backgroundSource, value, "BackgroundSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "TextColor" })]
		public string TextColorSource
		{
			get
			{
				return m_textColorSource;
			}
			set
			{
				UpdateProperty<string>(ref m_textColorSource, value, "TextColorSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FontFamily" })]
		public string FontFamilySource
		{
			get
			{
				return m_fontFamilySource;
			}
			set
			{
				UpdateProperty<string>(ref m_fontFamilySource, value, "FontFamilySource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FontSize" })]
		public string FontSizeSource
		{
			get
			{
				return m_fontSizeSource;
			}
			set
			{
				UpdateProperty<string>(ref m_fontSizeSource, value, "FontSizeSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "SelectedFontUnit" })]
		public string SelectedFontUnitSource
		{
			get
			{
				return m_selectedFontUnitSource;
			}
			set
			{
				UpdateProperty<string>(ref m_selectedFontUnitSource, value, "SelectedFontUnitSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FontStyle" })]
		public string FontStyleSource
		{
			get
			{
				return m_fontStyleSource;
			}
			set
			{
				UpdateProperty<string>(ref m_fontStyleSource, value, "FontStyleSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FontWeight" })]
		public string FontWeightSource
		{
			get
			{
				return m_fontWeightSource;
			}
			set
			{
				UpdateProperty<string>(ref m_fontWeightSource, value, "FontWeightSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "FontStretch" })]
		public string FontStretchSource
		{
			get
			{
				return m_fontStretchSource;
			}
			set
			{
				UpdateProperty<string>(ref m_fontStretchSource, value, "FontStretchSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderColor" })]
		public string BorderColorSource
		{
			get
			{
				return m_borderColorSource;
			}
			set
			{
				UpdateProperty<string>(ref m_borderColorSource, value, "BorderColorSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderWidth" })]
		public string BorderWidthSource
		{
			get
			{
				return m_borderWidthSource;
			}
			set
			{
				UpdateProperty<string>(ref m_borderWidthSource, value, "BorderWidthSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderRounding" })]
		public string BorderRoundingSource
		{
			get
			{
				return m_borderRoundingSource;
			}
			set
			{
				UpdateProperty<string>(ref m_borderRoundingSource, value, "BorderRoundingSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Text" })]
		public string TextSource
		{
			get
			{
				return m_textSource;
			}
			set
			{
				UpdateProperty<string>(ref m_textSource, value, "TextSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "HorizontalAlignment" })]
		public string HorizontalAlignmentSource
		{
			get
			{
				return m_horizontalAlignmentSource;
			}
			set
			{
				UpdateProperty<string>(ref m_horizontalAlignmentSource, value, "HorizontalAlignmentSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "VerticalAlignment" })]
		public string VerticalAlignmentSource
		{
			get
			{
				return m_verticalAlignmentSource;
			}
			set
			{
				UpdateProperty<string>(ref m_verticalAlignmentSource, value, "VerticalAlignmentSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "LineDirection" })]
		public string LineDirectionSource
		{
			get
			{
				return m_lineDirectionSource;
			}
			set
			{
				UpdateProperty<string>(ref m_lineDirectionSource, value, "LineDirectionSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DrawLineArrowhead" })]
		public string DrawLineArrowheadSource
		{
			get
			{
				return m_drawLineArrowheadSource;
			}
			set
			{
				UpdateProperty<string>(ref m_drawLineArrowheadSource, value, "DrawLineArrowheadSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomStyle" })]
		public string UseCustomStyleSource
		{
			get
			{
				return m_useCustomStyleSource;
			}
			set
			{
				UpdateProperty<string>(ref m_useCustomStyleSource, value, "UseCustomStyleSource");
			}
		}
		#endregion

		#region Variables
		/// <summary>
		/// StateSource and ArrowStyleSource complete the set: counting them, each of the
		/// thirty-three manuscript-attributed properties other than BackgroundColor has exactly one
		/// Source companion.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"State"})]
		public string StateSource
		{
			get
			{
				return m_stateSource;
			}
			set
			{
				UpdateProperty<string>(ref m_stateSource, value, "StateSource");
			}
		}
		#endregion

		#region Variables
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] {"ArrowStyle"})]
		public string ArrowStyleSource
		{
			get
			{
				return m_arrowStyleSource;
			}
			set
			{
				UpdateProperty<string>(ref m_arrowStyleSource, value, "ArrowStyleSource");
			}
		}
		#endregion

		#region
		/// <summary>
		/// Fields without an initializer start at the C# default for their type: null for the
		/// strings and reference-typed fields, false for the bools and 0 for the doubles. The rest
		/// start at their type's default value.
		/// </summary>
		private FontFamily m_fontFamily;
		private FontUnit m_selectedFontUnit;
		private string m_text;
		private bool m_useCustomStyle;
		private LineDirection m_lineDirection;
		private bool m_horizontalFit;
		private bool m_verticalFit;
		private bool m_drawLineArrowhead;
		private OrnamentType m_ornamentType;
		private string m_paneId;
		private string m_textResult;
		private IExpressionContext m_expressionContext;
		private PointInTime m_position;
		private bool m_isAlternateScale;
		private ChartTitleMode m_textMode;
		private ArrowStyle m_arrowStyle;
		private double m_verticalOffset;
		private double m_horizontalOffset;
		private AxisValueLabelState m_state;
		private IPaneProperties m_parent;
		/// <summary>
		/// Every ...Source field starts null, which in this class simply means no source string has
		/// been assigned.
		/// </summary>
		private string m_textModeSource;
		private string m_paneIdSource;
		private string m_isAlternateScaleSource;
		private string m_ornamentTypeSource;
		private string m_leftSource;
		private string m_rightSource;
		private string m_topSource;
		private string m_bottomSource;
		private string m_positionSource;
		private string m_verticalOffsetSource;
		private string m_horizontalOffsetSource;
		private string m_marginSource;
		private string m_horizontalFitSource;
		private string m_verticalFitSource;
		private string m_backgroundSource;
		private string m_textColorSource;
		private string m_fontFamilySource;
		private string m_fontSizeSource;
		private string m_selectedFontUnitSource;
		private string m_fontStyleSource;
		private string m_fontWeightSource;
		private string m_fontStretchSource;
		private string m_borderColorSource;
		private string m_borderWidthSource;
		private string m_borderRoundingSource;
		private string m_textSource;
		private string m_horizontalAlignmentSource;
		private string m_verticalAlignmentSource;
		private string m_lineDirectionSource;
		private string m_drawLineArrowheadSource;
		private string m_useCustomStyleSource;
		private string m_stateSource;
		private string m_arrowStyleSource;
		/// <summary>
		/// These initializers mirror the Default values declared on the matching attributes. A
		/// default changed in one place must be changed in the other so that new instances and
		/// declared defaults agree.
		/// </summary>
		private double m_left = double.NaN;
		private double m_right = double.NaN;
		private double m_top = double.NaN;
		private double m_bottom = double.NaN;
		private double m_margin = 2;
		private Color m_textColor = Colors.Black;
		private double m_fontSize = 12;
		private FontStyle m_fontStyle = FontStyles.Normal;
		private FontWeight m_fontWeight = FontWeights.Normal;
		private FontStretch m_fontStretch = FontStretches.Medium;
		private Color m_borderColor = Colors.LightBlue;
		private double m_borderWidth = 1;
		private bool m_borderRounding = true;
		private ContentAlignment m_horizontalAlignment = ContentAlignment.Center;
		private ContentAlignment m_verticalAlignment = ContentAlignment.Center;
		/// <summary>
		/// Background and BackgroundColor start from the same ARGB value, alpha 0x0C over black,
		/// which also matches the "#0C000000" defaults on both attributes. They are separate
		/// fields, so later writes to one leave the other unchanged.
		/// </summary>
		private GradientColor m_background = new GradientColor(Color.FromArgb(0x0C, 0x00, 0x00, 0x00));
		private Color m_backgroundColor = Color.FromArgb(0x0C, 0x00, 0x00, 0x00);
		#endregion
	}
}

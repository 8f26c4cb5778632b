/*
 * Stores an ornament's layout, text, border, background and arrow settings as change-notifying
 * properties, most of them paired with a string Source that can bind the value to a document
 * variable. ApplyTo copies values, Sources and a rebuilt Background onto another instance, subject
 * to an optional per-name filter. ApplyVariablesGenerated is registered by the static constructor.
 * It resolves Source strings that start with Variable\ against a variable dictionary and writes
 * the results into a property store. LoadRecordFromStoreGenerated reads such a store back, falling
 * back first to IPropertyDefault values and then to fixed defaults. It also reconciles Background
 * with BackgroundColor through GradientColor.ApplyLegacy.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media;


namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// This ornament placed inside the time chart at a user defined point.
    /// </summary>
    [ManuscriptGenerator]
    [System.Text.Json.Serialization.JsonPolymorphic(TypeDiscriminatorPropertyName = "$itimechartornament-type", UnknownDerivedTypeHandling = System.Text.Json.Serialization.JsonUnknownDerivedTypeHandling.FailSerialization, IgnoreUnrecognizedTypeDiscriminators = true)]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(OrnamentProperties), "ornament")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(RangeObservationLabelProperties), "rangelabel")]
    [CLSCompliant(false)]
    public class OrnamentProperties : AnnotationProperties, IChild<IPaneProperties>, IOrnamentTemplate, ILabelTemplate, IFontTemplate
    {
        #region Fields

        /// <summary>
        /// Fields without an initializer start at their type's default: false, zero, null, or the
        /// enum's zero value. A new instance holds these until LoadRecordFromStoreGenerated assigns
        /// store, default or fallback values through the properties. Those fallbacks do not always
        /// match the starting values here; ArrowHeadSize and CircleRadius are examples.
        /// </summary>
        private bool m_useCustomStyle;
        private LineDirection m_lineDirection;
        private bool m_horizontalFit;
        private bool m_verticalFit;
        private bool m_drawLineArrowhead;
        private OrnamentType m_ornamentType;
        /// <summary>
        /// Stays null when neither the store nor an IPropertyDefault supplies a pane id. In that
        /// case the loader assigns null explicitly rather than leaving an earlier value in place.
        /// </summary>
        private string m_paneId;
        /// <summary>
        /// Backing value for TextResult, which has no Source partner. No code in this class reads
        /// it from or writes it to the property store, and ApplyTo is the only code here that
        /// copies it.
        /// </summary>
        private string m_textResult;
        /// <summary>
        /// Held only at run time. The property is excluded from JSON and from the store loader, and
        /// ApplyTo hands the same reference to the target.
        /// </summary>
        private IExpressionContextData m_expressionContext;
        /// <summary>
        /// Null until a Position is loaded or assigned. The loader sets null when the store has no
        /// entry and no non-null default exists, so an instance can carry no position at all.
        /// </summary>
        private PointInTime m_position;
        private bool m_isAlternateScale;
        private ChartTitleMode m_textMode;
        private ArrowStyle m_arrowStyle;
        private bool m_doubleSidedArrow;
        /// <summary>
        /// Nullable control points, where null means no point is set. The variable resolver and the
        /// loader both test for a boxed Point, because a Point? that holds a value boxes as a plain
        /// Point.
        /// </summary>
        private System.Windows.Point? m_bezierLineCurvePoint1;
        private System.Windows.Point? m_bezierLineCurvePoint2;
        private double m_verticalOffset;
        private double m_horizontalOffset;
        private AxisValueLabelState m_state;
        /// <summary>
        /// Owning pane. It is kept out of JSON and out of ApplyTo, so neither copying nor
        /// deserializing an ornament attaches it to a pane. Within this class only the Parent
        /// setter changes it.
        /// </summary>
        private IPaneProperties m_parent;
        /// <summary>
        /// A new instance starts with zero here, while the attribute default and the loader's last
        /// fallback are both 10. The field stays zero until a load or an assignment runs.
        /// </summary>
        private int m_arrowHeadSize;
        /// <summary>
        /// Same situation as the arrowhead size: zero for a new instance, but 100 as the attribute
        /// default and as the loader's fallback.
        /// </summary>
        private int m_circleRadius;
        /// <summary>
        /// Each Source field holds a string naming where its paired value comes from.
        /// ApplyVariablesGenerated acts only on strings that begin with Variable\ and uses the
        /// whole string as the dictionary key. Any other string is loaded and copied, but this
        /// class does not interpret it.
        /// </summary>
        private string m_isForegroundSource;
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
        /// <summary>
        /// Like every Source field, this one is copied by ApplyTo and loaded without any default.
        /// Its content is only interpreted when it carries the Variable\ prefix.
        /// </summary>
        private string m_marginSource;
        private string m_horizontalFitSource;
        private string m_verticalFitSource;
        /// <summary>
        /// Source for the nested Background. Unlike the other Sources, resolving it rewrites two
        /// store entries, Background and BackgroundColor. Its loader block also runs last.
        /// </summary>
        private string m_backgroundSource;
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
        private string m_doubleSidedArrowSource;
        private string m_bezierLineCurvePoint1Source;
        private string m_bezierLineCurvePoint2Source;
        private string m_arrowHeadSizeSource;
        private string m_circleRadiusSource;
        /// <summary>
        /// The four edges start as NaN, the same value the attributes declare and the loader falls
        /// back to. NaN compares unequal to itself, so code that tests for an unset edge has to use
        /// double.IsNaN rather than ==.
        /// </summary>
        private double m_left = double.NaN;
        private double m_right = double.NaN;
        private double m_top = double.NaN;
        private double m_bottom = double.NaN;
        /// <summary>
        /// The initial margin of 2.0 matches both the attribute default and the loader fallback.
        /// </summary>
        private double m_margin = 2.0;
        /// <summary>
        /// Starts as Colors.LightBlue. The loader's fallback does not use this field; it asks the
        /// converter to turn the name string from the attribute into a Color.
        /// </summary>
        private Color m_borderColor = Colors.LightBlue;
        private double m_borderWidth = 1.0;
        private bool m_borderRounding = true;
        /// <summary>
        /// Empty rather than null for a new instance. The loader also falls back to an empty
        /// string, but an IPropertyDefault that reports a null default sets Text to null.
        /// </summary>
        private string m_text = string.Empty;
        /// <summary>
        /// Both alignment axes use the same ContentAlignment type and the same CenterMiddle
        /// starting value, and the loader falls back to CenterMiddle for each.
        /// </summary>
        private ContentAlignment m_horizontalAlignment = ContentAlignment.CenterMiddle;
        private ContentAlignment m_verticalAlignment = ContentAlignment.CenterMiddle;
        /// <summary>
        /// Foreground drawing is on by default here, in the attribute and in the loader fallback.
        /// </summary>
        private bool m_isForeground = true;
        /// <summary>
        /// The gradient is built from the same ARGB value as m_backgroundColor, so a new instance
        /// starts with the nested Background and the flat BackgroundColor in agreement. A load
        /// later re-derives Background from both store entries.
        /// </summary>
        private GradientColor m_background = new GradientColor(Color.FromArgb(12, 0, 0, 0));
        /// <summary>
        /// Flat colour kept beside the gradient. It is excluded from JSON, and the load path feeds
        /// its store entry into GradientColor.ApplyLegacy to shape the final Background.
        /// </summary>
        private Color m_backgroundColor = Color.FromArgb(12, 0, 0, 0);

        #endregion

        #region Generated properties
 
        /// <summary>
        /// Value properties share one shape: the getter returns the field, and the setter passes
        /// the field by reference, the new value and the nameof name to UpdateProperty. Each
        /// attribute's Default repeats the fallback hard-coded in LoadRecordFromStoreGenerated. A
        /// default change therefore has to be made in both places, and in the field initializer
        /// where one exists.
        /// </summary>
        [ManuscriptProperty("In foreground", Default = true, IsStyle = true)]
        public bool IsForeground
        {
            get => m_isForeground;
            // The name passed to UpdateProperty comes from nameof, so a rename keeps it in step.
            // The store keys in the loader and the variable resolver are literal strings and do
            // not follow a rename.
            set => UpdateProperty(ref m_isForeground, value, nameof(IsForeground));
        }
 
        /// <summary>
        /// Text mode falls back to ChartTitleMode.Automatic in the loader. The field has no
        /// initializer, so a new instance holds the enum's zero value until loaded.
        /// </summary>
        [ManuscriptProperty("Text mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TextMode
        {
            get => m_textMode;
            set => UpdateProperty(ref m_textMode, value, nameof(TextMode));
        }
 
        /// <summary>
        /// Carries PresentationProperty instead of ManuscriptProperty and has no Source.
        /// ApplyVariablesGenerated and LoadRecordFromStoreGenerated leave it alone, so only direct
        /// assignment and ApplyTo set it.
        /// </summary>
        [PresentationProperty]
        public string TextResult
        {
            get => m_textResult;
            set => UpdateProperty(ref m_textResult, value, nameof(TextResult));
        }
 
        /// <summary>
        /// Excluded from JSON and not read by the loader. ApplyTo passes the same context object to
        /// the target, so both instances then share it.
        /// </summary>
        [PresentationProperty]
        [System.Text.Json.Serialization.JsonIgnore]
        public IExpressionContextData ExpressionContext
        {
            get => m_expressionContext;
            set => UpdateProperty(ref m_expressionContext, value, nameof(ExpressionContext));
        }
 
        /// <summary>
        /// No Default is declared for the pane id, so the loader's final fallback is null.
        /// </summary>
        [ManuscriptProperty("Pane id")]
        public string PaneId
        {
            get => m_paneId;
            set => UpdateProperty(ref m_paneId, value, nameof(PaneId));
        }
 
        /// <summary>
        /// Defaults to false in the attribute, in the loader and through the field's own zero
        /// value.
        /// </summary>
        [ManuscriptProperty("Is alternate scale", Default = false)]
        public bool IsAlternateScale
        {
            get => m_isAlternateScale;
            set => UpdateProperty(ref m_isAlternateScale, value, nameof(IsAlternateScale));
        }
 
        /// <summary>
        /// The declared default TextBox is applied by the loader's fallback. Before any load, the
        /// field holds the enum's zero value.
        /// </summary>
        [ManuscriptProperty("Ornament type", Default = OrnamentType.TextBox)]
        public OrnamentType OrnamentType
        {
            get => m_ornamentType;
            set => UpdateProperty(ref m_ornamentType, value, nameof(OrnamentType));
        }
 
        /// <summary>
        /// The four edge positions share the NaN default. Each edge has its own Source, so a
        /// variable can drive one edge independently of the others.
        /// </summary>
        [ManuscriptProperty("Ornament left position", Default = double.NaN)]
        public double Left
        {
            get => m_left;
            set => UpdateProperty(ref m_left, value, nameof(Left));
        }
 
        [ManuscriptProperty("Ornament right position", Default = double.NaN)]
        public double Right
        {
            get => m_right;
            set => UpdateProperty(ref m_right, value, nameof(Right));
        }
 
        [ManuscriptProperty("Ornament top position", Default = double.NaN)]
        public double Top
        {
            get => m_top;
            set => UpdateProperty(ref m_top, value, nameof(Top));
        }
 
        [ManuscriptProperty("Ornament bottom position", Default = double.NaN)]
        public double Bottom
        {
            get => m_bottom;
            set => UpdateProperty(ref m_bottom, value, nameof(Bottom));
        }
 
        /// <summary>
        /// PointInTime has no declared default here. The loader converts store values that are not
        /// already PointInTime, and otherwise leaves Position null.
        /// </summary>
        [ManuscriptProperty("Ornament position")]
        public PointInTime Position
        {
            get => m_position;
            set => UpdateProperty(ref m_position, value, nameof(Position));
        }
 
        /// <summary>
        /// Both offsets default to 0.0 in the attribute and the loader, which matches the zero the
        /// fields start with.
        /// </summary>
        [ManuscriptProperty("Vertical offset", Default = 0.0)]
        public double VerticalOffset
        {
            get => m_verticalOffset;
            set => UpdateProperty(ref m_verticalOffset, value, nameof(VerticalOffset));
        }
 
        [ManuscriptProperty("Horizontal offset", Default = 0.0)]
        public double HorizontalOffset
        {
            get => m_horizontalOffset;
            set => UpdateProperty(ref m_horizontalOffset, value, nameof(HorizontalOffset));
        }
 
        /// <summary>
        /// The default of 2.0 appears in the attribute, the field initializer and the loader
        /// fallback. Margin is one of the properties flagged IsStyle.
        /// </summary>
        [ManuscriptProperty("Ornament margin", Default = 2.0, IsStyle = true)]
        public double Margin
        {
            get => m_margin;
            set => UpdateProperty(ref m_margin, value, nameof(Margin));
        }
 
        /// <summary>
        /// Virtual, so a subclass can override it. ApplyTo and the loader both assign through the
        /// property, so an overriding setter also runs on copy and on load.
        /// </summary>
        [ManuscriptProperty("Ornament horizontal fit", Default = false, IsStyle = true)]
        public virtual bool HorizontalFit
        {
            get => m_horizontalFit;
            set => UpdateProperty(ref m_horizontalFit, value, nameof(HorizontalFit));
        }
 
        /// <summary>
        /// Virtual for the same reason as HorizontalFit, with the same false default.
        /// </summary>
        [ManuscriptProperty("Ornament vertical fit", Default = false, IsStyle = true)]
        public virtual bool VerticalFit
        {
            get => m_verticalFit;
            set => UpdateProperty(ref m_verticalFit, value, nameof(VerticalFit));
        }
 
        /// <summary>
        /// A nested GradientColor that the store keeps as a subtree rather than as a single value.
        /// ApplyTo gives the target a record obtained from the record factory and filled from the
        /// source, instead of assigning the source object. The mirror attribute pairs StartColor
        /// with BackgroundColor through ApplyLegacy, which matches what ApplyVariablesGenerated and
        /// the loader do with those two entries.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, IsStyle = true, Default = "#0C000000")]
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get => m_background;
            set => UpdateProperty(ref m_background, value, nameof(Background));
        }
 
        /// <summary>
        /// Marked ReadOnly in the attribute and ignored by JSON. The loader and ApplyTo still
        /// assign it through the public setter, and the Background load path reads its store entry
        /// to reconcile the gradient.
        /// </summary>
        [ManuscriptProperty("Ornament background color", Default = "#0C000000", ReadOnly = true)]
        [System.Text.Json.Serialization.JsonIgnore]
        public Color BackgroundColor
        {
            get => m_backgroundColor;
            set => UpdateProperty(ref m_backgroundColor, value, nameof(BackgroundColor));
        }
 
        /// <summary>
        /// The border colour default is given as a name string. When nothing else applies, the
        /// loader turns that string into a Color with the converter.
        /// </summary>
        [ManuscriptProperty("Ornament border color", Default = "LightBlue", IsStyle = true)]
        public Color BorderColor
        {
            get => m_borderColor;
            set => UpdateProperty(ref m_borderColor, value, nameof(BorderColor));
        }
 
        /// <summary>
        /// The default border width of 1.0 appears in the attribute, the field initializer and the
        /// loader.
        /// </summary>
        [ManuscriptProperty("Ornament border width", Default = 1.0, IsStyle = true)]
        public double BorderWidth
        {
            get => m_borderWidth;
            set => UpdateProperty(ref m_borderWidth, value, nameof(BorderWidth));
        }
 
        /// <summary>
        /// Rounded corners default to true in all three places.
        /// </summary>
        [ManuscriptProperty("Rounded corners on ornament border", Default = true, IsStyle = true)]
        public bool BorderRounding
        {
            get => m_borderRounding;
            set => UpdateProperty(ref m_borderRounding, value, nameof(BorderRounding));
        }
 
        /// <summary>
        /// Empty by default. A null reported by IPropertyDefault is the one load path that makes
        /// Text null.
        /// </summary>
        [ManuscriptProperty("Ornament text", Default = "")]
        public string Text
        {
            get => m_text;
            set => UpdateProperty(ref m_text, value, nameof(Text));
        }
 
        /// <summary>
        /// Horizontal alignment uses ContentAlignment with CenterMiddle as its default, the same
        /// type and default as VerticalAlignment below.
        /// </summary>
        [ManuscriptProperty("Ornament horizontal alignment", Default = ContentAlignment.CenterMiddle, IsStyle = true)]
        public ContentAlignment HorizontalAlignment
        {
            get => m_horizontalAlignment;
            set => UpdateProperty(ref m_horizontalAlignment, value, nameof(HorizontalAlignment));
        }
 
        [ManuscriptProperty("Ornament vertical alignment", Default = ContentAlignment.CenterMiddle, IsStyle = true)]
        public ContentAlignment VerticalAlignment
        {
            get => m_verticalAlignment;
            set => UpdateProperty(ref m_verticalAlignment, value, nameof(VerticalAlignment));
        }
 
        /// <summary>
        /// Line direction falls back to Southeast in the loader. Unlike the arrowhead flag, it is
        /// not marked IsStyle.
        /// </summary>
        [ManuscriptProperty("Ornament line direction", Default = LineDirection.Southeast)]
        public LineDirection LineDirection
        {
            get => m_lineDirection;
            set => UpdateProperty(ref m_lineDirection, value, nameof(LineDirection));
        }
 
        /// <summary>
        /// Arrowhead drawing is off by default and is one of the IsStyle properties.
        /// </summary>
        [ManuscriptProperty("Draw arrowhead", Default = false, IsStyle = true)]
        public bool DrawLineArrowhead
        {
            get => m_drawLineArrowhead;
            set => UpdateProperty(ref m_drawLineArrowhead, value, nameof(DrawLineArrowhead));
        }
 
        /// <summary>
        /// The attribute marks this as the custom-style switch through IsUseCustomStyle. In this
        /// class it is loaded, copied and bound to variables like any other bool.
        /// </summary>
        [ManuscriptProperty("Use custom ornament style", Default = false, IsStyle = true, IsUseCustomStyle = true)]
        public bool UseCustomStyle
        {
            get => m_useCustomStyle;
            set => UpdateProperty(ref m_useCustomStyle, value, nameof(UseCustomStyle));
        }
 
        /// <summary>
        /// Label state falls back to AxisValueLabelState.Default when the store and the defaults
        /// are silent.
        /// </summary>
        [ManuscriptProperty("Axis annotation label state", Default = AxisValueLabelState.Default)]
        public AxisValueLabelState State
        {
            get => m_state;
            set => UpdateProperty(ref m_state, value, nameof(State));
        }
 
        /// <summary>
        /// Arrow style falls back to ArrowStyle.Arrow.
        /// </summary>
        [ManuscriptProperty("The style of the arrow", Default = ArrowStyle.Arrow, IsStyle = true)]
        public ArrowStyle ArrowStyle
        {
            get => m_arrowStyle;
            set => UpdateProperty(ref m_arrowStyle, value, nameof(ArrowStyle));
        }
 
        /// <summary>
        /// Double-sided arrows are off by default. Unlike ArrowStyle, this property is not marked
        /// IsStyle.
        /// </summary>
        [ManuscriptProperty("If double sided arrow", Default = false)]
        public bool DoubleSidedArrow
        {
            get => m_doubleSidedArrow;
            set => UpdateProperty(ref m_doubleSidedArrow, value, nameof(DoubleSidedArrow));
        }
 
        /// <summary>
        /// First control point of the curve, null by default. With no store entry and no
        /// IPropertyDefault value, the loader asks the converter to create a Point? and casts the
        /// result. A null there leaves the point unset.
        /// </summary>
        [ManuscriptProperty("Control point for the curved line", Default = null)]
        public System.Windows.Point? BezierLineCurvePoint1
        {
            get => m_bezierLineCurvePoint1;
            set => UpdateProperty(ref m_bezierLineCurvePoint1, value, nameof(BezierLineCurvePoint1));
        }
 
        /// <summary>
        /// Second control point, handled like the first in copy, load and variable resolution.
        /// </summary>
        [ManuscriptProperty("Control point for the curved line", Default = null)]
        public System.Windows.Point? BezierLineCurvePoint2
        {
            get => m_bezierLineCurvePoint2;
            set => UpdateProperty(ref m_bezierLineCurvePoint2, value, nameof(BezierLineCurvePoint2));
        }
 
        /// <summary>
        /// Arrowhead size as an int with a default of 10. Values resolved from variables are
        /// converted to int before they are stored.
        /// </summary>
        [ManuscriptProperty("Arrow head size", Default = 10, IsStyle = true)]
        public int ArrowHeadSize
        {
            get => m_arrowHeadSize;
            set => UpdateProperty(ref m_arrowHeadSize, value, nameof(ArrowHeadSize));
        }
 
        /// <summary>
        /// Circle radius as an int with a default of 100. It is not marked IsStyle.
        /// </summary>
        [ManuscriptProperty("Circle radius", Default = 100)]
        public int CircleRadius
        {
            get => m_circleRadius;
            set => UpdateProperty(ref m_circleRadius, value, nameof(CircleRadius));
        }
        #endregion

        /// <summary>
        /// Does no work of its own. Starting values come from the field initializers and the base
        /// constructor.
        /// </summary>
        public OrnamentProperties() : base()
        {
        }

        /// <summary>
        /// OnParentChanged
        /// </summary>
        protected virtual void OnParentChanged(IPaneProperties oldValue, IPaneProperties newValue)
        {
        }

        /// <summary>
        /// Parent pane, ignored by JSON so that serializing an ornament does not include its pane.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public IPaneProperties Parent
        {
            get => m_parent;
            set
            {
                // Uses a reference comparison rather than Equals. Assigning the same pane again
                // raises nothing, while an equal but distinct pane object counts as a change.
                if (!ReferenceEquals(m_parent, value))
                {
                    // The old parent is saved before it is overwritten so that OnParentChanged can
                    // receive both values.
                    var utility = m_parent;
                    m_parent = value;
                    // The change notification goes out before OnParentChanged runs. Handlers
                    // therefore see the new Parent before a subclass override of OnParentChanged
                    // has been called.
                    OnPropertyChanged(nameof(Parent));
                    OnParentChanged(utility, value);
                }
            }
        }

        /// <summary>
        /// The runtime runs this at most once, before the type is first used. It registers
        /// ApplyVariablesGenerated with ManuscriptUtilities for OrnamentProperties.
        /// </summary>
        static OrnamentProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<OrnamentProperties>(ApplyVariablesGenerated);
        }

        #region Generated methods
        /// <summary>
        /// Update target with same named properties from the current instance. If filter exists, only
        /// properties for which filter returns true will be considered.
        /// </summary>
        public override void ApplyTo(StyleFontPropertiesBase target, IRecordFactory recordFactory,
            Func<object, string, bool> filter = null)
        {
            // A null target throws before anything is copied, so this case never leaves a partial
            // copy behind.
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            // Base-class properties are copied first with the same factory and filter. Everything
            // after this point applies only to targets that are OrnamentProperties.
            base.ApplyTo(target, recordFactory, filter);
            // A target of another StyleFontPropertiesBase type receives only the base-class
            // properties: the as-cast yields null and the method returns.
            var other = target as OrnamentProperties;
            if (other == null)
                return;
            // Each test below uses the same filter rule. filter?.Invoke(...) != false is true when
            // there is no filter (null != false) or when the filter returns true, and false only
            // when the filter returns false. For example, a filter returning name != "Text" copies
            // everything except Text. Each test passes this source object as the first argument.
            if (filter?.Invoke(this, nameof(IsForeground)) != false)
                other.IsForeground = IsForeground;
            if (filter?.Invoke(this, nameof(TextMode)) != false)
                other.TextMode = TextMode;
            // TextResult and ExpressionContext are copied even though neither is stored or loaded.
            // ExpressionContext is copied by reference.
            if (filter?.Invoke(this, nameof(TextResult)) != false)
                other.TextResult = TextResult;
            if (filter?.Invoke(this, nameof(ExpressionContext)) != false)
                other.ExpressionContext = ExpressionContext;
            if (filter?.Invoke(this, nameof(PaneId)) != false)
                other.PaneId = PaneId;
            if (filter?.Invoke(this, nameof(IsAlternateScale)) != false)
                other.IsAlternateScale = IsAlternateScale;
            if (filter?.Invoke(this, nameof(OrnamentType)) != false)
                other.OrnamentType = OrnamentType;
            // Edge positions copy as plain doubles, with NaN copied as NaN.
            if (filter?.Invoke(this, nameof(Left)) != false)
                other.Left = Left;
            if (filter?.Invoke(this, nameof(Right)) != false)
                other.Right = Right;
            if (filter?.Invoke(this, nameof(Top)) != false)
                other.Top = Top;
            if (filter?.Invoke(this, nameof(Bottom)) != false)
                other.Bottom = Bottom;
            // PointInTime is a reference type, as shown by the loader assigning it null. This
            // assignment therefore leaves source and target sharing one object.
            if (filter?.Invoke(this, nameof(Position)) != false)
                other.Position = Position;
            if (filter?.Invoke(this, nameof(VerticalOffset)) != false)
                other.VerticalOffset = VerticalOffset;
            if (filter?.Invoke(this, nameof(HorizontalOffset)) != false)
                other.HorizontalOffset = HorizontalOffset;
            if (filter?.Invoke(this, nameof(Margin)) != false)
                other.Margin = Margin;
            // The fit flags are read and written through their virtual properties, so overrides on
            // either side take part.
            if (filter?.Invoke(this, nameof(HorizontalFit)) != false)
                other.HorizontalFit = HorizontalFit;
            if (filter?.Invoke(this, nameof(VerticalFit)) != false)
                other.VerticalFit = VerticalFit;
            // BackgroundColor is copied here as a plain value. The nested Background is handled
            // separately at the end because it needs its own record.
            if (filter?.Invoke(this, nameof(BackgroundColor)) != false)
                other.BackgroundColor = BackgroundColor;
            if (filter?.Invoke(this, nameof(BorderColor)) != false)
                other.BorderColor = BorderColor;
            if (filter?.Invoke(this, nameof(BorderWidth)) != false)
                other.BorderWidth = BorderWidth;
            if (filter?.Invoke(this, nameof(BorderRounding)) != false)
                other.BorderRounding = BorderRounding;
            if (filter?.Invoke(this, nameof(Text)) != false)
                other.Text = Text;
            if (filter?.Invoke(this, nameof(HorizontalAlignment)) != false)
                other.HorizontalAlignment = HorizontalAlignment;
            if (filter?.Invoke(this, nameof(VerticalAlignment)) != false)
                other.VerticalAlignment = VerticalAlignment;
            if (filter?.Invoke(this, nameof(LineDirection)) != false)
                other.LineDirection = LineDirection;
            if (filter?.Invoke(this, nameof(DrawLineArrowhead)) != false)
                other.DrawLineArrowhead = DrawLineArrowhead;
            if (filter?.Invoke(this, nameof(UseCustomStyle)) != false)
                other.UseCustomStyle = UseCustomStyle;
            if (filter?.Invoke(this, nameof(State)) != false)
                other.State = State;
            if (filter?.Invoke(this, nameof(ArrowStyle)) != false)
                other.ArrowStyle = ArrowStyle;
            if (filter?.Invoke(this, nameof(DoubleSidedArrow)) != false)
                other.DoubleSidedArrow = DoubleSidedArrow;
            // Nullable control points copy as they are, with null copied as null.
            if (filter?.Invoke(this, nameof(BezierLineCurvePoint1)) != false)
                other.BezierLineCurvePoint1 = BezierLineCurvePoint1;
            if (filter?.Invoke(this, nameof(BezierLineCurvePoint2)) != false)
                other.BezierLineCurvePoint2 = BezierLineCurvePoint2;
            if (filter?.Invoke(this, nameof(ArrowHeadSize)) != false)
                other.ArrowHeadSize = ArrowHeadSize;
            if (filter?.Invoke(this, nameof(CircleRadius)) != false)
                other.CircleRadius = CircleRadius;
            // Source strings are copied after the values, each under its own name in the filter. A
            // filter can therefore copy a value while leaving its binding behind, or the reverse.
            if (filter?.Invoke(this, nameof(IsForegroundSource)) != false)
                other.IsForegroundSource = this.IsForegroundSource;
            if (filter?.Invoke(this, nameof(TextModeSource)) != false)
                other.TextModeSource = this.TextModeSource;
            if (filter?.Invoke(this, nameof(PaneIdSource)) != false)
                other.PaneIdSource = this.PaneIdSource;
            if (filter?.Invoke(this, nameof(IsAlternateScaleSource)) != false)
                other.IsAlternateScaleSource = this.IsAlternateScaleSource;
            if (filter?.Invoke(this, nameof(OrnamentTypeSource)) != false)
                other.OrnamentTypeSource = this.OrnamentTypeSource;
            if (filter?.Invoke(this, nameof(LeftSource)) != false)
                other.LeftSource = this.LeftSource;
            if (filter?.Invoke(this, nameof(RightSource)) != false)
                other.RightSource = this.RightSource;
            if (filter?.Invoke(this, nameof(TopSource)) != false)
                other.TopSource = this.TopSource;
            if (filter?.Invoke(this, nameof(BottomSource)) != false)
                other.BottomSource = this.BottomSource;
            if (filter?.Invoke(this, nameof(PositionSource)) != false)
                other.PositionSource = this.PositionSource;
            if (filter?.Invoke(this, nameof(VerticalOffsetSource)) != false)
                other.VerticalOffsetSource = this.VerticalOffsetSource;
            if (filter?.Invoke(this, nameof(HorizontalOffsetSource)) != false)
                other.HorizontalOffsetSource = this.HorizontalOffsetSource;
            if (filter?.Invoke(this, nameof(MarginSource)) != false)
                other.MarginSource = this.MarginSource;
            if (filter?.Invoke(this, nameof(HorizontalFitSource)) != false)
                other.HorizontalFitSource = this.HorizontalFitSource;
            if (filter?.Invoke(this, nameof(VerticalFitSource)) != false)
                other.VerticalFitSource = this.VerticalFitSource;
            // BackgroundSource is copied with the other Sources, before the nested Background
            // itself.
            if (filter?.Invoke(this, nameof(BackgroundSource)) != false)
                other.BackgroundSource = this.BackgroundSource;
            if (filter?.Invoke(this, nameof(BorderColorSource)) != false)
                other.BorderColorSource = this.BorderColorSource;
            if (filter?.Invoke(this, nameof(BorderWidthSource)) != false)
                other.BorderWidthSource = this.BorderWidthSource;
            if (filter?.Invoke(this, nameof(BorderRoundingSource)) != false)
                other.BorderRoundingSource = this.BorderRoundingSource;
            if (filter?.Invoke(this, nameof(TextSource)) != false)
                other.TextSource = this.TextSource;
            if (filter?.Invoke(this, nameof(HorizontalAlignmentSource)) != false)
                other.HorizontalAlignmentSource = this.HorizontalAlignmentSource;
            if (filter?.Invoke(this, nameof(VerticalAlignmentSource)) != false)
                other.VerticalAlignmentSource = this.VerticalAlignmentSource;
            if (filter?.Invoke(this, nameof(LineDirectionSource)) != false)
                other.LineDirectionSource = this.LineDirectionSource;
            if (filter?.Invoke(this, nameof(DrawLineArrowheadSource)) != false)
                other.DrawLineArrowheadSource = this.DrawLineArrowheadSource;
            if (filter?.Invoke(this, nameof(UseCustomStyleSource)) != false)
                other.UseCustomStyleSource = this.UseCustomStyleSource;
            if (filter?.Invoke(this, nameof(StateSource)) != false)
                other.StateSource = this.StateSource;
            if (filter?.Invoke(this, nameof(ArrowStyleSource)) != false)
                other.ArrowStyleSource = this.ArrowStyleSource;
            if (filter?.Invoke(this, nameof(DoubleSidedArrowSource)) != false)
                other.DoubleSidedArrowSource = this.DoubleSidedArrowSource;
            if (filter?.Invoke(this, nameof(BezierLineCurvePoint1Source)) != false)
                other.BezierLineCurvePoint1Source = this.BezierLineCurvePoint1Source;
            if (filter?.Invoke(this, nameof(BezierLineCurvePoint2Source)) != false)
                other.BezierLineCurvePoint2Source = this.BezierLineCurvePoint2Source;
            if (filter?.Invoke(this, nameof(ArrowHeadSizeSource)) != false)
                other.ArrowHeadSizeSource = this.ArrowHeadSizeSource;
            // CircleRadiusSource is the last Source copied. The Background block that follows does
            // not read any Source value.
            if (filter?.Invoke(this, nameof(CircleRadiusSource)) != false)
                other.CircleRadiusSource = this.CircleRadiusSource;


			// Background is copied last, by asking the record factory for a record rather than by
			// assigning the source object to the target.
			if (filter?.Invoke(this, nameof(Background)) != false)
			{
				// A null Background on the source is an error only when the filter lets Background
				// through. The ArgumentException then stops the method after all other properties
				// have already been applied to the target.
				var background = Background ?? throw new ArgumentException("Nested property 'Background' in source must not be null.");
				// The record factory is asked for a GradientColor under the name Background and is
				// given the source value. If it returns null, Activator builds one through
				// GradientColor's public parameterless constructor.
				var copy = (GradientColor) (recordFactory.Create(typeof(GradientColor), "Background", background) ?? 
					Activator.CreateInstance<GradientColor>());
				// Checks the result of the cast before it is used. A null here raises
				// InvalidOperationException and leaves the target's Background unchanged.
				if (copy == null)
					throw new InvalidOperationException("Could not create nested value for Background");
				// The source gradient's properties are applied into the new record. The same
				// factory and the same filter are passed on to this step.
				ManuscriptUtilities.ApplyProperties2(background, copy, recordFactory, filter);
				// The target is assigned only after the record is filled, so its Background setter
				// receives the finished gradient.
				other.Background = copy;
			}
		}		

        /// <summary>
        /// Resolves variable-bound Sources inside a property store rather than on an instance. Its
        /// results reach the properties only when the store is read, for example by
        /// LoadRecordFromStoreGenerated, which uses the same string keys. Keys are literal strings,
        /// so renaming a property means changing its keys here and in the loader.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // The AnnotationProperties part of the store is resolved first by the shared utility.
            // The blocks below then handle this class's own Sources one by one.
            ManuscriptUtilities.ApplyVariables(typeof(AnnotationProperties), __store, __variables, __converter);
            
            
                // Most blocks below follow this shape. Worked example: MarginSource holds
                // Variable\Gap, and the dictionary has that key with a field that yields the int
                // 4. The converter turns 4 into a double, which is stored under Margin. If the key
                // were missing, MarginSource would be set to null in the store and Margin would
                // keep its stored value.
                var __isForegroundSource = __store.GetProperty<string>("IsForegroundSource");
                // Only Sources that start with the literal Variable\ prefix, compared ordinally,
                // are resolved. A null Source or any other string leaves the store untouched.
                if (__isForegroundSource != null && __isForegroundSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    // The lookup key is the full Source string, prefix included. A name with no
                    // entry clears the Source in the store, which drops the binding; the target
                    // entry itself is not changed.
                    if (!__variables.TryGetValue(__isForegroundSource, out var __item))
                        __store.StoreProperty("IsForegroundSource", null);
                    else
                    {
                        // The variable's field value is requested as the property's type. A null
                        // result leaves both the Source and the target entry as they are.
                        var __value = __item.ValueFromField(typeof(bool), null);
                        if (__value != null)
                        {
                            // A value that is already a bool is stored as it is. Anything else
                            // goes through the converter first.
                            if (!(__value is bool _nf_typed_value))
                                __value = __converter.ChangeType(typeof(bool), __value);
                            // The resolved value is stored under the value property's key, not the
                            // Source key, so the Source entry stays in the store alongside it.
                            __store.StoreProperty("IsForeground", __value);
                        }
                    }
                }

            
                // Enum targets such as ChartTitleMode take the same path. A field value of another
                // type, such as a string or a number, is handed to the converter.
                var __textModeSource = __store.GetProperty<string>("TextModeSource");
                if (__textModeSource != null && __textModeSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__textModeSource, out var __item))
                        __store.StoreProperty("TextModeSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(ChartTitleMode), null);
                        if (__value != null)
                        {
                            if (!(__value is ChartTitleMode _nf_typed_value))
                                __value = __converter.ChangeType(typeof(ChartTitleMode), __value);
                            __store.StoreProperty("TextMode", __value);
                        }
                    }
                }

            
                // For string targets the type test fails only for objects that are not strings.
                // Those are converted to string before being stored under PaneId.
                var __paneIdSource = __store.GetProperty<string>("PaneIdSource");
                if (__paneIdSource != null && __paneIdSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__paneIdSource, out var __item))
                        __store.StoreProperty("PaneIdSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(string), null);
                        if (__value != null)
                        {
                            if (!(__value is string _nf_typed_value))
                                __value = __converter.ChangeType(typeof(string), __value);
                            __store.StoreProperty("PaneId", __value);
                        }
                    }
                }

            
                // Resolves IsAlternateScale in the same way as the foreground flag. Because the
                // target key is separate from the Source key, the scale flag changes in the store
                // while its binding stays put.
                var __isAlternateScaleSource = __store.GetProperty<string>("IsAlternateScaleSource");
                if (__isAlternateScaleSource != null && __isAlternateScaleSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__isAlternateScaleSource, out var __item))
                        __store.StoreProperty("IsAlternateScaleSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(bool), null);
                        if (__value != null)
                        {
                            if (!(__value is bool _nf_typed_value))
                                __value = __converter.ChangeType(typeof(bool), __value);
                            __store.StoreProperty("IsAlternateScale", __value);
                        }
                    }
                }

            
                // The ornament type resolves to the OrnamentType enum. For example, a variable
                // whose field yields the type's name as text is passed to the converter rather
                // than stored as text.
                var __ornamentTypeSource = __store.GetProperty<string>("OrnamentTypeSource");
                if (__ornamentTypeSource != null && __ornamentTypeSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__ornamentTypeSource, out var __item))
                        __store.StoreProperty("OrnamentTypeSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(OrnamentType), null);
                        if (__value != null)
                        {
                            if (!(__value is OrnamentType _nf_typed_value))
                                __value = __converter.ChangeType(typeof(OrnamentType), __value);
                            __store.StoreProperty("OrnamentType", __value);
                        }
                    }
                }

            
                // Edge positions resolve to double. Each edge has its own Source, so Left can be
                // driven by a variable while Right, Top and Bottom stay fixed.
                var __leftSource = __store.GetProperty<string>("LeftSource");
                if (__leftSource != null && __leftSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__leftSource, out var __item))
                        __store.StoreProperty("LeftSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(double), null);
                        if (__value != null)
                        {
                            if (!(__value is double _nf_typed_value))
                                __value = __converter.ChangeType(typeof(double), __value);
                            __store.StoreProperty("Left", __value);
                        }
                    }
                }

            
                var __rightSource = __store.GetProperty<string>("RightSource");
                if (__rightSource != null && __rightSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__rightSource, out var __item))
                        __store.StoreProperty("RightSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(double), null);
                        if (__value != null)
                        {
                            if (!(__value is double _nf_typed_value))
                                __value = __converter.ChangeType(typeof(double), __value);
                            __store.StoreProperty("Right", __value);
                        }
                    }
                }

            
                var __topSource = __store.GetProperty<string>("TopSource");
                if (__topSource != null && __topSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__topSource, out var __item))
                        __store.StoreProperty("TopSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(double), null);
                        if (__value != null)
                        {
                            if (!(__value is double _nf_typed_value))
                                __value = __converter.ChangeType(typeof(double), __value);
                            __store.StoreProperty("Top", __value);
                        }
                    }
                }

            
                var __bottomSource = __store.GetProperty<string>("BottomSource");
                if (__bottomSource != null && __bottomSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__bottomSource, out var __item))
                        __store.StoreProperty("BottomSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(double), null);
                        if (__value != null)
                        {
                            if (!(__value is double _nf_typed_value))
                                __value = __converter.ChangeType(typeof(double), __value);
                            __store.StoreProperty("Bottom", __value);
                        }
                    }
                }

            
                // Position resolves to a PointInTime. A non-null field value of another type is
                // converted before it is stored.
                var __positionSource = __store.GetProperty<string>("PositionSource");
                if (__positionSource != null && __positionSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__positionSource, out var __item))
                        __store.StoreProperty("PositionSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(PointInTime), null);
                        if (__value != null)
                        {
                            if (!(__value is PointInTime _nf_typed_value))
                                __value = __converter.ChangeType(typeof(PointInTime), __value);
                            __store.StoreProperty("Position", __value);
                        }
                    }
                }

            
                // The vertical offset resolves to a double. A field value of 0 still counts as
                // non-null when boxed, so it is stored and overrides any earlier Offset entry.
                var __verticalOffsetSource = __store.GetProperty<string>("VerticalOffsetSource");
                if (__verticalOffsetSource != null && __verticalOffsetSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__verticalOffsetSource, out var __item))
                        __store.StoreProperty("VerticalOffsetSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(double), null);
                        if (__value != null)
                        {
                            if (!(__value is double _nf_typed_value))
                                __value = __converter.ChangeType(typeof(double), __value);
                            __store.StoreProperty("VerticalOffset", __value);
                        }
                    }
                }

            
                // The horizontal offset is resolved independently of the vertical one, through its
                // own Source and key.
                var __horizontalOffsetSource = __store.GetProperty<string>("HorizontalOffsetSource");
                if (__horizontalOffsetSource != null && __horizontalOffsetSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__horizontalOffsetSource, out var __item))
                        __store.StoreProperty("HorizontalOffsetSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(double), null);
                        if (__value != null)
                        {
                            if (!(__value is double _nf_typed_value))
                                __value = __converter.ChangeType(typeof(double), __value);
                            __store.StoreProperty("HorizontalOffset", __value);
                        }
                    }
                }

            
                var __marginSource = __store.GetProperty<string>("MarginSource");
                if (__marginSource != null && __marginSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__marginSource, out var __item))
                        __store.StoreProperty("MarginSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(double), null);
                        if (__value != null)
                        {
                            if (!(__value is double _nf_typed_value))
                                __value = __converter.ChangeType(typeof(double), __value);
                            __store.StoreProperty("Margin", __value);
                        }
                    }
                }

            
                // The fit flags resolve to bool. They write only to the store, so an overriding
                // HorizontalFit setter does not run until a load assigns the property.
                var __horizontalFitSource = __store.GetProperty<string>("HorizontalFitSource");
                if (__horizontalFitSource != null && __horizontalFitSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__horizontalFitSource, out var __item))
                        __store.StoreProperty("HorizontalFitSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(bool), null);
                        if (__value != null)
                        {
                            if (!(__value is bool _nf_typed_value))
                                __value = __converter.ChangeType(typeof(bool), __value);
                            __store.StoreProperty("HorizontalFit", __value);
                        }
                    }
                }

            
                var __verticalFitSource = __store.GetProperty<string>("VerticalFitSource");
                if (__verticalFitSource != null && __verticalFitSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__verticalFitSource, out var __item))
                        __store.StoreProperty("VerticalFitSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(bool), null);
                        if (__value != null)
                        {
                            if (!(__value is bool _nf_typed_value))
                                __value = __converter.ChangeType(typeof(bool), __value);
                            __store.StoreProperty("VerticalFit", __value);
                        }
                    }
                }

            
                // Background differs from the other blocks: a resolved gradient updates both the
                // flat BackgroundColor entry and the nested Background subtree.
                var __backgroundSource = __store.GetProperty<string>("BackgroundSource");
                if (__backgroundSource != null && __backgroundSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__backgroundSource, out var __item))
                        __store.StoreProperty("BackgroundSource", null);
                    else
                    {
                        // The field value is requested as a GradientColor and is then cast to
                        // GradientColor directly. The converter therefore has to yield that type,
                        // or the cast below throws.
                        var __value = __item.ValueFromField(typeof(GradientColor), null);
                        if (__value != null)
                        {
                            if (!(__value is GradientColor _nf_typed_value))
                                __value = __converter.ChangeType(typeof(GradientColor), __value);
                            {
                                // The gradient's StartColor becomes the candidate for the flat
                                // BackgroundColor entry. This matches the
                                // StartColor/BackgroundColor pairing declared on Background.
                                object __legacyProperty = ((GradientColor)__value).StartColor;
							    if (__legacyProperty != null)
                                {
                                    // This literal is the same string used as the Background and
                                    // BackgroundColor default in the attributes and in the loader.
                                    object __defaultValue = "#0C000000";
                                    // When StartColor is not a string, the literal is converted to
                                    // StartColor's runtime type so the comparison is like for
                                    // like. If TryChangeType fails, StartColor is compared with
                                    // the raw string instead.
                                    if (__legacyProperty.GetType() != __defaultValue.GetType() && __converter.TryChangeType(__legacyProperty.GetType(), __defaultValue, out var __convertedDefaultValue))
                                        __defaultValue = __convertedDefaultValue;
                                    // A StartColor equal to the default is stored as null, so the
                                    // BackgroundColor entry ends up empty rather than set. For
                                    // example, a resolved gradient that starts at the default
                                    // colour leaves BackgroundColor null, and the loader then
                                    // falls back to IPropertyDefault or the literal.
                                    if (__legacyProperty.Equals(__defaultValue))
                                        __legacyProperty = null;
                                }
                                // Stores either null or the non-default StartColor, before the
                                // nested Background is written below.
                                __store.StoreProperty("BackgroundColor", __legacyProperty);
							}
                            // Fetches or creates the nested store for Background and writes the
                            // resolved gradient into it as a record.
                            var __nested = __store.GetOrCreateNestedProperty("Background");
                            __nested.StoreRecord(__value, __converter, null);
                            // The nested store is put back under Background as an
                            // ImmutableSearchTree. That is the shape the loader's Background block
                            // reads with its as-cast.
                            __store.StoreProperty("Background", (ImmutableSearchTree<string, object>)__nested.ManuscriptPropertyStore);
                        }
                    }
                }

            
                // Border colours resolve as Color values. A string field value, such as a colour
                // name, goes through the converter first.
                var __borderColorSource = __store.GetProperty<string>("BorderColorSource");
                if (__borderColorSource != null && __borderColorSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__borderColorSource, out var __item))
                        __store.StoreProperty("BorderColorSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(Color), null);
                        if (__value != null)
                        {
                            if (!(__value is Color _nf_typed_value))
                                __value = __converter.ChangeType(typeof(Color), __value);
                            __store.StoreProperty("BorderColor", __value);
                        }
                    }
                }

            
                // Border width resolves to a double. An int field value, such as 2, is converted
                // to the double 2.0 before storing.
                var __borderWidthSource = __store.GetProperty<string>("BorderWidthSource");
                if (__borderWidthSource != null && __borderWidthSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__borderWidthSource, out var __item))
                        __store.StoreProperty("BorderWidthSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(double), null);
                        if (__value != null)
                        {
                            if (!(__value is double _nf_typed_value))
                                __value = __converter.ChangeType(typeof(double), __value);
                            __store.StoreProperty("BorderWidth", __value);
                        }
                    }
                }

            
                var __borderRoundingSource = __store.GetProperty<string>("BorderRoundingSource");
                if (__borderRoundingSource != null && __borderRoundingSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__borderRoundingSource, out var __item))
                        __store.StoreProperty("BorderRoundingSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(bool), null);
                        if (__value != null)
                        {
                            if (!(__value is bool _nf_typed_value))
                                __value = __converter.ChangeType(typeof(bool), __value);
                            __store.StoreProperty("BorderRounding", __value);
                        }
                    }
                }

            
                // Text resolves to string. An empty string is not null, so it is stored and
                // replaces any previous Text entry.
                var __textSource = __store.GetProperty<string>("TextSource");
                if (__textSource != null && __textSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__textSource, out var __item))
                        __store.StoreProperty("TextSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(string), null);
                        if (__value != null)
                        {
                            if (!(__value is string _nf_typed_value))
                                __value = __converter.ChangeType(typeof(string), __value);
                            __store.StoreProperty("Text", __value);
                        }
                    }
                }

            
                // The two alignment Sources are resolved separately, each to ContentAlignment.
                var __horizontalAlignmentSource = __store.GetProperty<string>("HorizontalAlignmentSource");
                if (__horizontalAlignmentSource != null && __horizontalAlignmentSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__horizontalAlignmentSource, out var __item))
                        __store.StoreProperty("HorizontalAlignmentSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(ContentAlignment), null);
                        if (__value != null)
                        {
                            if (!(__value is ContentAlignment _nf_typed_value))
                                __value = __converter.ChangeType(typeof(ContentAlignment), __value);
                            __store.StoreProperty("HorizontalAlignment", __value);
                        }
                    }
                }

            
                var __verticalAlignmentSource = __store.GetProperty<string>("VerticalAlignmentSource");
                if (__verticalAlignmentSource != null && __verticalAlignmentSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__verticalAlignmentSource, out var __item))
                        __store.StoreProperty("VerticalAlignmentSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(ContentAlignment), null);
                        if (__value != null)
                        {
                            if (!(__value is ContentAlignment _nf_typed_value))
                                __value = __converter.ChangeType(typeof(ContentAlignment), __value);
                            __store.StoreProperty("VerticalAlignment", __value);
                        }
                    }
                }

            
                // Line direction resolves to the LineDirection enum through the same
                // convert-if-needed step.
                var __lineDirectionSource = __store.GetProperty<string>("LineDirectionSource");
                if (__lineDirectionSource != null && __lineDirectionSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__lineDirectionSource, out var __item))
                        __store.StoreProperty("LineDirectionSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(LineDirection), null);
                        if (__value != null)
                        {
                            if (!(__value is LineDirection _nf_typed_value))
                                __value = __converter.ChangeType(typeof(LineDirection), __value);
                            __store.StoreProperty("LineDirection", __value);
                        }
                    }
                }

            
                // The arrowhead, custom-style, state, arrow-style and double-sided flags below
                // each resolve through their own Source and key, so no block depends on another.
                var __drawLineArrowheadSource = __store.GetProperty<string>("DrawLineArrowheadSource");
                if (__drawLineArrowheadSource != null && __drawLineArrowheadSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__drawLineArrowheadSource, out var __item))
                        __store.StoreProperty("DrawLineArrowheadSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(bool), null);
                        if (__value != null)
                        {
                            if (!(__value is bool _nf_typed_value))
                                __value = __converter.ChangeType(typeof(bool), __value);
                            __store.StoreProperty("DrawLineArrowhead", __value);
                        }
                    }
                }

            
                var __useCustomStyleSource = __store.GetProperty<string>("UseCustomStyleSource");
                if (__useCustomStyleSource != null && __useCustomStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__useCustomStyleSource, out var __item))
                        __store.StoreProperty("UseCustomStyleSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(bool), null);
                        if (__value != null)
                        {
                            if (!(__value is bool _nf_typed_value))
                                __value = __converter.ChangeType(typeof(bool), __value);
                            __store.StoreProperty("UseCustomStyle", __value);
                        }
                    }
                }

            
                var __stateSource = __store.GetProperty<string>("StateSource");
                if (__stateSource != null && __stateSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__stateSource, out var __item))
                        __store.StoreProperty("StateSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(AxisValueLabelState), null);
                        if (__value != null)
                        {
                            if (!(__value is AxisValueLabelState _nf_typed_value))
                                __value = __converter.ChangeType(typeof(AxisValueLabelState), __value);
                            __store.StoreProperty("State", __value);
                        }
                    }
                }

            
                // Arrow style resolves to the ArrowStyle enum. A null field value leaves the
                // stored style untouched.
                var __arrowStyleSource = __store.GetProperty<string>("ArrowStyleSource");
                if (__arrowStyleSource != null && __arrowStyleSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__arrowStyleSource, out var __item))
                        __store.StoreProperty("ArrowStyleSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(ArrowStyle), null);
                        if (__value != null)
                        {
                            if (!(__value is ArrowStyle _nf_typed_value))
                                __value = __converter.ChangeType(typeof(ArrowStyle), __value);
                            __store.StoreProperty("ArrowStyle", __value);
                        }
                    }
                }

            
                var __doubleSidedArrowSource = __store.GetProperty<string>("DoubleSidedArrowSource");
                if (__doubleSidedArrowSource != null && __doubleSidedArrowSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__doubleSidedArrowSource, out var __item))
                        __store.StoreProperty("DoubleSidedArrowSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(bool), null);
                        if (__value != null)
                        {
                            if (!(__value is bool _nf_typed_value))
                                __value = __converter.ChangeType(typeof(bool), __value);
                            __store.StoreProperty("DoubleSidedArrow", __value);
                        }
                    }
                }

            
                // For nullable points the field value is requested as Point?, but the type test
                // checks for Point. A Point? that has a value is boxed as a plain Point, and any
                // other object is converted to Point?.
                var __bezierLineCurvePoint1Source = __store.GetProperty<string>("BezierLineCurvePoint1Source");
                if (__bezierLineCurvePoint1Source != null && __bezierLineCurvePoint1Source.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__bezierLineCurvePoint1Source, out var __item))
                        __store.StoreProperty("BezierLineCurvePoint1Source", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(Point?), null);
                        if (__value != null)
                        {
                            if (!(__value is Point _nf_typed_value))
                                __value = __converter.ChangeType(typeof(Point?), __value);
                            __store.StoreProperty("BezierLineCurvePoint1", __value);
                        }
                    }
                }

            
                // The second control point has its own Source, so the two points can come from
                // different variables or only one of them can be bound.
                var __bezierLineCurvePoint2Source = __store.GetProperty<string>("BezierLineCurvePoint2Source");
                if (__bezierLineCurvePoint2Source != null && __bezierLineCurvePoint2Source.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__bezierLineCurvePoint2Source, out var __item))
                        __store.StoreProperty("BezierLineCurvePoint2Source", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(Point?), null);
                        if (__value != null)
                        {
                            if (!(__value is Point _nf_typed_value))
                                __value = __converter.ChangeType(typeof(Point?), __value);
                            __store.StoreProperty("BezierLineCurvePoint2", __value);
                        }
                    }
                }

            
                // Arrowhead size resolves to int. A double field value such as 12.0 is passed to
                // the converter instead of being stored as a double.
                var __arrowHeadSizeSource = __store.GetProperty<string>("ArrowHeadSizeSource");
                if (__arrowHeadSizeSource != null && __arrowHeadSizeSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__arrowHeadSizeSource, out var __item))
                        __store.StoreProperty("ArrowHeadSizeSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(int), null);
                        if (__value != null)
                        {
                            if (!(__value is int _nf_typed_value))
                                __value = __converter.ChangeType(typeof(int), __value);
                            __store.StoreProperty("ArrowHeadSize", __value);
                        }
                    }
                }

            
                // CircleRadius is the last Source resolved. Each block reads and writes only its
                // own keys, so the order of the blocks does not affect the result.
                var __circleRadiusSource = __store.GetProperty<string>("CircleRadiusSource");
                if (__circleRadiusSource != null && __circleRadiusSource.StartsWith("Variable\\", StringComparison.Ordinal))
                {
                    if (!__variables.TryGetValue(__circleRadiusSource, out var __item))
                        __store.StoreProperty("CircleRadiusSource", null);
                    else
                    {
                        var __value = __item.ValueFromField(typeof(int), null);
                        if (__value != null)
                        {
                            if (!(__value is int _nf_typed_value))
                                __value = __converter.ChangeType(typeof(int), __value);
                            __store.StoreProperty("CircleRadius", __value);
                        }
                    }
                }

        }
        
        #endregion	

		#region Generated LoadRecordFromStore
        
        /// <summary>
        /// Reads the property store into this instance. For each value property, the store entry is
        /// preferred, then an IPropertyDefault value if this instance implements that interface and
        /// reports one, then a fixed fallback equal to the attribute default. Source properties are
        /// read afterwards with no defaults. Finally, IManuscriptPropertiesState is told the set is
        /// complete, when this instance implements it.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Base-class properties load first, with the same converter and factory.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                // A stored bool is used directly, and any other non-null object is converted to
                // bool. Most value blocks below repeat this shape with their own type and
                // fallback.
                var __value = __store.GetPropertyObject("IsForeground");
                if (__value != null)
					if (__value is bool _nf_typed_value)
                    	IsForeground = _nf_typed_value;
					else
                    	IsForeground = __converter.ChangeType<bool>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(IsForeground)))
                {
                    // When an IPropertyDefault supplies a default, it takes precedence over the
                    // fixed fallback. A default of the wrong type is converted.
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(IsForeground));
					// For value-type properties, a null default matches neither branch. The
					// property then keeps its current value instead of taking the fixed fallback.
					if (__defaultValue is bool _nf_typed_defaultValue)
						IsForeground = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						IsForeground = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    IsForeground = true;
            }
            
            {
                // Example for TextMode: a stored string is not a ChartTitleMode, so the converter
                // maps it. With nothing stored and no default, TextMode becomes Automatic.
                var __value = __store.GetPropertyObject("TextMode");
                if (__value != null)
					if (__value is ChartTitleMode _nf_typed_value)
                    	TextMode = _nf_typed_value;
					else
                    	TextMode = __converter.ChangeType<ChartTitleMode>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(TextMode)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(TextMode));
					if (__defaultValue is ChartTitleMode _nf_typed_defaultValue)
						TextMode = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						TextMode = __converter.ChangeType<ChartTitleMode>(__defaultValue);
                }
                else
                    TextMode = ChartTitleMode.Automatic;
            }
            
            {
                // String and reference-typed properties add a final else. Here a null default sets
                // PaneId to null instead of leaving it unchanged.
                var __value = __store.GetPropertyObject("PaneId");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	PaneId = _nf_typed_value;
					else
                    	PaneId = __converter.ChangeType<string>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(PaneId)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(PaneId));
					if (__defaultValue is string _nf_typed_defaultValue)
						PaneId = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						PaneId = __converter.ChangeType<string>(__defaultValue);
                	else
                    	PaneId = null;
                }
                else
                    PaneId = null;
            }
            
            {
                // With an empty store and no IPropertyDefault, IsAlternateScale becomes false.
                var __value = __store.GetPropertyObject("IsAlternateScale");
                if (__value != null)
					if (__value is bool _nf_typed_value)
                    	IsAlternateScale = _nf_typed_value;
					else
                    	IsAlternateScale = __converter.ChangeType<bool>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(IsAlternateScale)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(IsAlternateScale));
					if (__defaultValue is bool _nf_typed_defaultValue)
						IsAlternateScale = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						IsAlternateScale = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    IsAlternateScale = false;
            }
            
            {
                // OrnamentType falls back to TextBox when the store and the defaults are silent.
                var __value = __store.GetPropertyObject("OrnamentType");
                if (__value != null)
					if (__value is OrnamentType _nf_typed_value)
                    	OrnamentType = _nf_typed_value;
					else
                    	OrnamentType = __converter.ChangeType<OrnamentType>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(OrnamentType)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(OrnamentType));
					if (__defaultValue is OrnamentType _nf_typed_defaultValue)
						OrnamentType = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						OrnamentType = __converter.ChangeType<OrnamentType>(__defaultValue);
                }
                else
                    OrnamentType = OrnamentType.TextBox;
            }
            
            {
                // Example: a store entry holding the int 5 is not a double, so the converter turns
                // it into one. With no entry and no default, Left becomes NaN.
                var __value = __store.GetPropertyObject("Left");
                if (__value != null)
					if (__value is double _nf_typed_value)
                    	Left = _nf_typed_value;
					else
                    	Left = __converter.ChangeType<double>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(Left)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(Left));
					if (__defaultValue is double _nf_typed_defaultValue)
						Left = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						Left = __converter.ChangeType<double>(__defaultValue);
                }
                else
                    Left = double.NaN;
            }
            
            {
                // Right, Top and Bottom load in the same way, each falling back to NaN
                // independently of the others.
                var __value = __store.GetPropertyObject("Right");
                if (__value != null)
					if (__value is double _nf_typed_value)
                    	Right = _nf_typed_value;
					else
                    	Right = __converter.ChangeType<double>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(Right)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(Right));
					if (__defaultValue is double _nf_typed_defaultValue)
						Right = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						Right = __converter.ChangeType<double>(__defaultValue);
                }
                else
                    Right = double.NaN;
            }
            
            {
                var __value = __store.GetPropertyObject("Top");
                if (__value != null)
					if (__value is double _nf_typed_value)
                    	Top = _nf_typed_value;
					else
                    	Top = __converter.ChangeType<double>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(Top)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(Top));
					if (__defaultValue is double _nf_typed_defaultValue)
						Top = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						Top = __converter.ChangeType<double>(__defaultValue);
                }
                else
                    Top = double.NaN;
            }
            
            {
                var __value = __store.GetPropertyObject("Bottom");
                if (__value != null)
					if (__value is double _nf_typed_value)
                    	Bottom = _nf_typed_value;
					else
                    	Bottom = __converter.ChangeType<double>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(Bottom)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(Bottom));
					if (__defaultValue is double _nf_typed_defaultValue)
						Bottom = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						Bottom = __converter.ChangeType<double>(__defaultValue);
                }
                else
                    Bottom = double.NaN;
            }
            
            {
                // Position is a reference type, so it takes null both from a null default and from
                // the final fallback.
                var __value = __store.GetPropertyObject("Position");
                if (__value != null)
					if (__value is PointInTime _nf_typed_value)
                    	Position = _nf_typed_value;
					else
                    	Position = __converter.ChangeType<PointInTime>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(Position)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(Position));
					if (__defaultValue is PointInTime _nf_typed_defaultValue)
						Position = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						Position = __converter.ChangeType<PointInTime>(__defaultValue);
                	else
                    	Position = null;
                }
                else
                    Position = null;
            }
            
            {
                // Offsets fall back to 0.0. A stored 0.0 and a missing entry therefore give the
                // same result.
                var __value = __store.GetPropertyObject("VerticalOffset");
                if (__value != null)
					if (__value is double _nf_typed_value)
                    	VerticalOffset = _nf_typed_value;
					else
                    	VerticalOffset = __converter.ChangeType<double>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(VerticalOffset)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(VerticalOffset));
					if (__defaultValue is double _nf_typed_defaultValue)
						VerticalOffset = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						VerticalOffset = __converter.ChangeType<double>(__defaultValue);
                }
                else
                    VerticalOffset = 0.0;
            }
            
            {
                var __value = __store.GetPropertyObject("HorizontalOffset");
                if (__value != null)
					if (__value is double _nf_typed_value)
                    	HorizontalOffset = _nf_typed_value;
					else
                    	HorizontalOffset = __converter.ChangeType<double>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(HorizontalOffset)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(HorizontalOffset));
					if (__defaultValue is double _nf_typed_defaultValue)
						HorizontalOffset = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						HorizontalOffset = __converter.ChangeType<double>(__defaultValue);
                }
                else
                    HorizontalOffset = 0.0;
            }
            
            {
                // A stored double such as 3.5 is used as it is. With nothing stored and no
                // default, Margin becomes 2.0.
                var __value = __store.GetPropertyObject("Margin");
                if (__value != null)
					if (__value is double _nf_typed_value)
                    	Margin = _nf_typed_value;
					else
                    	Margin = __converter.ChangeType<double>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(Margin)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(Margin));
					if (__defaultValue is double _nf_typed_defaultValue)
						Margin = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						Margin = __converter.ChangeType<double>(__defaultValue);
                }
                else
                    Margin = 2.0;
            }
            
            {
                // The fit flags are assigned through their virtual properties here, so a
                // subclass's overriding setter runs during the load.
                var __value = __store.GetPropertyObject("HorizontalFit");
                if (__value != null)
					if (__value is bool _nf_typed_value)
                    	HorizontalFit = _nf_typed_value;
					else
                    	HorizontalFit = __converter.ChangeType<bool>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(HorizontalFit)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(HorizontalFit));
					if (__defaultValue is bool _nf_typed_defaultValue)
						HorizontalFit = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						HorizontalFit = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    HorizontalFit = false;
            }
            
            {
                var __value = __store.GetPropertyObject("VerticalFit");
                if (__value != null)
					if (__value is bool _nf_typed_value)
                    	VerticalFit = _nf_typed_value;
					else
                    	VerticalFit = __converter.ChangeType<bool>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(VerticalFit)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(VerticalFit));
					if (__defaultValue is bool _nf_typed_defaultValue)
						VerticalFit = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						VerticalFit = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    VerticalFit = false;
            }
            
            {
                // BackgroundColor is loaded on its own, before Background. The Background block
                // below reads the same store entry again rather than this property.
                var __value = __store.GetPropertyObject("BackgroundColor");
                if (__value != null)
					if (__value is Color _nf_typed_value)
                    	BackgroundColor = _nf_typed_value;
					else
                    	BackgroundColor = __converter.ChangeType<Color>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(BackgroundColor)))
                {
                    // The fixed fallback converts the default literal to a Color through the
                    // converter; it does not reuse the field initializer's value.
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(BackgroundColor));
					if (__defaultValue is Color _nf_typed_defaultValue)
						BackgroundColor = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						BackgroundColor = __converter.ChangeType<Color>(__defaultValue);
                }
                else
                    BackgroundColor = __converter.ChangeType<Color>("#0C000000");
            }
            
            {
                // The BorderColor fallback likewise converts the name string through the
                // converter.
                var __value = __store.GetPropertyObject("BorderColor");
                if (__value != null)
					if (__value is Color _nf_typed_value)
                    	BorderColor = _nf_typed_value;
					else
                    	BorderColor = __converter.ChangeType<Color>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(BorderColor)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(BorderColor));
					if (__defaultValue is Color _nf_typed_defaultValue)
						BorderColor = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						BorderColor = __converter.ChangeType<Color>(__defaultValue);
                }
                else
                    BorderColor = __converter.ChangeType<Color>("LightBlue");
            }
            
            {
                // Border width falls back to 1.0, and rounding below falls back to true.
                var __value = __store.GetPropertyObject("BorderWidth");
                if (__value != null)
					if (__value is double _nf_typed_value)
                    	BorderWidth = _nf_typed_value;
					else
                    	BorderWidth = __converter.ChangeType<double>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(BorderWidth)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(BorderWidth));
					if (__defaultValue is double _nf_typed_defaultValue)
						BorderWidth = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						BorderWidth = __converter.ChangeType<double>(__defaultValue);
                }
                else
                    BorderWidth = 1.0;
            }
            
            {
                var __value = __store.GetPropertyObject("BorderRounding");
                if (__value != null)
					if (__value is bool _nf_typed_value)
                    	BorderRounding = _nf_typed_value;
					else
                    	BorderRounding = __converter.ChangeType<bool>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(BorderRounding)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(BorderRounding));
					if (__defaultValue is bool _nf_typed_defaultValue)
						BorderRounding = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						BorderRounding = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    BorderRounding = true;
            }
            
            {
                // Text has two empty cases: no entry and no default gives an empty string, while a
                // null default gives null.
                var __value = __store.GetPropertyObject("Text");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	Text = _nf_typed_value;
					else
                    	Text = __converter.ChangeType<string>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(Text)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(Text));
					if (__defaultValue is string _nf_typed_defaultValue)
						Text = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						Text = __converter.ChangeType<string>(__defaultValue);
                	else
                    	Text = null;
                }
                else
                    Text = "";
            }
            
            {
                // Each alignment axis falls back to CenterMiddle separately.
                var __value = __store.GetPropertyObject("HorizontalAlignment");
                if (__value != null)
					if (__value is ContentAlignment _nf_typed_value)
                    	HorizontalAlignment = _nf_typed_value;
					else
                    	HorizontalAlignment = __converter.ChangeType<ContentAlignment>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(HorizontalAlignment)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(HorizontalAlignment));
					if (__defaultValue is ContentAlignment _nf_typed_defaultValue)
						HorizontalAlignment = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						HorizontalAlignment = __converter.ChangeType<ContentAlignment>(__defaultValue);
                }
                else
                    HorizontalAlignment = ContentAlignment.CenterMiddle;
            }
            
            {
                var __value = __store.GetPropertyObject("VerticalAlignment");
                if (__value != null)
					if (__value is ContentAlignment _nf_typed_value)
                    	VerticalAlignment = _nf_typed_value;
					else
                    	VerticalAlignment = __converter.ChangeType<ContentAlignment>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(VerticalAlignment)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(VerticalAlignment));
					if (__defaultValue is ContentAlignment _nf_typed_defaultValue)
						VerticalAlignment = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						VerticalAlignment = __converter.ChangeType<ContentAlignment>(__defaultValue);
                }
                else
                    VerticalAlignment = ContentAlignment.CenterMiddle;
            }
            
            {
                // Line direction falls back to Southeast.
                var __value = __store.GetPropertyObject("LineDirection");
                if (__value != null)
					if (__value is LineDirection _nf_typed_value)
                    	LineDirection = _nf_typed_value;
					else
                    	LineDirection = __converter.ChangeType<LineDirection>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(LineDirection)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(LineDirection));
					if (__defaultValue is LineDirection _nf_typed_defaultValue)
						LineDirection = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						LineDirection = __converter.ChangeType<LineDirection>(__defaultValue);
                }
                else
                    LineDirection = LineDirection.Southeast;
            }
            
            {
                // The arrowhead and custom-style flags both fall back to false.
                var __value = __store.GetPropertyObject("DrawLineArrowhead");
                if (__value != null)
					if (__value is bool _nf_typed_value)
                    	DrawLineArrowhead = _nf_typed_value;
					else
                    	DrawLineArrowhead = __converter.ChangeType<bool>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(DrawLineArrowhead)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(DrawLineArrowhead));
					if (__defaultValue is bool _nf_typed_defaultValue)
						DrawLineArrowhead = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						DrawLineArrowhead = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    DrawLineArrowhead = false;
            }
            
            {
                var __value = __store.GetPropertyObject("UseCustomStyle");
                if (__value != null)
					if (__value is bool _nf_typed_value)
                    	UseCustomStyle = _nf_typed_value;
					else
                    	UseCustomStyle = __converter.ChangeType<bool>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(UseCustomStyle)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(UseCustomStyle));
					if (__defaultValue is bool _nf_typed_defaultValue)
						UseCustomStyle = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						UseCustomStyle = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    UseCustomStyle = false;
            }
            
            {
                // State falls back to AxisValueLabelState.Default.
                var __value = __store.GetPropertyObject("State");
                if (__value != null)
					if (__value is AxisValueLabelState _nf_typed_value)
                    	State = _nf_typed_value;
					else
                    	State = __converter.ChangeType<AxisValueLabelState>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(State)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(State));
					if (__defaultValue is AxisValueLabelState _nf_typed_defaultValue)
						State = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						State = __converter.ChangeType<AxisValueLabelState>(__defaultValue);
                }
                else
                    State = AxisValueLabelState.Default;
            }
            
            {
                // Arrow style falls back to Arrow, and the double-sided flag below falls back to
                // false.
                var __value = __store.GetPropertyObject("ArrowStyle");
                if (__value != null)
					if (__value is ArrowStyle _nf_typed_value)
                    	ArrowStyle = _nf_typed_value;
					else
                    	ArrowStyle = __converter.ChangeType<ArrowStyle>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(ArrowStyle)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(ArrowStyle));
					if (__defaultValue is ArrowStyle _nf_typed_defaultValue)
						ArrowStyle = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						ArrowStyle = __converter.ChangeType<ArrowStyle>(__defaultValue);
                }
                else
                    ArrowStyle = ArrowStyle.Arrow;
            }
            
            {
                var __value = __store.GetPropertyObject("DoubleSidedArrow");
                if (__value != null)
					if (__value is bool _nf_typed_value)
                    	DoubleSidedArrow = _nf_typed_value;
					else
                    	DoubleSidedArrow = __converter.ChangeType<bool>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(DoubleSidedArrow)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(DoubleSidedArrow));
					if (__defaultValue is bool _nf_typed_defaultValue)
						DoubleSidedArrow = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						DoubleSidedArrow = __converter.ChangeType<bool>(__defaultValue);
                }
                else
                    DoubleSidedArrow = false;
            }
            
            {
                // A stored Point, the boxed form of a Point? with a value, is used directly. Other
                // objects are converted to Point?.
                var __value = __store.GetPropertyObject("BezierLineCurvePoint1");
                if (__value != null)
					if (__value is Point _nf_typed_value)
                    	BezierLineCurvePoint1 = _nf_typed_value;
					else
                    	BezierLineCurvePoint1 = __converter.ChangeType<Point?>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(BezierLineCurvePoint1)))
                {
                    // With no default and no entry, the converter is asked to create a Point?.
                    // Casting a null result gives a point that is not set.
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(BezierLineCurvePoint1));
					if (__defaultValue is Point _nf_typed_defaultValue)
						BezierLineCurvePoint1 = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						BezierLineCurvePoint1 = __converter.ChangeType<Point?>(__defaultValue);
                }
                else
                    BezierLineCurvePoint1 = (Point?)__converter.CreateType(typeof(Point?));
            }
            
            {
                // The second control point loads the same way and can end up set while the first
                // stays null.
                var __value = __store.GetPropertyObject("BezierLineCurvePoint2");
                if (__value != null)
					if (__value is Point _nf_typed_value)
                    	BezierLineCurvePoint2 = _nf_typed_value;
					else
                    	BezierLineCurvePoint2 = __converter.ChangeType<Point?>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(BezierLineCurvePoint2)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(BezierLineCurvePoint2));
					if (__defaultValue is Point _nf_typed_defaultValue)
						BezierLineCurvePoint2 = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						BezierLineCurvePoint2 = __converter.ChangeType<Point?>(__defaultValue);
                }
                else
                    BezierLineCurvePoint2 = (Point?)__converter.CreateType(typeof(Point?));
            }
            
            {
                // The ArrowHeadSize fallback of 10 differs from the field's starting zero. A
                // loaded instance with nothing stored therefore reports 10.
                var __value = __store.GetPropertyObject("ArrowHeadSize");
                if (__value != null)
					if (__value is int _nf_typed_value)
                    	ArrowHeadSize = _nf_typed_value;
					else
                    	ArrowHeadSize = __converter.ChangeType<int>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(ArrowHeadSize)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(ArrowHeadSize));
					if (__defaultValue is int _nf_typed_defaultValue)
						ArrowHeadSize = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						ArrowHeadSize = __converter.ChangeType<int>(__defaultValue);
                }
                else
                    ArrowHeadSize = 10;
            }
            
            {
                // CircleRadius likewise becomes 100 after a load with nothing stored.
                var __value = __store.GetPropertyObject("CircleRadius");
                if (__value != null)
					if (__value is int _nf_typed_value)
                    	CircleRadius = _nf_typed_value;
					else
                    	CircleRadius = __converter.ChangeType<int>(__value);
                else if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue(nameof(CircleRadius)))
                {
                    var __defaultValue = _nf_propertyDefault.GetDefaultValue(nameof(CircleRadius));
					if (__defaultValue is int _nf_typed_defaultValue)
						CircleRadius = _nf_typed_defaultValue;
					else if (__defaultValue != null)
						CircleRadius = __converter.ChangeType<int>(__defaultValue);
                }
                else
                    CircleRadius = 100;
            }
            {
                // Background is stored as a subtree, so the entry is read with an as-cast.
                // Anything else under that key, including a flat value, is treated as absent.
                var __value = __store.GetPropertyObject("Background") as ImmutableSearchTree<string, object>;
                // Stays null if no record can be produced. In that case both the legacy merge and
                // the assignment are skipped.
                GradientColor _nf_record = null;
                if (__value == null)
                {
                    // With no subtree, an IPropertyDefault value is used, converted if needed, and
                    // a null default leaves the record null. Without a default, the literal string
                    // is converted into a GradientColor.
                    if (this is IPropertyDefault _nf_propertyDefault && _nf_propertyDefault.HasDefaultValue("Background"))
                    {
                        var __defaultValue = _nf_propertyDefault.GetDefaultValue("Background");
                        if (__defaultValue is GradientColor _nf_typed_defaultValue)
                            _nf_record = _nf_typed_defaultValue;
                        else if (__defaultValue != null)
                            _nf_record = __converter.ChangeType<GradientColor>(__defaultValue);
                    }
                    else
                        _nf_record = __converter.ChangeType<GradientColor>("#0C000000");
                }
                else
                {
                    // A stored subtree is wrapped as a properties object named Background. The
                    // record factory is given the wrapper and creates the GradientColor record.
                    var __propertiesWrapper = new AnalysisChannelProperties("Background", __value);
                    _nf_record = (GradientColor) __factory.Create(typeof(GradientColor), "Background", __propertiesWrapper);
                    // The new record is filled from the wrapped subtree only when the factory
                    // produced one.
                    if (_nf_record != null)
                    {
                        ((ManuscriptPropertiesBase)__propertiesWrapper).LoadRecord(_nf_record, __converter, __factory);
                    }
                }
                // Legacy merge: the flat BackgroundColor entry is folded into the gradient through
                // GradientColor.ApplyLegacy.
                if (_nf_record != null)
                {
                    // Reads the store entry again rather than the BackgroundColor property loaded
                    // above, so the merge uses exactly what is stored or defaulted.
                    var __value2 = __store.GetPropertyObject("BackgroundColor");
                        if (__value2 == null)
                    {
                    // An absent entry takes the IPropertyDefault value if one is reported, and
                    // otherwise the default literal. A reported null default skips the merge.
                    if (this is IPropertyDefault __propertyDefault && __propertyDefault.HasDefaultValue("BackgroundColor"))
                        __value2 = __propertyDefault.GetDefaultValue("BackgroundColor");
                    else
                        __value2 = "#0C000000";
                    }
                    if (__value2 != null)
                    {
                        // Worked case: with neither store entry present and no IPropertyDefault,
                        // the record comes from the literal. The colour is the same literal
                        // converted to Color, and ApplyLegacy combines the two.
                        if (__value2 is Color _nf_typed_value2)
                        {
                            // ApplyLegacy returns the record to use, and that result replaces the
                            // current one.
                            _nf_record = GradientColor.ApplyLegacy(_nf_typed_value2, _nf_record);
                        }
                        else
                        {
                            var __converted = __converter.ChangeType<Color>(__value2);
                            _nf_record = GradientColor.ApplyLegacy(__converted, _nf_record);
                        }
                    }
                }
                // Background is assigned only when a record exists. A factory that returns null,
                // or a null default, leaves the previous Background in place.
                if (_nf_record != null)
                    Background = _nf_record;
            }
            
            {
                // Source properties take no defaults: a missing entry sets the Source to null,
                // which drops any previous binding on this instance.
                var __value = __store.GetPropertyObject("IsForegroundSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	IsForegroundSource = _nf_typed_value;
					else
                    	IsForegroundSource = __converter.ChangeType<string>(__value);
                else
                    IsForegroundSource = null;
            }
            
            {
                // Each Source is stored as text. A non-string object under a Source key is
                // converted to string rather than rejected.
                var __value = __store.GetPropertyObject("TextModeSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	TextModeSource = _nf_typed_value;
					else
                    	TextModeSource = __converter.ChangeType<string>(__value);
                else
                    TextModeSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("PaneIdSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	PaneIdSource = _nf_typed_value;
					else
                    	PaneIdSource = __converter.ChangeType<string>(__value);
                else
                    PaneIdSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("IsAlternateScaleSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	IsAlternateScaleSource = _nf_typed_value;
					else
                    	IsAlternateScaleSource = __converter.ChangeType<string>(__value);
                else
                    IsAlternateScaleSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("OrnamentTypeSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	OrnamentTypeSource = _nf_typed_value;
					else
                    	OrnamentTypeSource = __converter.ChangeType<string>(__value);
                else
                    OrnamentTypeSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("LeftSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	LeftSource = _nf_typed_value;
					else
                    	LeftSource = __converter.ChangeType<string>(__value);
                else
                    LeftSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("RightSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	RightSource = _nf_typed_value;
					else
                    	RightSource = __converter.ChangeType<string>(__value);
                else
                    RightSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("TopSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	TopSource = _nf_typed_value;
					else
                    	TopSource = __converter.ChangeType<string>(__value);
                else
                    TopSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("BottomSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	BottomSource = _nf_typed_value;
					else
                    	BottomSource = __converter.ChangeType<string>(__value);
                else
                    BottomSource = null;
            }
            
            {
                // PositionSource follows the same rule. A binding that the resolver cleared,
                // because its variable name had no entry, loads here as null.
                var __value = __store.GetPropertyObject("PositionSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	PositionSource = _nf_typed_value;
					else
                    	PositionSource = __converter.ChangeType<string>(__value);
                else
                    PositionSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("VerticalOffsetSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	VerticalOffsetSource = _nf_typed_value;
					else
                    	VerticalOffsetSource = __converter.ChangeType<string>(__value);
                else
                    VerticalOffsetSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("HorizontalOffsetSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	HorizontalOffsetSource = _nf_typed_value;
					else
                    	HorizontalOffsetSource = __converter.ChangeType<string>(__value);
                else
                    HorizontalOffsetSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("MarginSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	MarginSource = _nf_typed_value;
					else
                    	MarginSource = __converter.ChangeType<string>(__value);
                else
                    MarginSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("HorizontalFitSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	HorizontalFitSource = _nf_typed_value;
					else
                    	HorizontalFitSource = __converter.ChangeType<string>(__value);
                else
                    HorizontalFitSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("VerticalFitSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	VerticalFitSource = _nf_typed_value;
					else
                    	VerticalFitSource = __converter.ChangeType<string>(__value);
                else
                    VerticalFitSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("BorderColorSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	BorderColorSource = _nf_typed_value;
					else
                    	BorderColorSource = __converter.ChangeType<string>(__value);
                else
                    BorderColorSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("BorderWidthSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	BorderWidthSource = _nf_typed_value;
					else
                    	BorderWidthSource = __converter.ChangeType<string>(__value);
                else
                    BorderWidthSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("BorderRoundingSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	BorderRoundingSource = _nf_typed_value;
					else
                    	BorderRoundingSource = __converter.ChangeType<string>(__value);
                else
                    BorderRoundingSource = null;
            }
            
            {
                // TextSource is independent of Text. A Text entry resolved from a variable and its
                // TextSource both load, so the binding survives the load.
                var __value = __store.GetPropertyObject("TextSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	TextSource = _nf_typed_value;
					else
                    	TextSource = __converter.ChangeType<string>(__value);
                else
                    TextSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("HorizontalAlignmentSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	HorizontalAlignmentSource = _nf_typed_value;
					else
                    	HorizontalAlignmentSource = __converter.ChangeType<string>(__value);
                else
                    HorizontalAlignmentSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("VerticalAlignmentSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	VerticalAlignmentSource = _nf_typed_value;
					else
                    	VerticalAlignmentSource = __converter.ChangeType<string>(__value);
                else
                    VerticalAlignmentSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("LineDirectionSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	LineDirectionSource = _nf_typed_value;
					else
                    	LineDirectionSource = __converter.ChangeType<string>(__value);
                else
                    LineDirectionSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("DrawLineArrowheadSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	DrawLineArrowheadSource = _nf_typed_value;
					else
                    	DrawLineArrowheadSource = __converter.ChangeType<string>(__value);
                else
                    DrawLineArrowheadSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("UseCustomStyleSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	UseCustomStyleSource = _nf_typed_value;
					else
                    	UseCustomStyleSource = __converter.ChangeType<string>(__value);
                else
                    UseCustomStyleSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("StateSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	StateSource = _nf_typed_value;
					else
                    	StateSource = __converter.ChangeType<string>(__value);
                else
                    StateSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("ArrowStyleSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	ArrowStyleSource = _nf_typed_value;
					else
                    	ArrowStyleSource = __converter.ChangeType<string>(__value);
                else
                    ArrowStyleSource = null;
            }
            
            {
                var __value = __store.GetPropertyObject("DoubleSidedArrowSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	DoubleSidedArrowSource = _nf_typed_value;
					else
                    	DoubleSidedArrowSource = __converter.ChangeType<string>(__value);
                else
                    DoubleSidedArrowSource = null;
            }
            
            {
                // The two control-point Sources load separately, matching their separate
                // resolution.
                var __value = __store.GetPropertyObject("BezierLineCurvePoint1Source");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	BezierLineCurvePoint1Source = _nf_typed_value;
					else
                    	BezierLineCurvePoint1Source = __converter.ChangeType<string>(__value);
                else
                    BezierLineCurvePoint1Source = null;
            }
            
            {
                var __value = __store.GetPropertyObject("BezierLineCurvePoint2Source");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	BezierLineCurvePoint2Source = _nf_typed_value;
					else
                    	BezierLineCurvePoint2Source = __converter.ChangeType<string>(__value);
                else
                    BezierLineCurvePoint2Source = null;
            }
            
            {
                var __value = __store.GetPropertyObject("ArrowHeadSizeSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	ArrowHeadSizeSource = _nf_typed_value;
					else
                    	ArrowHeadSizeSource = __converter.ChangeType<string>(__value);
                else
                    ArrowHeadSizeSource = null;
            }
            
            {
                // CircleRadiusSource is the last of the ordinary Sources.
                var __value = __store.GetPropertyObject("CircleRadiusSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	CircleRadiusSource = _nf_typed_value;
					else
                    	CircleRadiusSource = __converter.ChangeType<string>(__value);
                else
                    CircleRadiusSource = null;
            }
                    
            {
                // BackgroundSource is read last. After it, DoneSettingPropertiesFromSet is called
                // when this instance implements IManuscriptPropertiesState; otherwise the
                // null-conditional call does nothing.
                var __value = __store.GetPropertyObject("BackgroundSource");
                if (__value != null)
					if (__value is string _nf_typed_value)
                    	BackgroundSource = _nf_typed_value;
					else
                    	BackgroundSource = __converter.ChangeType<string>(__value);
                else
                    BackgroundSource = null;
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

		
        #endregion

        #region Generated source properties

        /// <summary>
        /// Each Source property pairs with one value property through VariableTargets. Sources use
        /// SetProperty, whereas the value properties use UpdateProperty. Their strings are what
        /// ApplyVariablesGenerated inspects for the Variable\ prefix.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsForeground) })]
        public string IsForegroundSource
        {
            get => m_isForegroundSource;
            set => SetProperty(ref m_isForegroundSource, value, nameof(IsForegroundSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TextMode) })]
        public string TextModeSource
        {
            get => m_textModeSource;
            set => SetProperty(ref m_textModeSource, value, nameof(TextModeSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(PaneId) })]
        public string PaneIdSource
        {
            get => m_paneIdSource;
            set => SetProperty(ref m_paneIdSource, value, nameof(PaneIdSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsAlternateScale) })]
        public string IsAlternateScaleSource
        {
            get => m_isAlternateScaleSource;
            set => SetProperty(ref m_isAlternateScaleSource, value, nameof(IsAlternateScaleSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(OrnamentType) })]
        public string OrnamentTypeSource
        {
            get => m_ornamentTypeSource;
            set => SetProperty(ref m_ornamentTypeSource, value, nameof(OrnamentTypeSource));
        }

        /// <summary>
        /// The edge Sources target Left, Right, Top and Bottom one to one, so the edges bind
        /// separately.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Left) })]
        public string LeftSource
        {
            get => m_leftSource;
            set => SetProperty(ref m_leftSource, value, nameof(LeftSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Right) })]
        public string RightSource
        {
            get => m_rightSource;
            set => SetProperty(ref m_rightSource, value, nameof(RightSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Top) })]
        public string TopSource
        {
            get => m_topSource;
            set => SetProperty(ref m_topSource, value, nameof(TopSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Bottom) })]
        public string BottomSource
        {
            get => m_bottomSource;
            set => SetProperty(ref m_bottomSource, value, nameof(BottomSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Position) })]
        public string PositionSource
        {
            get => m_positionSource;
            set => SetProperty(ref m_positionSource, value, nameof(PositionSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(VerticalOffset) })]
        public string VerticalOffsetSource
        {
            get => m_verticalOffsetSource;
            set => SetProperty(ref m_verticalOffsetSource, value, nameof(VerticalOffsetSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(HorizontalOffset) })]
        public string HorizontalOffsetSource
        {
            get => m_horizontalOffsetSource;
            set => SetProperty(ref m_horizontalOffsetSource, value, nameof(HorizontalOffsetSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Margin) })]
        public string MarginSource
        {
            get => m_marginSource;
            set => SetProperty(ref m_marginSource, value, nameof(MarginSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(HorizontalFit) })]
        public string HorizontalFitSource
        {
            get => m_horizontalFitSource;
            set => SetProperty(ref m_horizontalFitSource, value, nameof(HorizontalFitSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(VerticalFit) })]
        public string VerticalFitSource
        {
            get => m_verticalFitSource;
            set => SetProperty(ref m_verticalFitSource, value, nameof(VerticalFitSource));
        }

        /// <summary>
        /// BackgroundSource targets the nested Background. Resolving it writes both the Background
        /// and the BackgroundColor store entries.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Background) })]
        public string BackgroundSource
        {
            get => m_backgroundSource;
            set => SetProperty(ref m_backgroundSource, value, nameof(BackgroundSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderColor) })]
        public string BorderColorSource
        {
            get => m_borderColorSource;
            set => SetProperty(ref m_borderColorSource, value, nameof(BorderColorSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderWidth) })]
        public string BorderWidthSource
        {
            get => m_borderWidthSource;
            set => SetProperty(ref m_borderWidthSource, value, nameof(BorderWidthSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderRounding) })]
        public string BorderRoundingSource
        {
            get => m_borderRoundingSource;
            set => SetProperty(ref m_borderRoundingSource, value, nameof(BorderRoundingSource));
        }

        /// <summary>
        /// TextSource binds the ornament text. TextResult has no Source and so cannot be bound this
        /// way.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Text) })]
        public string TextSource
        {
            get => m_textSource;
            set => SetProperty(ref m_textSource, value, nameof(TextSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(HorizontalAlignment) })]
        public string HorizontalAlignmentSource
        {
            get => m_horizontalAlignmentSource;
            set => SetProperty(ref m_horizontalAlignmentSource, value, nameof(HorizontalAlignmentSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(VerticalAlignment) })]
        public string VerticalAlignmentSource
        {
            get => m_verticalAlignmentSource;
            set => SetProperty(ref m_verticalAlignmentSource, value, nameof(VerticalAlignmentSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LineDirection) })]
        public string LineDirectionSource
        {
            get => m_lineDirectionSource;
            set => SetProperty(ref m_lineDirectionSource, value, nameof(LineDirectionSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DrawLineArrowhead) })]
        public string DrawLineArrowheadSource
        {
            get => m_drawLineArrowheadSource;
            set => SetProperty(ref m_drawLineArrowheadSource, value, nameof(DrawLineArrowheadSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(UseCustomStyle) })]
        public string UseCustomStyleSource
        {
            get => m_useCustomStyleSource;
            set => SetProperty(ref m_useCustomStyleSource, value, nameof(UseCustomStyleSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(State) })]
        public string StateSource
        {
            get => m_stateSource;
            set => SetProperty(ref m_stateSource, value, nameof(StateSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ArrowStyle) })]
        public string ArrowStyleSource
        {
            get => m_arrowStyleSource;
            set => SetProperty(ref m_arrowStyleSource, value, nameof(ArrowStyleSource));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DoubleSidedArrow) })]
        public string DoubleSidedArrowSource
        {
            get => m_doubleSidedArrowSource;
            set => SetProperty(ref m_doubleSidedArrowSource, value, nameof(DoubleSidedArrowSource));
        }

        /// <summary>
        /// Both control points have their own Sources, so each can be bound to a different
        /// variable.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BezierLineCurvePoint1) })]
        public string BezierLineCurvePoint1Source
        {
            get => m_bezierLineCurvePoint1Source;
            set => SetProperty(ref m_bezierLineCurvePoint1Source, value, nameof(BezierLineCurvePoint1Source));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BezierLineCurvePoint2) })]
        public string BezierLineCurvePoint2Source
        {
            get => m_bezierLineCurvePoint2Source;
            set => SetProperty(ref m_bezierLineCurvePoint2Source, value, nameof(BezierLineCurvePoint2Source));
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ArrowHeadSize) })]
        public string ArrowHeadSizeSource
        {
            get => m_arrowHeadSizeSource;
            set => SetProperty(ref m_arrowHeadSizeSource, value, nameof(ArrowHeadSizeSource));
        }

        /// <summary>
        /// Last Source property. A new bindable property needs matching entries in ApplyTo,
        /// ApplyVariablesGenerated and LoadRecordFromStoreGenerated, because each of them lists
        /// properties by name.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(CircleRadius) })]
        public string CircleRadiusSource
        {
            get => m_circleRadiusSource;
            set => SetProperty(ref m_circleRadiusSource, value, nameof(CircleRadiusSource));
        }

        #endregion
    }

}

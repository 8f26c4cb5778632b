/*
 * Holds the editable settings of one time-chart ornament: its placement (edges, point in time,
 * offsets, margin, fit), its text and alignment, its border and background styling, and its
 * connector line or arrow options. Most value properties also have a companion string that names a
 * document variable. Values move along three paths. LoadRecordFromStoreGenerated fills the
 * properties from a property store, falling back first to IPropertyDefault values and then to
 * fixed defaults. ApplyVariablesGenerated, registered once in the static constructor, rewrites a
 * store by replacing each value whose source names a known variable. ApplyTo copies values and
 * sources onto another OrnamentProperties under an optional per-property filter. Parent links the
 * ornament to its pane and reports changes through OnParentChanged.
 */
#pragma warning disable SA1210 // Using directives should be ordered alphabetically
#pragma warning restore SA1210 // Using directives should be ordered alphabetically

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    using Common;
    using ZallaRen.Common;
    using ZallaRen.Common.Collections;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Enums;
    using System;
    using System.Windows;
    using ZallaRen.Common.Extensions;

    /// <summary>Properties of a time chart ornament.</summary>
    [ManuscriptGenerator]
    [System.Text.Json.Serialization.JsonPolymorphic(TypeDiscriminatorPropertyName = "$itimechartornament-type", UnknownDerivedTypeHandling = System.Text.Json.Serialization.JsonUnknownDerivedTypeHandling.FailSerialization, IgnoreUnrecognizedTypeDiscriminators = true)]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(OrnamentProperties), "ornament")]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(RangeObservationLabelProperties), "rangelabel")]
    [CLSCompliant(false)]
    public class OrnamentProperties : AnnotationProperties, IChild<IPaneProperties>, IOrnamentTemplate, ILabelTemplate, IFontTemplate
    {
        /// <summary>
        /// The four edge fields start as NaN. NaN is also their attribute default and the value
        /// LoadRecordFromStoreGenerated falls back to when neither the store nor an
        /// IPropertyDefault implementation supplies one.
        /// </summary>
        private double m_left = Double.NaN;

        private double m_right = Double.NaN;

        private double m_top = Double.NaN;

        /// <summary>
        /// NaN is unequal to every value, itself included, so an unset edge must be tested with
        /// double.IsNaN and not with ==. Comparing two unset edges with == gives false.
        /// </summary>
        private double m_bottom = Double.NaN;

        /// <summary>
        /// Margin starts at 2. This matches its attribute default of 2.0 and the hard fallback in
        /// the Margin block of LoadRecordFromStoreGenerated.
        /// </summary>
        private double m_margin = 2;

        /// <summary>
        /// The border colour starts as the LightBlue constant. The load fallback instead converts
        /// the string "LightBlue" through the IConverter it is given.
        /// </summary>
        private System.Windows.Media.Color m_borderColor = System.Windows.Media.Colors.LightBlue;

        /// <summary>
        /// A width of 1.0 and rounding set to true match both the attribute defaults and the hard
        /// fallbacks of the load path.
        /// </summary>
        private double m_borderWidth = 1.0;

        private bool m_borderRounding = true;

        /// <summary>
        /// Text starts empty, but the load path assigns null when IPropertyDefault reports a null
        /// default for Text. Code that reads Text must therefore accept both null and "".
        /// </summary>
        private string m_text = String.Empty;

        /// <summary>
        /// Horizontal and vertical alignment share the ContentAlignment type. Both start at
        /// MiddleLeft, which is also the attribute default and the load fallback for each.
        /// </summary>
        private ContentAlignment m_horizontalAlignment = ContentAlignment.MiddleLeft;

        private ContentAlignment m_verticalAlignment = ContentAlignment.MiddleLeft;

        /// <summary>
        /// An ornament starts in the foreground, in line with the attribute default of true and the
        /// load fallback.
        /// </summary>
        private bool m_isForeground = true;

        /// <summary>
        /// Background and BackgroundColor are both built from FromArgb(12, 0, 0, 0), so a new
        /// instance starts with the gradient and the plain colour taken from one value. Elsewhere
        /// the default appears as the string "#0C000000", which is handed to the converter.
        /// </summary>
        private GradientColor m_background = new GradientColor(System.Windows.Media.Color.FromArgb(12, 0, 0, 0));

        private System.Windows.Media.Color m_backgroundColor = System.Windows.Media.Color.FromArgb(12, 0, 0, 0);

        /// <summary>
        /// UseCustomStyle, HorizontalFit, VerticalFit, DrawLineArrowhead, IsAlternateScale and
        /// DoubleSidedArrow all start false. This agrees with their attribute defaults and load
        /// fallbacks.
        /// </summary>
        private bool m_useCustomStyle;

        /// <summary>
        /// LineDirection starts at the enum's zero value. The attribute default and the load
        /// fallback name LineDirection.None.
        /// </summary>
        private LineDirection m_lineDirection;

        private bool m_horizontalFit;

        private bool m_verticalFit;

        private bool m_drawLineArrowhead;

        /// <summary>
        /// The ornament type starts at the enum's zero value, while the attribute default and the
        /// load fallback name OrnamentType.TextBox. An instance that is constructed but never
        /// loaded keeps the zero value.
        /// </summary>
        private OrnamentType m_ornamentType;

        /// <summary>
        /// PaneId is null until something sets it. The load path also assigns null when neither the
        /// store nor IPropertyDefault supplies an id.
        /// </summary>
        private string m_paneId;

        /// <summary>
        /// TextResult and ExpressionContext have no source string and are read by neither
        /// LoadRecordFromStoreGenerated nor ApplyVariablesGenerated. They change only through their
        /// setters and through ApplyTo.
        /// </summary>
        private string m_textResult;

        private IExpressionContextData m_expressionContext;

        /// <summary>
        /// Position may be null. The load path writes null when neither the store nor a default
        /// supplies a point in time.
        /// </summary>
        private PointInTime m_position;

        private bool m_isAlternateScale;

        /// <summary>
        /// The text mode starts at the enum's zero value, while the attribute default and the load
        /// fallback are ChartTitleMode.Automatic.
        /// </summary>
        private ChartTitleMode m_textMode;

        /// <summary>
        /// ArrowStyle starts at the enum's zero value. After a load with nothing stored, it becomes
        /// ArrowStyle.Standard.
        /// </summary>
        private ArrowStyle m_arrowStyle;

        private bool m_doubleSidedArrow;

        /// <summary>
        /// Both Bezier control points are nullable. Null is their attribute default and the value a
        /// fresh instance holds.
        /// </summary>
        private Point? m_bezierLineCurvePoint1;

        private Point? m_bezierLineCurvePoint2;

        /// <summary>
        /// Both offsets start at 0, matching their attribute defaults of 0.0 and the load
        /// fallbacks.
        /// </summary>
        private double m_verticalOffset;

        private double m_horizontalOffset;

        /// <summary>
        /// State starts at the enum's zero value. A load with no stored or default value assigns
        /// AxisValueLabelState.Default.
        /// </summary>
        private AxisValueLabelState m_state;

        /// <summary>
        /// The pane reference is excluded from JSON and from ApplyTo. It is set only through the
        /// Parent setter, which keeps this field and the change callback in step.
        /// </summary>
        private IPaneProperties m_parent;

        /// <summary>
        /// The arrowhead size field starts at 0, but the attribute default and the load fallback
        /// are 10. The 10 therefore appears only after a load finds neither a stored nor an
        /// IPropertyDefault value.
        /// </summary>
        private int m_arrowHeadSize;

        /// <summary>
        /// Circle radius behaves like the arrowhead size: 0 in a fresh instance, and 100 after a
        /// load that finds no stored or default value.
        /// </summary>
        private int m_circleRadius;

        /// <summary>
        /// Each source string below pairs with the value property named in its VariableTargets.
        /// ApplyVariablesGenerated treats a source as live only when it begins with the ordinal
        /// prefix Variable\, and then uses the whole string, prefix included, as the dictionary
        /// key.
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

        private string m_marginSource;

        private string m_horizontalFitSource;

        private string m_verticalFitSource;

        /// <summary>
        /// BackgroundSource is the one source that feeds two store entries: the nested Background
        /// record and, through the gradient's start colour, BackgroundColor.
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

        /// <summary>
        /// The two Bezier sources resolve to Nullable&lt;Point&gt; values. Their variable blocks
        /// test for a boxed Point, not a boxed Nullable&lt;Point&gt;.
        /// </summary>
        private string m_bezierLineCurvePoint1Source;

        private string m_bezierLineCurvePoint2Source;

        private string m_arrowHeadSizeSource;

        private string m_circleRadiusSource;

        /// <summary>Gets or sets a value value indicating if the ornamentdraws in foreground.</summary>
        ///
        /// <value>true aif in foreground, false if not.</value>
        [ManuscriptProperty("In foreground", Default = true, IsStyle = true)]
        public bool IsForeground
        {
            get => m_isForeground;

            // Like every value setter in this class except Parent's, this passes the backing field
            // by reference to UpdateProperty and does not assign it directly.
            set => this.UpdateProperty(ref m_isForeground, value);
        }

        /// <summary>Gets or sets the text mode.</summary>
        ///
        /// <value>The text mode.</value>
        [ManuscriptProperty("Text mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TextMode
        {
            get => m_textMode;

            // A TextMode read from a store or variable that is not already a ChartTitleMode is
            // converted through IConverter before it reaches this setter.
            set => this.UpdateProperty(ref m_textMode, value);
        }

        /// <summary>Gets or sets the result of the field.</summary>
        ///
        /// <value>The result.</value>
        [PresentationProperty]
        public string TextResult
        {
            get => m_textResult;

            // TextResult is copied by ApplyTo but has no source, no attribute default, and no
            // entry in the load path. Loading a store therefore leaves whatever value it already
            // had.
            set => this.UpdateProperty(ref m_textResult, value);
        }

        /// <summary>Gets or sets the context for the expression.</summary>
        ///
        /// <value>The context.</value>
        [PresentationProperty]
        [System.Text.Json.Serialization.JsonIgnore]
        public IExpressionContextData ExpressionContext
        {
            // ExpressionContext is ignored by System.Text.Json, so it is never written to or read
            // from JSON. ApplyTo does pass it to the target.
            get => m_expressionContext;

            set => this.UpdateProperty(ref m_expressionContext, value);
        }

        /// <summary>Gets or sets the identifier of the pane.</summary>
        ///
        /// <value>The identifier of the pane.</value>
        [ManuscriptProperty("Pane id")]
        public string PaneId
        {
            get => m_paneId;

            // Nothing in this class checks that the id names an existing pane, so any string, or
            // null, is accepted.
            set => this.UpdateProperty(ref m_paneId, value);
        }

        /// <summary>Gets or sets a value indicating whether the ornament is placed at an alternative scale.</summary>
        ///
        /// <value>true if the ornament is placed at the alternate scale, false if not.</value>
        [ManuscriptProperty("Is alternate scale", Default = false)]
        public bool IsAlternateScale
        {
            get => m_isAlternateScale;

            // IsAlternateScale has a bool source resolved in ApplyVariablesGenerated and a load
            // fallback of false.
            set => this.UpdateProperty(ref m_isAlternateScale, value);
        }

        /// <summary>Gets or sets the type of the ornament.</summary>
        ///
        /// <value>The type of the ornament.</value>
        [ManuscriptProperty("Ornament type", Default = OrnamentType.TextBox)]
        public OrnamentType OrnamentType
        {
            get => m_ornamentType;

            // Stores and variables that hold something other than an OrnamentType value are
            // converted through IConverter before they reach this setter.
            set => this.UpdateProperty(ref m_ornamentType, value);
        }

        /// <summary>Gets or sets the left.</summary>
        ///
        /// <value>The left.</value>
        [ManuscriptProperty("Ornament left position", Default = Double.NaN)]
        public double Left
        {
            get => this.m_left;

            // NaN is accepted here like any other double. ApplyTo and the load path both pass NaN
            // through unchanged.
            set => this.UpdateProperty(ref this.m_left, value);
        }

        /// <summary>Gets or sets the right.</summary>
        ///
        /// <value>The right.</value>
        [ManuscriptProperty("Ornament right position", Default = Double.NaN)]
        public double Right
        {
            get => this.m_right;

            // Right has the same NaN default and the same load, copy and variable handling as
            // Left.
            set => this.UpdateProperty(ref this.m_right, value);
        }

        /// <summary>Gets or sets the top.</summary>
        ///
        /// <value>The top.</value>
        [ManuscriptProperty("Ornament top position", Default = Double.NaN)]
        public double Top
        {
            get => this.m_top;

            // Top follows the same NaN default and conversion rules as the other edges.
            set => this.UpdateProperty(ref this.m_top, value);
        }

        /// <summary>Gets or sets the bottom.</summary>
        ///
        /// <value>The bottom.</value>
        [ManuscriptProperty("Ornament bottom position", Default = Double.NaN)]
        public double Bottom
        {
            get => this.m_bottom;

            // Bottom completes the edge set. All four edges are handled independently, with no
            // check that top lies above bottom or left before right.
            set => this.UpdateProperty(ref this.m_bottom, value);
        }

        /// <summary>Gets or sets the position of the ornament.</summary>
        ///
        /// <value>The position.</value>
        [ManuscriptProperty("Ornament position")]
        public PointInTime Position
        {
            get => this.m_position;

            // Position is loaded, copied and resolved from variables as a
            // ZallaRen.Common.Entities.PointInTime. A null value passes through all three paths as
            // null.
            set => this.UpdateProperty(ref this.m_position, value);
        }

        /// <summary>Gets or sets the vertical offset.</summary>
        ///
        /// <value>The vertical offset.</value>
        [ManuscriptProperty("Vertical offset", Default = 0.0)]
        public double VerticalOffset
        {
            get => this.m_verticalOffset;

            // Negative and fractional offsets are stored as given; nothing here limits their
            // range.
            set => this.UpdateProperty(ref this.m_verticalOffset, value);
        }

        /// <summary>Gets or sets the horizontal offset.</summary>
        ///
        /// <value>The horizontal offset.</value>
        [ManuscriptProperty("Horizontal offset", Default = 0.0)]
        public double HorizontalOffset
        {
            get => this.m_horizontalOffset;

            // HorizontalOffset has the same handling as VerticalOffset, with a load fallback of 0.
            set => this.UpdateProperty(ref this.m_horizontalOffset, value);
        }

        /// <summary>Gets or sets the margin.</summary>
        ///
        /// <value>The margin.</value>
        [ManuscriptProperty("Ornament margin", Default = 2.0, IsStyle = true)]
        public double Margin
        {
            get => this.m_margin;

            // Margin has no range check here. A value from a variable reaches it through the
            // double conversion in ApplyVariablesGenerated.
            set => this.UpdateProperty(ref this.m_margin, value);
        }

        /// <summary>Gets or sets the horizontal fit.</summary>
        ///
        /// <value>The horizontal fit.</value>
        [ManuscriptProperty("Ornament horizontal fit", Default = false, IsStyle = true)]
        public virtual bool HorizontalFit
        {
            // This property is virtual, so derived types can replace it. Because ApplyTo and
            // LoadRecordFromStoreGenerated read and write through the property, an override's
            // getter or setter also takes part in copying and loading.
            get => this.m_horizontalFit;

            set => this.UpdateProperty(ref this.m_horizontalFit, value);
        }

        /// <summary>Gets or sets the vertical fit.</summary>
        ///
        /// <value>The vertical fit.</value>
        [ManuscriptProperty("Ornament vertical fit", Default = false, IsStyle = true)]
        public virtual bool VerticalFit
        {
            get => this.m_verticalFit;

            // VerticalFit is virtual for the same reason as HorizontalFit, and it has the same
            // false default.
            set => this.UpdateProperty(ref this.m_verticalFit, value);
        }

        /// <summary>Gets or sets the background.</summary>
        ///
        /// <value>The background.</value>
        [ManuscriptNestedProperty(TreatAsValueType = true, IsStyle = true, Default = "#0C000000")]
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = nameof(GradientColor.ApplyLegacy))]
        public GradientColor Background
        {
            // In a store, Background lives as a nested ImmutableSearchTree sub-store, not as a
            // single value. This is why ApplyTo, ApplyVariablesGenerated and the load path each
            // handle it separately, after the plain properties.
            get => m_background;

            set => UpdateProperty(ref m_background, value);
        }

        /// <summary>Gets or sets the background color.</summary>
        ///
        /// <value>The background color.</value>
        [ManuscriptProperty("Ornament background color", Default = "#0C000000", ReadOnly = true)]
        [System.Text.Json.Serialization.JsonIgnore]
        public System.Windows.Media.Color BackgroundColor
        {
            // Because System.Text.Json ignores this property, JSON carries the colour only inside
            // Background. The attribute marks it ReadOnly, yet ApplyTo and the load path assign it
            // through this public setter.
            get => m_backgroundColor;

            set => this.UpdateProperty(ref this.m_backgroundColor, value);
        }

        /// <summary>Gets or sets the border color.</summary>
        ///
        /// <value>The border color.</value>
        [ManuscriptProperty("Ornament border color", Default = "LightBlue", IsStyle = true)]
        public System.Windows.Media.Color BorderColor
        {
            get => this.m_borderColor;

            // A border colour from a store, default or variable that is not already a Color is
            // converted through IConverter first.
            set => this.UpdateProperty(ref this.m_borderColor, value);
        }

        /// <summary>Gets or sets the border width.</summary>
        ///
        /// <value>The border width.</value>
        [ManuscriptProperty("Ornament border width", Default = 1.0, IsStyle = true)]
        public double BorderWidth
        {
            get => this.m_borderWidth;
            // BorderWidth accepts any double, including 0 and negatives; no clamping happens in
            // this class.
            set => this.UpdateProperty(ref this.m_borderWidth, value);
        }

        /// <summary>Gets or sets a value indicating whether the border rounding.</summary>
        ///
        /// <value>true if border rounding, false if not.</value>
        [ManuscriptProperty("Rounded corners on ornament border", Default = true, IsStyle = true)]
        public bool BorderRounding
        {
            get => this.m_borderRounding;

            // BorderRounding is a plain bool with a default of true and its own source string.
            set => this.UpdateProperty(ref this.m_borderRounding, value);
        }

        /// <summary>Gets or sets the text.</summary>
        ///
        /// <value>The text.</value>
        [ManuscriptProperty("Ornament text", Default = "")]
        public string Text
        {
            get => this.m_text;

            // Text accepts null from a load with a null default. A variable, however, can only set
            // a non-null value, because null variable values are skipped.
            set => this.UpdateProperty(ref this.m_text, value);
        }

        /// <summary>Gets or sets the horizontal alignment.</summary>
        ///
        /// <value>The horizontal alignment.</value>
        [ManuscriptProperty("Ornament horizontal alignment", Default = ContentAlignment.MiddleLeft, IsStyle = true)]
        public ContentAlignment HorizontalAlignment
        {
            get => this.m_horizontalAlignment;

            // HorizontalAlignment and VerticalAlignment are loaded, copied and resolved
            // independently of each other, even though they share a type.
            set => this.UpdateProperty(ref this.m_horizontalAlignment, value);
        }

        /// <summary>Gets or sets the vertical alignment.</summary>
        ///
        /// <value>The vertical alignment.</value>
        [ManuscriptProperty("Ornament vertical alignment", Default = ContentAlignment.MiddleLeft, IsStyle = true)]
        public ContentAlignment VerticalAlignment
        {
            get => this.m_verticalAlignment;

            // VerticalAlignment falls back to MiddleLeft on load, the same value as
            // HorizontalAlignment.
            set => this.UpdateProperty(ref this.m_verticalAlignment, value);
        }

        /// <summary>Gets or sets the line direction for the ornament.</summary>
        ///
        /// <value>The visualization line direction from the ornament to the observation.</value>
        [ManuscriptProperty("Ornament line direction", Default = LineDirection.None)]
        public LineDirection LineDirection
        {
            get => this.m_lineDirection;

            // LineDirection is loaded as ZallaRen.Common.Enums.LineDirection and falls back to
            // LineDirection.None.
            set => this.UpdateProperty(ref this.m_lineDirection, value);
        }

        /// <summary>Gets or sets a value indicating whether to draw a visualization arrowhead line from the ornament to the observation.</summary>
        ///
        /// <value>True to draw a visualization line, false to not.</value>
        [ManuscriptProperty("Draw arrowhead", Default = false, IsStyle = true)]
        public bool DrawLineArrowhead
        {
            get => this.m_drawLineArrowhead;

            // DrawLineArrowhead is independent of ArrowStyle and DoubleSidedArrow here; no code in
            // this class ties the three together.
            set => this.UpdateProperty(ref this.m_drawLineArrowhead, value);
        }

        /// <summary>Gets or sets a value indicating whether [use custom style].</summary>
        ///
        /// <value>
        ///   <c>true</c> if [use custom style]; otherwise, <c>false</c>.</value>
        [ManuscriptProperty("Use custom ornament style", Default = false, IsStyle = true, IsUseCustomStyle = true)]
        public bool UseCustomStyle
        {
            get => this.m_useCustomStyle;

            // UseCustomStyle carries the IsUseCustomStyle attribute flag, unlike any other
            // property here. Otherwise it is loaded and copied like the other bools.
            set => this.UpdateProperty(ref this.m_useCustomStyle, value);
        }

        /// <summary>Gets or sets the state.</summary>
        ///
        /// <value>The state.</value>
        [ManuscriptProperty("Axis annotation label state", Default = AxisValueLabelState.Default)]
        public AxisValueLabelState State
        {
            get => this.m_state;

            // State is an AxisValueLabelState. Its load fallback is AxisValueLabelState.Default,
            // not the enum's zero value held at construction.
            set => this.UpdateProperty(ref this.m_state, value);
        }

        /// <summary>Gets or sets the line arrow style.</summary>
        ///
        /// <value>The style.</value>
        [ManuscriptProperty("The style of the arrow", Default = ArrowStyle.Standard, IsStyle = true)]
        public ArrowStyle ArrowStyle
        {
            get => m_arrowStyle;

            // ArrowStyle is copied before DoubleSidedArrow in ApplyTo. The two are independent
            // properties.
            set => this.UpdateProperty(ref this.m_arrowStyle, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the drawn arrow is double sided or not.
        /// </summary>
        ///
        /// <value>true if double sided, or false if not.</value>
        [ManuscriptProperty("If double sided arrow", Default = false)]
        public bool DoubleSidedArrow
        {
            get => m_doubleSidedArrow;

            // DoubleSidedArrow has no IsStyle flag, unlike DrawLineArrowhead and ArrowStyle, and
            // it loads with a fallback of false.
            set => this.UpdateProperty(ref this.m_doubleSidedArrow, value);
        }

        /// <summary>Gets or sets the Point which controls the curve of the bezier curve.</summary>
        ///
        /// <value>The Point.</value>
        [ManuscriptProperty("Control point for the curved line", Default = null)]
        public Point? BezierLineCurvePoint1
        {
            get => m_bezierLineCurvePoint1;

            // BezierLineCurvePoint1 is null unless set. A load without a stored or default value
            // assigns whatever IConverter.CreateType returns for Nullable<Point>.
            set => this.UpdateProperty(ref this.m_bezierLineCurvePoint1, value);
        }

        /// <summary>Gets or sets the Point which controls the curve of the bezier curve.</summary>
        ///
        /// <value>The Point.</value>
        [ManuscriptProperty("Control point for the curved line", Default = null)]
        public Point? BezierLineCurvePoint2
        {
            get => m_bezierLineCurvePoint2;

            // BezierLineCurvePoint2 mirrors the first control point in every path: same attribute
            // text, same Nullable<Point> handling.
            set => this.UpdateProperty(ref this.m_bezierLineCurvePoint2, value);
        }

        /// <summary>Gets or sets the size of the arrow head.</summary>
        ///
        /// <value>An integer.</value>
        [ManuscriptProperty("Arrow head size", Default = 10, IsStyle = true)]
        public int ArrowHeadSize
        {
            get => this.m_arrowHeadSize;

            // ArrowHeadSize is an int with no range check. Variable and store values that are not
            // int are converted before they arrive here.
            set => this.UpdateProperty(ref this.m_arrowHeadSize, value);
        }

        /// <summary>Gets or sets the radius of the circle.</summary>
        ///
        /// <value>An integer.</value>
        [ManuscriptProperty("Circle radius", Default = 100)]
        public int CircleRadius
        {
            get => this.m_circleRadius;

            // CircleRadius, like ArrowHeadSize, is an int, with a load fallback of 100 against a
            // field start of 0.
            set => this.UpdateProperty(ref this.m_circleRadius, value);
        }

        /// <summary>Called when the value of <see cref="IChild{T}.Parent"/> has changed.</summary>
        ///
        /// <param name="oldValue">The old value that is no longer referenced
        ///                                      from this object.
        ///                                      Note that <paramref name="oldValue"/> can be <c>null</c>.</param>
        /// <param name="newValue">The new value that is now referenced
        ///                                      from this object.
        ///                                      Note that <paramref name="newValue"/> can be <c>null</c>.</param>
        protected virtual void OnParentChanged(IPaneProperties oldValue, IPaneProperties newValue)
        { }

        /// <summary>Gets or sets the parent.</summary>
        ///
        /// <value>The parent.</value>
        [System.Text.Json.Serialization.JsonIgnore]
        public IPaneProperties Parent
        {
            // The getter returns the field directly; there is no lazy lookup of the pane.
            get => m_parent;
            set
            {
                // This compares references, not Equals. Assigning the same instance again does
                // nothing and raises no notification, while assigning a different object that
                // compares equal still counts as a change.
                if (!ReferenceEquals(m_parent, value))
                {
                    // The old value is saved before the field is overwritten, so that
                    // OnParentChanged can receive both references.
                    var oldValue = m_parent;
                    // The field is updated before any callback runs, so handlers that read Parent
                    // see the new pane.
                    m_parent = value;
                    // Notification is raised here, before OnParentChanged. Property-change
                    // listeners therefore run ahead of any derived override of the parent
                    // callback.
                    OnPropertyChanged();
                    // Either argument can be null: oldValue when an ornament is first attached to
                    // a pane, newValue when it is detached.
                    OnParentChanged(oldValue, value);
                }
            }
        }

        /// <summary>Initializes a new instance of the Analyses.OrnamentProperties class.</summary>
        public OrnamentProperties()
        { }

        /// <summary>
        /// A static constructor runs once, before the type is first used. Every OrnamentProperties,
        /// and every subclass through its base, therefore has ApplyVariablesGenerated registered
        /// before any instance exists.
        /// </summary>
        static OrnamentProperties()
        {
            // The registration hands ApplyVariablesGenerated to
            // ManuscriptUtilities.RegisterApplyVariables with OrnamentProperties as the type
            // argument.
            ManuscriptUtilities.RegisterApplyVariables<OrnamentProperties>(ApplyVariablesGenerated);
        }

        /// <inheritdoc />
        public override void ApplyTo(StyleFontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target is rejected before the base call, so the base never sees it.
            // recordFactory and filter may be null here, but recordFactory is dereferenced
            // whenever Background passes the filter.
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // The base copies its own properties first. For a target that is not an
            // OrnamentProperties, only these base-level settings move.
            base.ApplyTo(target, recordFactory, filter);
            // The as-cast lets any StyleFontPropertiesBase be passed. Targets of another type stop
            // after the base copy instead of throwing, while subclasses such as
            // RangeObservationLabelProperties continue.
            var us = target as OrnamentProperties;
            if (us == null)
                return;

            // A null filter copies everything. Otherwise the filter is called with this source
            // object and the property name, and a true result copies that property. Example: a
            // filter returning false for "Text" blocks Text but still copies TextSource, which is
            // tested under its own name.
            if (filter == null || filter(this, nameof(IsForeground)))
                us.IsForeground = IsForeground;
            if (filter == null || filter(this, nameof(TextMode)))
                us.TextMode = TextMode;
            // TextResult is copied even though the load path never reads it from a store.
            if (filter == null || filter(this, nameof(TextResult)))
                us.TextResult = TextResult;
            // ExpressionContext is copied even though JSON ignores it, so ApplyTo is the only path
            // on this page that moves it between objects.
            if (filter == null || filter(this, nameof(ExpressionContext)))
                us.ExpressionContext = ExpressionContext;
            if (filter == null || filter(this, nameof(PaneId)))
                us.PaneId = PaneId;
            if (filter == null || filter(this, nameof(IsAlternateScale)))
                us.IsAlternateScale = IsAlternateScale;
            if (filter == null || filter(this, nameof(OrnamentType)))
                us.OrnamentType = OrnamentType;
            // Edges are copied as they are, NaN included, so an unset edge on the source also
            // unsets the target's edge.
            if (filter == null || filter(this, nameof(Left)))
                us.Left = Left;
            if (filter == null || filter(this, nameof(Right)))
                us.Right = Right;
            if (filter == null || filter(this, nameof(Top)))
                us.Top = Top;
            if (filter == null || filter(this, nameof(Bottom)))
                us.Bottom = Bottom;
            // Position is copied whatever it holds, null included.
            if (filter == null || filter(this, nameof(Position)))
                us.Position = Position;
            if (filter == null || filter(this, nameof(VerticalOffset)))
                us.VerticalOffset = VerticalOffset;
            if (filter == null || filter(this, nameof(HorizontalOffset)))
                us.HorizontalOffset = HorizontalOffset;
            if (filter == null || filter(this, nameof(Margin)))
                us.Margin = Margin;
            if (filter == null || filter(this, nameof(HorizontalFit)))
                us.HorizontalFit = HorizontalFit;
            if (filter == null || filter(this, nameof(VerticalFit)))
                us.VerticalFit = VerticalFit;
            // BackgroundColor is copied here, separately from Background near the end. A filter
            // can pass one and block the other, leaving the target with a plain colour and a
            // gradient that came from different objects.
            if (filter == null || filter(this, nameof(BackgroundColor)))
                us.BackgroundColor = BackgroundColor;
            if (filter == null || filter(this, nameof(BorderColor)))
                us.BorderColor = BorderColor;
            if (filter == null || filter(this, nameof(BorderWidth)))
                us.BorderWidth = BorderWidth;
            if (filter == null || filter(this, nameof(BorderRounding)))
                us.BorderRounding = BorderRounding;
            if (filter == null || filter(this, nameof(Text)))
                us.Text = Text;
            if (filter == null || filter(this, nameof(HorizontalAlignment)))
                us.HorizontalAlignment = HorizontalAlignment;
            if (filter == null || filter(this, nameof(VerticalAlignment)))
                us.VerticalAlignment = VerticalAlignment;
            if (filter == null || filter(this, nameof(LineDirection)))
                us.LineDirection = LineDirection;
            if (filter == null || filter(this, nameof(DrawLineArrowhead)))
                us.DrawLineArrowhead = DrawLineArrowhead;
            if (filter == null || filter(this, nameof(UseCustomStyle)))
                us.UseCustomStyle = UseCustomStyle;
            if (filter == null || filter(this, nameof(State)))
                us.State = State;
            if (filter == null || filter(this, nameof(ArrowStyle)))
                us.ArrowStyle = ArrowStyle;
            if (filter == null || filter(this, nameof(DoubleSidedArrow)))
                us.DoubleSidedArrow = DoubleSidedArrow;
            // Nullable control points copy null as null, which clears a point the target had set.
            if (filter == null || filter(this, nameof(BezierLineCurvePoint1)))
                us.BezierLineCurvePoint1 = BezierLineCurvePoint1;
            if (filter == null || filter(this, nameof(BezierLineCurvePoint2)))
                us.BezierLineCurvePoint2 = BezierLineCurvePoint2;
            if (filter == null || filter(this, nameof(ArrowHeadSize)))
                us.ArrowHeadSize = ArrowHeadSize;
            if (filter == null || filter(this, nameof(CircleRadius)))
                us.CircleRadius = CircleRadius;
            // Sources follow the values. Each source name goes through the filter independently,
            // so a filter that accepts only "Left" copies the edge without its LeftSource.
            if (filter == null || filter(this, nameof(IsForegroundSource)))
                us.IsForegroundSource = IsForegroundSource;
            if (filter == null || filter(this, nameof(TextModeSource)))
                us.TextModeSource = TextModeSource;
            if (filter == null || filter(this, nameof(PaneIdSource)))
                us.PaneIdSource = PaneIdSource;
            if (filter == null || filter(this, nameof(IsAlternateScaleSource)))
                us.IsAlternateScaleSource = IsAlternateScaleSource;
            if (filter == null || filter(this, nameof(OrnamentTypeSource)))
                us.OrnamentTypeSource = OrnamentTypeSource;
            if (filter == null || filter(this, nameof(LeftSource)))
                us.LeftSource = LeftSource;
            if (filter == null || filter(this, nameof(RightSource)))
                us.RightSource = RightSource;
            if (filter == null || filter(this, nameof(TopSource)))
                us.TopSource = TopSource;
            if (filter == null || filter(this, nameof(BottomSource)))
                us.BottomSource = BottomSource;
            if (filter == null || filter(this, nameof(PositionSource)))
                us.PositionSource = PositionSource;
            if (filter == null || filter(this, nameof(VerticalOffsetSource)))
                us.VerticalOffsetSource = VerticalOffsetSource;
            if (filter == null || filter(this, nameof(HorizontalOffsetSource)))
                us.HorizontalOffsetSource = HorizontalOffsetSource;
            if (filter == null || filter(this, nameof(MarginSource)))
                us.MarginSource = MarginSource;
            if (filter == null || filter(this, nameof(HorizontalFitSource)))
                us.HorizontalFitSource = HorizontalFitSource;
            if (filter == null || filter(this, nameof(VerticalFitSource)))
                us.VerticalFitSource = VerticalFitSource;
            // BackgroundSource is copied in the run of source strings, while the nested Background
            // record itself is handled last.
            if (filter == null || filter(this, nameof(BackgroundSource)))
                us.BackgroundSource = BackgroundSource;
            if (filter == null || filter(this, nameof(BorderColorSource)))
                us.BorderColorSource = BorderColorSource;
            if (filter == null || filter(this, nameof(BorderWidthSource)))
                us.BorderWidthSource = BorderWidthSource;
            if (filter == null || filter(this, nameof(BorderRoundingSource)))
                us.BorderRoundingSource = BorderRoundingSource;
            if (filter == null || filter(this, nameof(TextSource)))
                us.TextSource = TextSource;
            if (filter == null || filter(this, nameof(HorizontalAlignmentSource)))
                us.HorizontalAlignmentSource = HorizontalAlignmentSource;
            if (filter == null || filter(this, nameof(VerticalAlignmentSource)))
                us.VerticalAlignmentSource = VerticalAlignmentSource;
            if (filter == null || filter(this, nameof(LineDirectionSource)))
                us.LineDirectionSource = LineDirectionSource;
            if (filter == null || filter(this, nameof(DrawLineArrowheadSource)))
                us.DrawLineArrowheadSource = DrawLineArrowheadSource;
            if (filter == null || filter(this, nameof(UseCustomStyleSource)))
                us.UseCustomStyleSource = UseCustomStyleSource;
            if (filter == null || filter(this, nameof(StateSource)))
                us.StateSource = StateSource;
            if (filter == null || filter(this, nameof(ArrowStyleSource)))
                us.ArrowStyleSource = ArrowStyleSource;
            if (filter == null || filter(this, nameof(DoubleSidedArrowSource)))
                us.DoubleSidedArrowSource = DoubleSidedArrowSource;
            if (filter == null || filter(this, nameof(BezierLineCurvePoint1Source)))
                us.BezierLineCurvePoint1Source = BezierLineCurvePoint1Source;
            if (filter == null || filter(this, nameof(BezierLineCurvePoint2Source)))
                us.BezierLineCurvePoint2Source = BezierLineCurvePoint2Source;
            if (filter == null || filter(this, nameof(ArrowHeadSizeSource)))
                us.ArrowHeadSizeSource = ArrowHeadSizeSource;
            if (filter == null || filter(this, nameof(CircleRadiusSource)))
                us.CircleRadiusSource = CircleRadiusSource;
            // Background is handled after every plain property and source, because it needs the
            // record factory and a nested copy instead of a single assignment.
            if (filter == null || filter(this, nameof(Background)))
            {
                var pthis = Background;
                // A null Background on the source throws ArgumentException, even though every
                // other property above would have copied null or a default without complaint.
                if (pthis == null)
                    throw new ArgumentException("Nested property 'Background' in source must not be null.");
                var ptarget = us.Background; // may be null
                // The factory is asked for a GradientColor under the name "Background", with the
                // source record as argument. A null result falls back to a new GradientColor, and
                // a result of another type makes the cast throw InvalidCastException.
                var pcreated = (GradientColor)recordFactory.Create(typeof(GradientColor), "Background", pthis) ??
                             new GradientColor();
                if (pcreated == null)
                    throw new InvalidOperationException("Could not create nested value for Background");
                // The source record's properties are applied onto the created record using the
                // same factory and the same filter.
                ManuscriptUtilities.ApplyProperties2<GradientColor>(pthis, pcreated, recordFactory, filter);
                // The target's Background is replaced with the created record rather than edited
                // in place.
                us.Background = pcreated;
            }
        }

        /// <summary>
        /// Works on a property store, not on an instance: for each source string that resolves, it
        /// writes the variable's value under the matching value name. The object itself changes
        /// only when LoadRecordFromStoreGenerated later reads that store.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Variables for the AnnotationProperties level are applied first, so a base-level
            // value and an entry here never share one resolution step.
            ManuscriptUtilities.ApplyVariables(typeof(AnnotationProperties), __store, __variables, __converter);
            // A missing source entry returns the default null, and then the whole block is
            // skipped.
            var IsForegroundSource = __store.GetProperty<string>("IsForegroundSource", null);
            // The prefix test is ordinal, so it is case-sensitive and culture-independent. A
            // source such as "variable\Width" in lower case is not treated as a variable, and both
            // the source and the value stay untouched.
            if (IsForegroundSource != null && IsForegroundSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                // An unknown variable key clears the source in the store but leaves IsForeground
                // as it was, so the ornament keeps its last stored value.
                if (!__variables.TryGetValue(IsForegroundSource, out var variable))
                    __store.StoreProperty("IsForegroundSource", null);
                else
                {
                    // The variable is asked for a bool. A null answer stores nothing and keeps the
                    // source, so the reference is retried on the next call.
                    var value = variable.ValueFromField(typeof(bool), null);
                    if (value != null)
                    {
                        // A value of another type goes through the converter. Nothing here catches
                        // a conversion failure, so if ChangeType throws, the properties after this
                        // one are not processed.
                        if (!(value is bool))
                            value = __converter.ChangeType(typeof(bool), value);
                        // The resolved value is stored under the value name, not under the source
                        // name; the source string stays in the store.
                        __store.StoreProperty("IsForeground", value);
                    }
                }
            }
            // TextMode follows the same four steps: prefix test, lookup, null check and
            // conversion. A non-ChartTitleMode result, such as a string or a number, is handed to
            // ChangeType.
            var TextModeSource = __store.GetProperty<string>("TextModeSource", null);
            if (TextModeSource != null && TextModeSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(TextModeSource, out var variable))
                    __store.StoreProperty("TextModeSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(ChartTitleMode), null);
                    if (value != null)
                    {
                        if (!(value is ChartTitleMode))
                            value = __converter.ChangeType(typeof(ChartTitleMode), value);
                        __store.StoreProperty("TextMode", value);
                    }
                }
            }
            // Because null variable values are skipped, a variable can change PaneId to another
            // string but can never clear it to null.
            var PaneIdSource = __store.GetProperty<string>("PaneIdSource", null);
            if (PaneIdSource != null && PaneIdSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(PaneIdSource, out var variable))
                    __store.StoreProperty("PaneIdSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(string), null);
                    if (value != null)
                    {
                        if (!(value is string))
                            value = __converter.ChangeType(typeof(string), value);
                        __store.StoreProperty("PaneId", value);
                    }
                }
            }
            // IsAlternateScale resolves as a bool, exactly like IsForeground above.
            var IsAlternateScaleSource = __store.GetProperty<string>("IsAlternateScaleSource", null);
            if (IsAlternateScaleSource != null && IsAlternateScaleSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(IsAlternateScaleSource, out var variable))
                    __store.StoreProperty("IsAlternateScaleSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(bool), null);
                    if (value != null)
                    {
                        if (!(value is bool))
                            value = __converter.ChangeType(typeof(bool), value);
                        __store.StoreProperty("IsAlternateScale", value);
                    }
                }
            }
            // OrnamentType resolves as its enum. An unknown variable clears OrnamentTypeSource and
            // keeps the stored type.
            var OrnamentTypeSource = __store.GetProperty<string>("OrnamentTypeSource", null);
            if (OrnamentTypeSource != null && OrnamentTypeSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(OrnamentTypeSource, out var variable))
                    __store.StoreProperty("OrnamentTypeSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(OrnamentType), null);
                    if (value != null)
                    {
                        if (!(value is OrnamentType))
                            value = __converter.ChangeType(typeof(OrnamentType), value);
                        __store.StoreProperty("OrnamentType", value);
                    }
                }
            }
            // Example: LeftSource "Variable\Width" is in the dictionary and its ValueFromField
            // returns a boxed int 12. The int fails the double test, goes through
            // ChangeType(typeof(double), 12), and the converted value is stored under "Left".
            var LeftSource = __store.GetProperty<string>("LeftSource", null);
            if (LeftSource != null && LeftSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(LeftSource, out var variable))
                    __store.StoreProperty("LeftSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty("Left", value);
                    }
                }
            }
            // A variable that yields double.NaN is not null, so it is stored, which resets the
            // right edge to the unset value.
            var RightSource = __store.GetProperty<string>("RightSource", null);
            if (RightSource != null && RightSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(RightSource, out var variable))
                    __store.StoreProperty("RightSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty("Right", value);
                    }
                }
            }
            // Top resolves like the other edges, as a double, converting any other type first.
            var TopSource = __store.GetProperty<string>("TopSource", null);
            if (TopSource != null && TopSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(TopSource, out var variable))
                    __store.StoreProperty("TopSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty("Top", value);
                    }
                }
            }
            // Bottom resolves in the same way. Each edge has its own source, so one variable can
            // drive several edges only if several sources name it.
            var BottomSource = __store.GetProperty<string>("BottomSource", null);
            if (BottomSource != null && BottomSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(BottomSource, out var variable))
                    __store.StoreProperty("BottomSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty("Bottom", value);
                    }
                }
            }
            // Position is asked for and converted to ZallaRen.Common.Entities.PointInTime under
            // its fully qualified name.
            var PositionSource = __store.GetProperty<string>("PositionSource", null);
            if (PositionSource != null && PositionSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(PositionSource, out var variable))
                    __store.StoreProperty("PositionSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(ZallaRen.Common.Entities.PointInTime), null);
                    if (value != null)
                    {
                        if (!(value is ZallaRen.Common.Entities.PointInTime))
                            value = __converter.ChangeType(typeof(ZallaRen.Common.Entities.PointInTime), value);
                        __store.StoreProperty("Position", value);
                    }
                }
            }
            // VerticalOffset resolves as a double.
            var VerticalOffsetSource = __store.GetProperty<string>("VerticalOffsetSource", null);
            if (VerticalOffsetSource != null && VerticalOffsetSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(VerticalOffsetSource, out var variable))
                    __store.StoreProperty("VerticalOffsetSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty("VerticalOffset", value);
                    }
                }
            }
            // HorizontalOffset resolves as a double, independently of VerticalOffset.
            var HorizontalOffsetSource = __store.GetProperty<string>("HorizontalOffsetSource", null);
            if (HorizontalOffsetSource != null && HorizontalOffsetSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(HorizontalOffsetSource, out var variable))
                    __store.StoreProperty("HorizontalOffsetSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty("HorizontalOffset", value);
                    }
                }
            }
            // Margin resolves as a double. A non-double variable value, such as an int, goes
            // through ChangeType first.
            var MarginSource = __store.GetProperty<string>("MarginSource", null);
            if (MarginSource != null && MarginSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(MarginSource, out var variable))
                    __store.StoreProperty("MarginSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty("Margin", value);
                    }
                }
            }
            // HorizontalFit resolves as a bool.
            var HorizontalFitSource = __store.GetProperty<string>("HorizontalFitSource", null);
            if (HorizontalFitSource != null && HorizontalFitSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(HorizontalFitSource, out var variable))
                    __store.StoreProperty("HorizontalFitSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(bool), null);
                    if (value != null)
                    {
                        if (!(value is bool))
                            value = __converter.ChangeType(typeof(bool), value);
                        __store.StoreProperty("HorizontalFit", value);
                    }
                }
            }
            // VerticalFit resolves as a bool, separately from HorizontalFit.
            var VerticalFitSource = __store.GetProperty<string>("VerticalFitSource", null);
            if (VerticalFitSource != null && VerticalFitSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(VerticalFitSource, out var variable))
                    __store.StoreProperty("VerticalFitSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(bool), null);
                    if (value != null)
                    {
                        if (!(value is bool))
                            value = __converter.ChangeType(typeof(bool), value);
                        __store.StoreProperty("VerticalFit", value);
                    }
                }
            }
            // Background differs from every other block here. The variable's gradient is written
            // as a nested store, and its start colour is written separately as BackgroundColor.
            var BackgroundSource = __store.GetProperty<string>("BackgroundSource", null);
            if (BackgroundSource != null && BackgroundSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(BackgroundSource, out var variable))
                    __store.StoreProperty("BackgroundSource", null);
                else
                {
                    // The variable is asked for a whole GradientColor record rather than a single
                    // colour.
                    var value = variable.ValueFromField(typeof(GradientColor), null);
                    if (value != null)
                    {
                        // A non-GradientColor value is converted, and the cast on the next line
                        // relies on that conversion producing a GradientColor.
                        if (!(value is GradientColor))
                            value = __converter.ChangeType(typeof(GradientColor), value);
                        // The start colour is boxed into an object so that it can be compared with
                        // a default whose type may differ.
                        object bvalue = ((GradientColor)value).StartColor;
                        if (bvalue != null) {
                            // The default is the same string as the attribute defaults of
                            // Background and BackgroundColor.
                            object xdefault = "#0C000000";
                            if (xdefault != null) {
                                // When the start colour's runtime type differs from string, the
                                // default is converted to that type. If TryChangeType fails, the
                                // default stays a string and the equality test below is false.
                                if (bvalue.GetType() != xdefault.GetType() && __converter.TryChangeType(bvalue.GetType(), xdefault, out var n))
                                    xdefault = n;
                                // A start colour equal to the converted default becomes null, so
                                // only a non-default start colour reaches BackgroundColor.
                                // Example: a gradient starting at the default colour stores null,
                                // while one starting at any other colour stores that colour.
                                if (bvalue.Equals(xdefault))
                                    bvalue = null;
                            }
                        }
                        // This store runs even when bvalue is null. If the entry is read back as
                        // null, the load path's BackgroundColor branch falls to its defaults.
                        __store.StoreProperty("BackgroundColor", bvalue);
                        // The nested sub-store for "Background" is fetched, or created when
                        // missing, so that the record's fields can be written into it.
                        var nested = __store.GetOrCreateNestedProperty("Background");
                        // The gradient record is written field by field into the nested store
                        // through the converter.
                        nested.StoreRecord(value, __converter, null);
                        // The nested store is written back under "Background" as an
                        // ImmutableSearchTree<string, object>. This is the shape the load path
                        // reads with its as-cast, and the explicit cast here throws if
                        // ManuscriptPropertyStore is of another type.
                        __store.StoreProperty("Background", (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)nested.ManuscriptPropertyStore);
                    }
                }
            }
            // BorderColor resolves as a System.Windows.Media.Color, converting anything else, such
            // as a colour string, through ChangeType.
            var BorderColorSource = __store.GetProperty<string>("BorderColorSource", null);
            if (BorderColorSource != null && BorderColorSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(BorderColorSource, out var variable))
                    __store.StoreProperty("BorderColorSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(System.Windows.Media.Color), null);
                    if (value != null)
                    {
                        if (!(value is System.Windows.Media.Color))
                            value = __converter.ChangeType(typeof(System.Windows.Media.Color), value);
                        __store.StoreProperty("BorderColor", value);
                    }
                }
            }
            // BorderWidth resolves as a double.
            var BorderWidthSource = __store.GetProperty<string>("BorderWidthSource", null);
            if (BorderWidthSource != null && BorderWidthSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(BorderWidthSource, out var variable))
                    __store.StoreProperty("BorderWidthSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty("BorderWidth", value);
                    }
                }
            }
            // BorderRounding resolves as a bool.
            var BorderRoundingSource = __store.GetProperty<string>("BorderRoundingSource", null);
            if (BorderRoundingSource != null && BorderRoundingSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(BorderRoundingSource, out var variable))
                    __store.StoreProperty("BorderRoundingSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(bool), null);
                    if (value != null)
                    {
                        if (!(value is bool))
                            value = __converter.ChangeType(typeof(bool), value);
                        __store.StoreProperty("BorderRounding", value);
                    }
                }
            }
            // A variable can set Text to any string, including "", but a null variable value is
            // skipped and leaves Text unchanged.
            var TextSource = __store.GetProperty<string>("TextSource", null);
            if (TextSource != null && TextSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(TextSource, out var variable))
                    __store.StoreProperty("TextSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(string), null);
                    if (value != null)
                    {
                        if (!(value is string))
                            value = __converter.ChangeType(typeof(string), value);
                        __store.StoreProperty("Text", value);
                    }
                }
            }
            // HorizontalAlignment resolves as ZallaRen.Common.Enums.ContentAlignment.
            var HorizontalAlignmentSource = __store.GetProperty<string>("HorizontalAlignmentSource", null);
            if (HorizontalAlignmentSource != null && HorizontalAlignmentSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(HorizontalAlignmentSource, out var variable))
                    __store.StoreProperty("HorizontalAlignmentSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(ZallaRen.Common.Enums.ContentAlignment), null);
                    if (value != null)
                    {
                        if (!(value is ZallaRen.Common.Enums.ContentAlignment))
                            value = __converter.ChangeType(typeof(ZallaRen.Common.Enums.ContentAlignment), value);
                        __store.StoreProperty("HorizontalAlignment", value);
                    }
                }
            }
            // VerticalAlignment resolves as the same ContentAlignment type, from its own source.
            var VerticalAlignmentSource = __store.GetProperty<string>("VerticalAlignmentSource", null);
            if (VerticalAlignmentSource != null && VerticalAlignmentSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(VerticalAlignmentSource, out var variable))
                    __store.StoreProperty("VerticalAlignmentSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(ZallaRen.Common.Enums.ContentAlignment), null);
                    if (value != null)
                    {
                        if (!(value is ZallaRen.Common.Enums.ContentAlignment))
                            value = __converter.ChangeType(typeof(ZallaRen.Common.Enums.ContentAlignment), value);
                        __store.StoreProperty("VerticalAlignment", value);
                    }
                }
            }
            // LineDirection resolves as ZallaRen.Common.Enums.LineDirection.
            var LineDirectionSource = __store.GetProperty<string>("LineDirectionSource", null);
            if (LineDirectionSource != null && LineDirectionSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(LineDirectionSource, out var variable))
                    __store.StoreProperty("LineDirectionSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(ZallaRen.Common.Enums.LineDirection), null);
                    if (value != null)
                    {
                        if (!(value is ZallaRen.Common.Enums.LineDirection))
                            value = __converter.ChangeType(typeof(ZallaRen.Common.Enums.LineDirection), value);
                        __store.StoreProperty("LineDirection", value);
                    }
                }
            }
            // DrawLineArrowhead resolves as a bool.
            var DrawLineArrowheadSource = __store.GetProperty<string>("DrawLineArrowheadSource", null);
            if (DrawLineArrowheadSource != null && DrawLineArrowheadSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(DrawLineArrowheadSource, out var variable))
                    __store.StoreProperty("DrawLineArrowheadSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(bool), null);
                    if (value != null)
                    {
                        if (!(value is bool))
                            value = __converter.ChangeType(typeof(bool), value);
                        __store.StoreProperty("DrawLineArrowhead", value);
                    }
                }
            }
            // UseCustomStyle resolves as a bool, like the other style switches.
            var UseCustomStyleSource = __store.GetProperty<string>("UseCustomStyleSource", null);
            if (UseCustomStyleSource != null && UseCustomStyleSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(UseCustomStyleSource, out var variable))
                    __store.StoreProperty("UseCustomStyleSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(bool), null);
                    if (value != null)
                    {
                        if (!(value is bool))
                            value = __converter.ChangeType(typeof(bool), value);
                        __store.StoreProperty("UseCustomStyle", value);
                    }
                }
            }
            // State resolves as AxisValueLabelState.
            var StateSource = __store.GetProperty<string>("StateSource", null);
            if (StateSource != null && StateSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(StateSource, out var variable))
                    __store.StoreProperty("StateSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(AxisValueLabelState), null);
                    if (value != null)
                    {
                        if (!(value is AxisValueLabelState))
                            value = __converter.ChangeType(typeof(AxisValueLabelState), value);
                        __store.StoreProperty("State", value);
                    }
                }
            }
            // ArrowStyle resolves as ZallaRen.Common.Enums.ArrowStyle.
            var ArrowStyleSource = __store.GetProperty<string>("ArrowStyleSource", null);
            if (ArrowStyleSource != null && ArrowStyleSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(ArrowStyleSource, out var variable))
                    __store.StoreProperty("ArrowStyleSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(ZallaRen.Common.Enums.ArrowStyle), null);
                    if (value != null)
                    {
                        if (!(value is ZallaRen.Common.Enums.ArrowStyle))
                            value = __converter.ChangeType(typeof(ZallaRen.Common.Enums.ArrowStyle), value);
                        __store.StoreProperty("ArrowStyle", value);
                    }
                }
            }
            // DoubleSidedArrow resolves as a bool.
            var DoubleSidedArrowSource = __store.GetProperty<string>("DoubleSidedArrowSource", null);
            if (DoubleSidedArrowSource != null && DoubleSidedArrowSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(DoubleSidedArrowSource, out var variable))
                    __store.StoreProperty("DoubleSidedArrowSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(bool), null);
                    if (value != null)
                    {
                        if (!(value is bool))
                            value = __converter.ChangeType(typeof(bool), value);
                        __store.StoreProperty("DoubleSidedArrow", value);
                    }
                }
            }
            // The two Bezier blocks request Nullable<Point> and convert to Nullable<Point>.
            var BezierLineCurvePoint1Source = __store.GetProperty<string>("BezierLineCurvePoint1Source", null);
            if (BezierLineCurvePoint1Source != null && BezierLineCurvePoint1Source.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(BezierLineCurvePoint1Source, out var variable))
                    __store.StoreProperty("BezierLineCurvePoint1Source", null);
                else
                {
                    // Asking for Nullable<Point> lets a variable with no point return null, which
                    // skips the store and keeps the previous control point.
                    var value = variable.ValueFromField(typeof(System.Nullable<System.Windows.Point>), null);
                    if (value != null)
                    {
                        // Boxing a Nullable<Point> that has a value yields a boxed Point, never a
                        // boxed Nullable<Point>, so testing for Point is the correct check for a
                        // value that needs no conversion.
                        if (!(value is System.Windows.Point))
                            value = __converter.ChangeType(typeof(System.Nullable<System.Windows.Point>), value);
                        __store.StoreProperty("BezierLineCurvePoint1", value);
                    }
                }
            }
            // The second control point resolves exactly like the first.
            var BezierLineCurvePoint2Source = __store.GetProperty<string>("BezierLineCurvePoint2Source", null);
            if (BezierLineCurvePoint2Source != null && BezierLineCurvePoint2Source.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(BezierLineCurvePoint2Source, out var variable))
                    __store.StoreProperty("BezierLineCurvePoint2Source", null);
                else
                {
                    var value = variable.ValueFromField(typeof(System.Nullable<System.Windows.Point>), null);
                    if (value != null)
                    {
                        if (!(value is System.Windows.Point))
                            value = __converter.ChangeType(typeof(System.Nullable<System.Windows.Point>), value);
                        __store.StoreProperty("BezierLineCurvePoint2", value);
                    }
                }
            }
            // ArrowHeadSize resolves as an int. A double variable value, for instance, goes
            // through ChangeType(typeof(int), value), and the converter decides how fractions are
            // treated.
            var ArrowHeadSizeSource = __store.GetProperty<string>("ArrowHeadSizeSource", null);
            if (ArrowHeadSizeSource != null && ArrowHeadSizeSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(ArrowHeadSizeSource, out var variable))
                    __store.StoreProperty("ArrowHeadSizeSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(int), null);
                    if (value != null)
                    {
                        if (!(value is int))
                            value = __converter.ChangeType(typeof(int), value);
                        __store.StoreProperty("ArrowHeadSize", value);
                    }
                }
            }
            // CircleRadius resolves as an int, the last of the sources handled here.
            var CircleRadiusSource = __store.GetProperty<string>("CircleRadiusSource", null);
            if (CircleRadiusSource != null && CircleRadiusSource.StartsWith(@"Variable\", System.StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(CircleRadiusSource, out var variable))
                    __store.StoreProperty("CircleRadiusSource", null);
                else
                {
                    var value = variable.ValueFromField(typeof(int), null);
                    if (value != null)
                    {
                        if (!(value is int))
                            value = __converter.ChangeType(typeof(int), value);
                        __store.StoreProperty("CircleRadius", value);
                    }
                }
            }
        }


        /// <inheritdoc />
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The base loads its properties first. Then each value property here is set in turn,
            // then the nested Background, and finally the source strings.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // Each value goes through three tiers: a non-null store entry, then a default from
            // IPropertyDefault if this object implements it, then a fixed value. Example: with no
            // IsForeground entry and no IPropertyDefault, IsForeground becomes true.
            var vIsForeground = __store.GetPropertyObject("IsForeground");
            if (vIsForeground != null)
            {
                // A stored bool is used directly. Anything else, such as a string, goes through
                // ChangeType<bool>, which throws if the converter cannot handle it.
                if (vIsForeground is bool valIsForeground)
                    IsForeground = valIsForeground;
                else
                    IsForeground = __converter.ChangeType<bool>(vIsForeground);
            }
            else
            {
                // The IPropertyDefault tier applies only when the runtime type implements that
                // interface and reports a default for this name.
                if (this is IPropertyDefault __idIsForeground && __idIsForeground.HasDefaultValue("IsForeground"))
                {
                    var valueIsForeground = __idIsForeground.GetDefaultValue("IsForeground");
                    // If the reported default is null, no assignment happens for this bool, so
                    // IsForeground keeps its current value instead of being reset to true.
                    if (valueIsForeground is bool valvalIsForeground)
                        IsForeground = valvalIsForeground;
                    else if (valueIsForeground != null)
                        IsForeground = __converter.ChangeType<bool>(valueIsForeground);
                }
                else
                    IsForeground = true;
            }
            // TextMode uses the same three tiers, with ChartTitleMode.Automatic as the fixed
            // fallback.
            var vTextMode = __store.GetPropertyObject("TextMode");
            if (vTextMode != null)
            {
                if (vTextMode is ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode valTextMode)
                    TextMode = valTextMode;
                else
                    TextMode = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>(vTextMode);
            }
            else
            {
                if (this is IPropertyDefault __idTextMode && __idTextMode.HasDefaultValue("TextMode"))
                {
                    var valueTextMode = __idTextMode.GetDefaultValue("TextMode");
                    if (valueTextMode is ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode valvalTextMode)
                        TextMode = valvalTextMode;
                    else if (valueTextMode != null)
                        TextMode = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode>(valueTextMode);
                }
                else
                    TextMode = ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartTitleMode.Automatic;
            }
            // PaneId is a reference type, so unlike the value-type properties it is explicitly set
            // to null both when the default is null and when no default exists.
            var vPaneId = __store.GetPropertyObject("PaneId");
            if (vPaneId != null)
            {
                if (vPaneId is string valPaneId)
                    PaneId = valPaneId;
                else
                    PaneId = __converter.ChangeType<string>(vPaneId);
            }
            else
            {
                if (this is IPropertyDefault __idPaneId && __idPaneId.HasDefaultValue("PaneId"))
                {
                    var valuePaneId = __idPaneId.GetDefaultValue("PaneId");
                    if (valuePaneId is string valvalPaneId)
                        PaneId = valvalPaneId;
                    else if (valuePaneId != null)
                        PaneId = __converter.ChangeType<string>(valuePaneId);
                    else
                        PaneId = null;
                }
                else
                    PaneId = null;
            }
            // IsAlternateScale falls back to false.
            var vIsAlternateScale = __store.GetPropertyObject("IsAlternateScale");
            if (vIsAlternateScale != null)
            {
                if (vIsAlternateScale is bool valIsAlternateScale)
                    IsAlternateScale = valIsAlternateScale;
                else
                    IsAlternateScale = __converter.ChangeType<bool>(vIsAlternateScale);
            }
            else
            {
                if (this is IPropertyDefault __idIsAlternateScale && __idIsAlternateScale.HasDefaultValue("IsAlternateScale"))
                {
                    var valueIsAlternateScale = __idIsAlternateScale.GetDefaultValue("IsAlternateScale");
                    if (valueIsAlternateScale is bool valvalIsAlternateScale)
                        IsAlternateScale = valvalIsAlternateScale;
                    else if (valueIsAlternateScale != null)
                        IsAlternateScale = __converter.ChangeType<bool>(valueIsAlternateScale);
                }
                else
                    IsAlternateScale = false;
            }
            // OrnamentType falls back to TextBox. A null IPropertyDefault value keeps the current
            // type.
            var vOrnamentType = __store.GetPropertyObject("OrnamentType");
            if (vOrnamentType != null)
            {
                if (vOrnamentType is ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType valOrnamentType)
                    OrnamentType = valOrnamentType;
                else
                    OrnamentType = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType>(vOrnamentType);
            }
            else
            {
                if (this is IPropertyDefault __idOrnamentType && __idOrnamentType.HasDefaultValue("OrnamentType"))
                {
                    var valueOrnamentType = __idOrnamentType.GetDefaultValue("OrnamentType");
                    if (valueOrnamentType is ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType valvalOrnamentType)
                        OrnamentType = valvalOrnamentType;
                    else if (valueOrnamentType != null)
                        OrnamentType = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType>(valueOrnamentType);
                }
                else
                    OrnamentType = ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentType.TextBox;
            }
            // Example: a stored int 5 fails the double test and goes through ChangeType<double>.
            // With no entry and no default, Left becomes NaN.
            var vLeft = __store.GetPropertyObject("Left");
            if (vLeft != null)
            {
                if (vLeft is double valLeft)
                    Left = valLeft;
                else
                    Left = __converter.ChangeType<double>(vLeft);
            }
            else
            {
                if (this is IPropertyDefault __idLeft && __idLeft.HasDefaultValue("Left"))
                {
                    var valueLeft = __idLeft.GetDefaultValue("Left");
                    if (valueLeft is double valvalLeft)
                        Left = valvalLeft;
                    else if (valueLeft != null)
                        Left = __converter.ChangeType<double>(valueLeft);
                }
                else
                    Left = double.NaN;
            }
            // Right is loaded the same way, with NaN as the final fallback.
            var vRight = __store.GetPropertyObject("Right");
            if (vRight != null)
            {
                if (vRight is double valRight)
                    Right = valRight;
                else
                    Right = __converter.ChangeType<double>(vRight);
            }
            else
            {
                if (this is IPropertyDefault __idRight && __idRight.HasDefaultValue("Right"))
                {
                    var valueRight = __idRight.GetDefaultValue("Right");
                    if (valueRight is double valvalRight)
                        Right = valvalRight;
                    else if (valueRight != null)
                        Right = __converter.ChangeType<double>(valueRight);
                }
                else
                    Right = double.NaN;
            }
            // Top uses the same pattern.
            var vTop = __store.GetPropertyObject("Top");
            if (vTop != null)
            {
                if (vTop is double valTop)
                    Top = valTop;
                else
                    Top = __converter.ChangeType<double>(vTop);
            }
            else
            {
                if (this is IPropertyDefault __idTop && __idTop.HasDefaultValue("Top"))
                {
                    var valueTop = __idTop.GetDefaultValue("Top");
                    if (valueTop is double valvalTop)
                        Top = valvalTop;
                    else if (valueTop != null)
                        Top = __converter.ChangeType<double>(valueTop);
                }
                else
                    Top = double.NaN;
            }
            // Bottom uses the same pattern.
            var vBottom = __store.GetPropertyObject("Bottom");
            if (vBottom != null)
            {
                if (vBottom is double valBottom)
                    Bottom = valBottom;
                else
                    Bottom = __converter.ChangeType<double>(vBottom);
            }
            else
            {
                if (this is IPropertyDefault __idBottom && __idBottom.HasDefaultValue("Bottom"))
                {
                    var valueBottom = __idBottom.GetDefaultValue("Bottom");
                    if (valueBottom is double valvalBottom)
                        Bottom = valvalBottom;
                    else if (valueBottom != null)
                        Bottom = __converter.ChangeType<double>(valueBottom);
                }
                else
                    Bottom = double.NaN;
            }
            // Position is set to null whenever no stored or non-null default value exists.
            var vPosition = __store.GetPropertyObject("Position");
            if (vPosition != null)
            {
                if (vPosition is ZallaRen.Common.Entities.PointInTime valPosition)
                    Position = valPosition;
                else
                    Position = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(vPosition);
            }
            else
            {
                if (this is IPropertyDefault __idPosition && __idPosition.HasDefaultValue("Position"))
                {
                    var valuePosition = __idPosition.GetDefaultValue("Position");
                    if (valuePosition is ZallaRen.Common.Entities.PointInTime valvalPosition)
                        Position = valvalPosition;
                    else if (valuePosition != null)
                        Position = __converter.ChangeType<ZallaRen.Common.Entities.PointInTime>(valuePosition);
                    else
                        Position = null;
                }
                else
                    Position = null;
            }
            // VerticalOffset falls back to 0.
            var vVerticalOffset = __store.GetPropertyObject("VerticalOffset");
            if (vVerticalOffset != null)
            {
                if (vVerticalOffset is double valVerticalOffset)
                    VerticalOffset = valVerticalOffset;
                else
                    VerticalOffset = __converter.ChangeType<double>(vVerticalOffset);
            }
            else
            {
                if (this is IPropertyDefault __idVerticalOffset && __idVerticalOffset.HasDefaultValue("VerticalOffset"))
                {
                    var valueVerticalOffset = __idVerticalOffset.GetDefaultValue("VerticalOffset");
                    if (valueVerticalOffset is double valvalVerticalOffset)
                        VerticalOffset = valvalVerticalOffset;
                    else if (valueVerticalOffset != null)
                        VerticalOffset = __converter.ChangeType<double>(valueVerticalOffset);
                }
                else
                    VerticalOffset = 0;
            }
            // HorizontalOffset falls back to 0.
            var vHorizontalOffset = __store.GetPropertyObject("HorizontalOffset");
            if (vHorizontalOffset != null)
            {
                if (vHorizontalOffset is double valHorizontalOffset)
                    HorizontalOffset = valHorizontalOffset;
                else
                    HorizontalOffset = __converter.ChangeType<double>(vHorizontalOffset);
            }
            else
            {
                if (this is IPropertyDefault __idHorizontalOffset && __idHorizontalOffset.HasDefaultValue("HorizontalOffset"))
                {
                    var valueHorizontalOffset = __idHorizontalOffset.GetDefaultValue("HorizontalOffset");
                    if (valueHorizontalOffset is double valvalHorizontalOffset)
                        HorizontalOffset = valvalHorizontalOffset;
                    else if (valueHorizontalOffset != null)
                        HorizontalOffset = __converter.ChangeType<double>(valueHorizontalOffset);
                }
                else
                    HorizontalOffset = 0;
            }
            // Example: a stored value of 4.0 is used as is. An absent entry with an
            // IPropertyDefault value of 3 (an int) is converted to double. With neither, Margin
            // becomes 2.
            var vMargin = __store.GetPropertyObject("Margin");
            if (vMargin != null)
            {
                if (vMargin is double valMargin)
                    Margin = valMargin;
                else
                    Margin = __converter.ChangeType<double>(vMargin);
            }
            else
            {
                if (this is IPropertyDefault __idMargin && __idMargin.HasDefaultValue("Margin"))
                {
                    var valueMargin = __idMargin.GetDefaultValue("Margin");
                    if (valueMargin is double valvalMargin)
                        Margin = valvalMargin;
                    else if (valueMargin != null)
                        Margin = __converter.ChangeType<double>(valueMargin);
                }
                else
                    Margin = 2;
            }
            // HorizontalFit falls back to false. It is assigned through the virtual property, so
            // an override takes part.
            var vHorizontalFit = __store.GetPropertyObject("HorizontalFit");
            if (vHorizontalFit != null)
            {
                if (vHorizontalFit is bool valHorizontalFit)
                    HorizontalFit = valHorizontalFit;
                else
                    HorizontalFit = __converter.ChangeType<bool>(vHorizontalFit);
            }
            else
            {
                if (this is IPropertyDefault __idHorizontalFit && __idHorizontalFit.HasDefaultValue("HorizontalFit"))
                {
                    var valueHorizontalFit = __idHorizontalFit.GetDefaultValue("HorizontalFit");
                    if (valueHorizontalFit is bool valvalHorizontalFit)
                        HorizontalFit = valvalHorizontalFit;
                    else if (valueHorizontalFit != null)
                        HorizontalFit = __converter.ChangeType<bool>(valueHorizontalFit);
                }
                else
                    HorizontalFit = false;
            }
            // VerticalFit falls back to false, also through its virtual property.
            var vVerticalFit = __store.GetPropertyObject("VerticalFit");
            if (vVerticalFit != null)
            {
                if (vVerticalFit is bool valVerticalFit)
                    VerticalFit = valVerticalFit;
                else
                    VerticalFit = __converter.ChangeType<bool>(vVerticalFit);
            }
            else
            {
                if (this is IPropertyDefault __idVerticalFit && __idVerticalFit.HasDefaultValue("VerticalFit"))
                {
                    var valueVerticalFit = __idVerticalFit.GetDefaultValue("VerticalFit");
                    if (valueVerticalFit is bool valvalVerticalFit)
                        VerticalFit = valvalVerticalFit;
                    else if (valueVerticalFit != null)
                        VerticalFit = __converter.ChangeType<bool>(valueVerticalFit);
                }
                else
                    VerticalFit = false;
            }
            // BackgroundColor is loaded here as a plain colour, before Background. The Background
            // step below reads the same store entry again and folds it into the gradient.
            var vBackgroundColor = __store.GetPropertyObject("BackgroundColor");
            if (vBackgroundColor != null)
            {
                if (vBackgroundColor is System.Windows.Media.Color valBackgroundColor)
                    BackgroundColor = valBackgroundColor;
                else
                    BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(vBackgroundColor);
            }
            else
            {
                if (this is IPropertyDefault __idBackgroundColor && __idBackgroundColor.HasDefaultValue("BackgroundColor"))
                {
                    var valueBackgroundColor = __idBackgroundColor.GetDefaultValue("BackgroundColor");
                    if (valueBackgroundColor is System.Windows.Media.Color valvalBackgroundColor)
                        BackgroundColor = valvalBackgroundColor;
                    else if (valueBackgroundColor != null)
                        BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(valueBackgroundColor);
                }
                else
                    BackgroundColor = __converter.ChangeType<System.Windows.Media.Color>("#0C000000");
            }
            // BorderColor's fixed fallback converts the name "LightBlue" through the converter
            // instead of using the Colors constant.
            var vBorderColor = __store.GetPropertyObject("BorderColor");
            if (vBorderColor != null)
            {
                if (vBorderColor is System.Windows.Media.Color valBorderColor)
                    BorderColor = valBorderColor;
                else
                    BorderColor = __converter.ChangeType<System.Windows.Media.Color>(vBorderColor);
            }
            else
            {
                if (this is IPropertyDefault __idBorderColor && __idBorderColor.HasDefaultValue("BorderColor"))
                {
                    var valueBorderColor = __idBorderColor.GetDefaultValue("BorderColor");
                    if (valueBorderColor is System.Windows.Media.Color valvalBorderColor)
                        BorderColor = valvalBorderColor;
                    else if (valueBorderColor != null)
                        BorderColor = __converter.ChangeType<System.Windows.Media.Color>(valueBorderColor);
                }
                else
                    BorderColor = __converter.ChangeType<System.Windows.Media.Color>("LightBlue");
            }
            // BorderWidth falls back to 1.
            var vBorderWidth = __store.GetPropertyObject("BorderWidth");
            if (vBorderWidth != null)
            {
                if (vBorderWidth is double valBorderWidth)
                    BorderWidth = valBorderWidth;
                else
                    BorderWidth = __converter.ChangeType<double>(vBorderWidth);
            }
            else
            {
                if (this is IPropertyDefault __idBorderWidth && __idBorderWidth.HasDefaultValue("BorderWidth"))
                {
                    var valueBorderWidth = __idBorderWidth.GetDefaultValue("BorderWidth");
                    if (valueBorderWidth is double valvalBorderWidth)
                        BorderWidth = valvalBorderWidth;
                    else if (valueBorderWidth != null)
                        BorderWidth = __converter.ChangeType<double>(valueBorderWidth);
                }
                else
                    BorderWidth = 1;
            }
            // BorderRounding falls back to true.
            var vBorderRounding = __store.GetPropertyObject("BorderRounding");
            if (vBorderRounding != null)
            {
                if (vBorderRounding is bool valBorderRounding)
                    BorderRounding = valBorderRounding;
                else
                    BorderRounding = __converter.ChangeType<bool>(vBorderRounding);
            }
            else
            {
                if (this is IPropertyDefault __idBorderRounding && __idBorderRounding.HasDefaultValue("BorderRounding"))
                {
                    var valueBorderRounding = __idBorderRounding.GetDefaultValue("BorderRounding");
                    if (valueBorderRounding is bool valvalBorderRounding)
                        BorderRounding = valvalBorderRounding;
                    else if (valueBorderRounding != null)
                        BorderRounding = __converter.ChangeType<bool>(valueBorderRounding);
                }
                else
                    BorderRounding = true;
            }
            // A stored Text that is not a string is converted with ChangeType<string>.
            var vText = __store.GetPropertyObject("Text");
            if (vText != null)
            {
                if (vText is string valText)
                    Text = valText;
                else
                    Text = __converter.ChangeType<string>(vText);
            }
            else
            {
                if (this is IPropertyDefault __idText && __idText.HasDefaultValue("Text"))
                {
                    // A null default from IPropertyDefault sets Text to null, while having no
                    // default at all sets "". The two cases therefore leave different values.
                    var valueText = __idText.GetDefaultValue("Text");
                    if (valueText is string valvalText)
                        Text = valvalText;
                    else if (valueText != null)
                        Text = __converter.ChangeType<string>(valueText);
                    else
                        Text = null;
                }
                else
                    Text = "";
            }
            // HorizontalAlignment falls back to MiddleLeft.
            var vHorizontalAlignment = __store.GetPropertyObject("HorizontalAlignment");
            if (vHorizontalAlignment != null)
            {
                if (vHorizontalAlignment is ZallaRen.Common.Enums.ContentAlignment valHorizontalAlignment)
                    HorizontalAlignment = valHorizontalAlignment;
                else
                    HorizontalAlignment = __converter.ChangeType<ZallaRen.Common.Enums.ContentAlignment>(vHorizontalAlignment);
            }
            else
            {
                if (this is IPropertyDefault __idHorizontalAlignment && __idHorizontalAlignment.HasDefaultValue("HorizontalAlignment"))
                {
                    var valueHorizontalAlignment = __idHorizontalAlignment.GetDefaultValue("HorizontalAlignment");
                    if (valueHorizontalAlignment is ZallaRen.Common.Enums.ContentAlignment valvalHorizontalAlignment)
                        HorizontalAlignment = valvalHorizontalAlignment;
                    else if (valueHorizontalAlignment != null)
                        HorizontalAlignment = __converter.ChangeType<ZallaRen.Common.Enums.ContentAlignment>(valueHorizontalAlignment);
                }
                else
                    HorizontalAlignment = ZallaRen.Common.Enums.ContentAlignment.MiddleLeft;
            }
            // VerticalAlignment falls back to MiddleLeft.
            var vVerticalAlignment = __store.GetPropertyObject("VerticalAlignment");
            if (vVerticalAlignment != null)
            {
                if (vVerticalAlignment is ZallaRen.Common.Enums.ContentAlignment valVerticalAlignment)
                    VerticalAlignment = valVerticalAlignment;
                else
                    VerticalAlignment = __converter.ChangeType<ZallaRen.Common.Enums.ContentAlignment>(vVerticalAlignment);
            }
            else
            {
                if (this is IPropertyDefault __idVerticalAlignment && __idVerticalAlignment.HasDefaultValue("VerticalAlignment"))
                {
                    var valueVerticalAlignment = __idVerticalAlignment.GetDefaultValue("VerticalAlignment");
                    if (valueVerticalAlignment is ZallaRen.Common.Enums.ContentAlignment valvalVerticalAlignment)
                        VerticalAlignment = valvalVerticalAlignment;
                    else if (valueVerticalAlignment != null)
                        VerticalAlignment = __converter.ChangeType<ZallaRen.Common.Enums.ContentAlignment>(valueVerticalAlignment);
                }
                else
                    VerticalAlignment = ZallaRen.Common.Enums.ContentAlignment.MiddleLeft;
            }
            // LineDirection falls back to None.
            var vLineDirection = __store.GetPropertyObject("LineDirection");
            if (vLineDirection != null)
            {
                if (vLineDirection is ZallaRen.Common.Enums.LineDirection valLineDirection)
                    LineDirection = valLineDirection;
                else
                    LineDirection = __converter.ChangeType<ZallaRen.Common.Enums.LineDirection>(vLineDirection);
            }
            else
            {
                if (this is IPropertyDefault __idLineDirection && __idLineDirection.HasDefaultValue("LineDirection"))
                {
                    var valueLineDirection = __idLineDirection.GetDefaultValue("LineDirection");
                    if (valueLineDirection is ZallaRen.Common.Enums.LineDirection valvalLineDirection)
                        LineDirection = valvalLineDirection;
                    else if (valueLineDirection != null)
                        LineDirection = __converter.ChangeType<ZallaRen.Common.Enums.LineDirection>(valueLineDirection);
                }
                else
                    LineDirection = ZallaRen.Common.Enums.LineDirection.None;
            }
            // DrawLineArrowhead falls back to false.
            var vDrawLineArrowhead = __store.GetPropertyObject("DrawLineArrowhead");
            if (vDrawLineArrowhead != null)
            {
                if (vDrawLineArrowhead is bool valDrawLineArrowhead)
                    DrawLineArrowhead = valDrawLineArrowhead;
                else
                    DrawLineArrowhead = __converter.ChangeType<bool>(vDrawLineArrowhead);
            }
            else
            {
                if (this is IPropertyDefault __idDrawLineArrowhead && __idDrawLineArrowhead.HasDefaultValue("DrawLineArrowhead"))
                {
                    var valueDrawLineArrowhead = __idDrawLineArrowhead.GetDefaultValue("DrawLineArrowhead");
                    if (valueDrawLineArrowhead is bool valvalDrawLineArrowhead)
                        DrawLineArrowhead = valvalDrawLineArrowhead;
                    else if (valueDrawLineArrowhead != null)
                        DrawLineArrowhead = __converter.ChangeType<bool>(valueDrawLineArrowhead);
                }
                else
                    DrawLineArrowhead = false;
            }
            // UseCustomStyle falls back to false.
            var vUseCustomStyle = __store.GetPropertyObject("UseCustomStyle");
            if (vUseCustomStyle != null)
            {
                if (vUseCustomStyle is bool valUseCustomStyle)
                    UseCustomStyle = valUseCustomStyle;
                else
                    UseCustomStyle = __converter.ChangeType<bool>(vUseCustomStyle);
            }
            else
            {
                if (this is IPropertyDefault __idUseCustomStyle && __idUseCustomStyle.HasDefaultValue("UseCustomStyle"))
                {
                    var valueUseCustomStyle = __idUseCustomStyle.GetDefaultValue("UseCustomStyle");
                    if (valueUseCustomStyle is bool valvalUseCustomStyle)
                        UseCustomStyle = valvalUseCustomStyle;
                    else if (valueUseCustomStyle != null)
                        UseCustomStyle = __converter.ChangeType<bool>(valueUseCustomStyle);
                }
                else
                    UseCustomStyle = false;
            }
            // State falls back to AxisValueLabelState.Default.
            var vState = __store.GetPropertyObject("State");
            if (vState != null)
            {
                if (vState is ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState valState)
                    State = valState;
                else
                    State = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState>(vState);
            }
            else
            {
                if (this is IPropertyDefault __idState && __idState.HasDefaultValue("State"))
                {
                    var valueState = __idState.GetDefaultValue("State");
                    if (valueState is ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState valvalState)
                        State = valvalState;
                    else if (valueState != null)
                        State = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState>(valueState);
                }
                else
                    State = ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelState.Default;
            }
            // ArrowStyle falls back to Standard.
            var vArrowStyle = __store.GetPropertyObject("ArrowStyle");
            if (vArrowStyle != null)
            {
                if (vArrowStyle is ZallaRen.Common.Enums.ArrowStyle valArrowStyle)
                    ArrowStyle = valArrowStyle;
                else
                    ArrowStyle = __converter.ChangeType<ZallaRen.Common.Enums.ArrowStyle>(vArrowStyle);
            }
            else
            {
                if (this is IPropertyDefault __idArrowStyle && __idArrowStyle.HasDefaultValue("ArrowStyle"))
                {
                    var valueArrowStyle = __idArrowStyle.GetDefaultValue("ArrowStyle");
                    if (valueArrowStyle is ZallaRen.Common.Enums.ArrowStyle valvalArrowStyle)
                        ArrowStyle = valvalArrowStyle;
                    else if (valueArrowStyle != null)
                        ArrowStyle = __converter.ChangeType<ZallaRen.Common.Enums.ArrowStyle>(valueArrowStyle);
                }
                else
                    ArrowStyle = ZallaRen.Common.Enums.ArrowStyle.Standard;
            }
            // DoubleSidedArrow falls back to false.
            var vDoubleSidedArrow = __store.GetPropertyObject("DoubleSidedArrow");
            if (vDoubleSidedArrow != null)
            {
                if (vDoubleSidedArrow is bool valDoubleSidedArrow)
                    DoubleSidedArrow = valDoubleSidedArrow;
                else
                    DoubleSidedArrow = __converter.ChangeType<bool>(vDoubleSidedArrow);
            }
            else
            {
                if (this is IPropertyDefault __idDoubleSidedArrow && __idDoubleSidedArrow.HasDefaultValue("DoubleSidedArrow"))
                {
                    var valueDoubleSidedArrow = __idDoubleSidedArrow.GetDefaultValue("DoubleSidedArrow");
                    if (valueDoubleSidedArrow is bool valvalDoubleSidedArrow)
                        DoubleSidedArrow = valvalDoubleSidedArrow;
                    else if (valueDoubleSidedArrow != null)
                        DoubleSidedArrow = __converter.ChangeType<bool>(valueDoubleSidedArrow);
                }
                else
                    DoubleSidedArrow = false;
            }
            // A stored control point is used when it is a boxed Point; any other non-null object
            // is converted to Nullable<Point>.
            var vBezierLineCurvePoint1 = __store.GetPropertyObject("BezierLineCurvePoint1");
            if (vBezierLineCurvePoint1 != null)
            {
                if (vBezierLineCurvePoint1 is System.Windows.Point valBezierLineCurvePoint1)
                    BezierLineCurvePoint1 = valBezierLineCurvePoint1;
                else
                    BezierLineCurvePoint1 = __converter.ChangeType<System.Nullable<System.Windows.Point>>(vBezierLineCurvePoint1);
            }
            else
            {
                // Without a stored or default value, the control point becomes whatever
                // IConverter.CreateType builds for Nullable<Point>, unboxed by the cast.
                if (this is IPropertyDefault __idBezierLineCurvePoint1 && __idBezierLineCurvePoint1.HasDefaultValue("BezierLineCurvePoint1"))
                {
                    var valueBezierLineCurvePoint1 = __idBezierLineCurvePoint1.GetDefaultValue("BezierLineCurvePoint1");
                    if (valueBezierLineCurvePoint1 is System.Windows.Point valvalBezierLineCurvePoint1)
                        BezierLineCurvePoint1 = valvalBezierLineCurvePoint1;
                    else if (valueBezierLineCurvePoint1 != null)
                        BezierLineCurvePoint1 = __converter.ChangeType<System.Nullable<System.Windows.Point>>(valueBezierLineCurvePoint1);
                }
                else
                    BezierLineCurvePoint1 = (System.Nullable<System.Windows.Point>)__converter.CreateType(typeof(System.Nullable<System.Windows.Point>));
            }
            var vBezierLineCurvePoint2 = __store.GetPropertyObject("BezierLineCurvePoint2");
            if (vBezierLineCurvePoint2 != null)
            {
                if (vBezierLineCurvePoint2 is System.Windows.Point valBezierLineCurvePoint2)
                    BezierLineCurvePoint2 = valBezierLineCurvePoint2;
                else
                    BezierLineCurvePoint2 = __converter.ChangeType<System.Nullable<System.Windows.Point>>(vBezierLineCurvePoint2);
            }
            else
            {
                if (this is IPropertyDefault __idBezierLineCurvePoint2 && __idBezierLineCurvePoint2.HasDefaultValue("BezierLineCurvePoint2"))
                {
                    var valueBezierLineCurvePoint2 = __idBezierLineCurvePoint2.GetDefaultValue("BezierLineCurvePoint2");
                    if (valueBezierLineCurvePoint2 is System.Windows.Point valvalBezierLineCurvePoint2)
                        BezierLineCurvePoint2 = valvalBezierLineCurvePoint2;
                    else if (valueBezierLineCurvePoint2 != null)
                        BezierLineCurvePoint2 = __converter.ChangeType<System.Nullable<System.Windows.Point>>(valueBezierLineCurvePoint2);
                }
                else
                    BezierLineCurvePoint2 = (System.Nullable<System.Windows.Point>)__converter.CreateType(typeof(System.Nullable<System.Windows.Point>));
            }
            // Example: with no ArrowHeadSize entry and no IPropertyDefault, the field's 0 becomes
            // 10. A stored long or string is converted to int first.
            var vArrowHeadSize = __store.GetPropertyObject("ArrowHeadSize");
            if (vArrowHeadSize != null)
            {
                if (vArrowHeadSize is int valArrowHeadSize)
                    ArrowHeadSize = valArrowHeadSize;
                else
                    ArrowHeadSize = __converter.ChangeType<int>(vArrowHeadSize);
            }
            else
            {
                if (this is IPropertyDefault __idArrowHeadSize && __idArrowHeadSize.HasDefaultValue("ArrowHeadSize"))
                {
                    var valueArrowHeadSize = __idArrowHeadSize.GetDefaultValue("ArrowHeadSize");
                    if (valueArrowHeadSize is int valvalArrowHeadSize)
                        ArrowHeadSize = valvalArrowHeadSize;
                    else if (valueArrowHeadSize != null)
                        ArrowHeadSize = __converter.ChangeType<int>(valueArrowHeadSize);
                }
                else
                    ArrowHeadSize = 10;
            }
            // CircleRadius falls back to 100.
            var vCircleRadius = __store.GetPropertyObject("CircleRadius");
            if (vCircleRadius != null)
            {
                if (vCircleRadius is int valCircleRadius)
                    CircleRadius = valCircleRadius;
                else
                    CircleRadius = __converter.ChangeType<int>(vCircleRadius);
            }
            else
            {
                if (this is IPropertyDefault __idCircleRadius && __idCircleRadius.HasDefaultValue("CircleRadius"))
                {
                    var valueCircleRadius = __idCircleRadius.GetDefaultValue("CircleRadius");
                    if (valueCircleRadius is int valvalCircleRadius)
                        CircleRadius = valvalCircleRadius;
                    else if (valueCircleRadius != null)
                        CircleRadius = __converter.ChangeType<int>(valueCircleRadius);
                }
                else
                    CircleRadius = 100;
            }
            // The as-cast gives null both when the entry is missing and when it holds something
            // other than a nested store. Both cases take the default branch.
            var Background__store = __store.GetPropertyObject(nameof(Background)) as Common.Collections.ImmutableSearchTree<string, object>;
            // This record starts null; Background is assigned only if one of the branches below
            // produces a non-null record.
            Analyses.GradientColor Background__record = null;
            if (Background__store == null)
            {
                // Without a nested store, an IPropertyDefault value is used if present. Otherwise
                // the converter turns the string "#0C000000" into a GradientColor.
                if (this is IPropertyDefault __idBackground && __idBackground.HasDefaultValue(nameof(Background)))
                {
                    var valueBackground = __idBackground.GetDefaultValue(nameof(Background));
                    if (valueBackground is Analyses.GradientColor valvalBackground)
                        Background__record = valvalBackground;
                    else if (valueBackground != null)
                        Background__record = __converter.ChangeType<Analyses.GradientColor>(valueBackground);
                }
                else
                    Background__record = __converter.ChangeType<Analyses.GradientColor>((object)"#0C000000");
            }
            else
            {
                // The nested store is wrapped in an AnalysisChannelProperties named "Background",
                // so the factory and LoadRecord can treat it as a property source of its own.
                var source = new AnalysisChannelProperties(nameof(Background), Background__store);
                // The factory chooses the record instance. The cast throws if it returns a
                // non-GradientColor object.
                Background__record = (Analyses.GradientColor)__factory.Create(typeof(Analyses.GradientColor), nameof(Background), source);
                // A null record from the factory skips LoadRecord, and Background is then left
                // unchanged.
                if (Background__record != null)
                    source.LoadRecord(Background__record, __converter, __factory);
            }
            // The plain colour is folded in only when a gradient record exists to receive it.
            if (Background__record != null)
            {
                // The raw BackgroundColor entry is read again rather than taken from the property
                // set above, so a store with no entry falls back to defaults here too.
                var libackgroundColor = __store.GetPropertyObject(nameof(BackgroundColor));
                if (libackgroundColor == null)
                {
                    {
                        // The same two fallbacks as the BackgroundColor block: an IPropertyDefault
                        // value, then the string "#0C000000".
                        if (this is IPropertyDefault __idBackgroundColor && __idBackgroundColor.HasDefaultValue(nameof(BackgroundColor)))
                            libackgroundColor = __idBackgroundColor.GetDefaultValue(nameof(BackgroundColor));
                        else
                            libackgroundColor = "#0C000000";
                    }
                }
                // Only a null IPropertyDefault value can leave this null, and in that case the
                // gradient is kept without merging.
                if (libackgroundColor != null)
                {
                    System.Windows.Media.Color vlibackgroundColor;
                    // A value that is not a Color, such as the default string, is converted to
                    // System.Windows.Media.Color first.
                    if (libackgroundColor is System.Windows.Media.Color valbackgroundColor)
                        vlibackgroundColor = valbackgroundColor;
                    else
                        vlibackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(libackgroundColor);
                    // ApplyLegacy receives the colour and the record, and its return value
                    // replaces the record. Whatever it returns, including null, decides what
                    // Background becomes.
                    Background__record = Analyses.GradientColor.ApplyLegacy(vlibackgroundColor, Background__record);
                }
            }
            // A null record leaves Background with its previous value instead of clearing it.
            if (Background__record != null)
                Background = Background__record;
            // Source strings have no IPropertyDefault tier. An absent entry sets the source to
            // null, which clears any earlier reference.
            var vIsForegroundSource = __store.GetPropertyObject("IsForegroundSource");
            if (vIsForegroundSource != null)
            {
                if (vIsForegroundSource is string valIsForegroundSource)
                    IsForegroundSource = valIsForegroundSource;
                else
                    IsForegroundSource = __converter.ChangeType<string>(vIsForegroundSource);
            }
            else
                IsForegroundSource = null;
            // TextModeSource is read like every other source: a string is taken as is, and
            // anything else is converted to string.
            var vTextModeSource = __store.GetPropertyObject("TextModeSource");
            if (vTextModeSource != null)
            {
                if (vTextModeSource is string valTextModeSource)
                    TextModeSource = valTextModeSource;
                else
                    TextModeSource = __converter.ChangeType<string>(vTextModeSource);
            }
            else
                TextModeSource = null;
            // PaneIdSource follows the same rule.
            var vPaneIdSource = __store.GetPropertyObject("PaneIdSource");
            if (vPaneIdSource != null)
            {
                if (vPaneIdSource is string valPaneIdSource)
                    PaneIdSource = valPaneIdSource;
                else
                    PaneIdSource = __converter.ChangeType<string>(vPaneIdSource);
            }
            else
                PaneIdSource = null;
            var vIsAlternateScaleSource = __store.GetPropertyObject("IsAlternateScaleSource");
            if (vIsAlternateScaleSource != null)
            {
                if (vIsAlternateScaleSource is string valIsAlternateScaleSource)
                    IsAlternateScaleSource = valIsAlternateScaleSource;
                else
                    IsAlternateScaleSource = __converter.ChangeType<string>(vIsAlternateScaleSource);
            }
            else
                IsAlternateScaleSource = null;
            var vOrnamentTypeSource = __store.GetPropertyObject("OrnamentTypeSource");
            if (vOrnamentTypeSource != null)
            {
                if (vOrnamentTypeSource is string valOrnamentTypeSource)
                    OrnamentTypeSource = valOrnamentTypeSource;
                else
                    OrnamentTypeSource = __converter.ChangeType<string>(vOrnamentTypeSource);
            }
            else
                OrnamentTypeSource = null;
            // The four edge sources are read in order Left, Right, Top, Bottom, each set to null
            // when absent.
            var vLeftSource = __store.GetPropertyObject("LeftSource");
            if (vLeftSource != null)
            {
                if (vLeftSource is string valLeftSource)
                    LeftSource = valLeftSource;
                else
                    LeftSource = __converter.ChangeType<string>(vLeftSource);
            }
            else
                LeftSource = null;
            var vRightSource = __store.GetPropertyObject("RightSource");
            if (vRightSource != null)
            {
                if (vRightSource is string valRightSource)
                    RightSource = valRightSource;
                else
                    RightSource = __converter.ChangeType<string>(vRightSource);
            }
            else
                RightSource = null;
            var vTopSource = __store.GetPropertyObject("TopSource");
            if (vTopSource != null)
            {
                if (vTopSource is string valTopSource)
                    TopSource = valTopSource;
                else
                    TopSource = __converter.ChangeType<string>(vTopSource);
            }
            else
                TopSource = null;
            var vBottomSource = __store.GetPropertyObject("BottomSource");
            if (vBottomSource != null)
            {
                if (vBottomSource is string valBottomSource)
                    BottomSource = valBottomSource;
                else
                    BottomSource = __converter.ChangeType<string>(vBottomSource);
            }
            else
                BottomSource = null;
            // PositionSource is read as a string, whatever type the position itself has.
            var vPositionSource = __store.GetPropertyObject("PositionSource");
            if (vPositionSource != null)
            {
                if (vPositionSource is string valPositionSource)
                    PositionSource = valPositionSource;
                else
                    PositionSource = __converter.ChangeType<string>(vPositionSource);
            }
            else
                PositionSource = null;
            var vVerticalOffsetSource = __store.GetPropertyObject("VerticalOffsetSource");
            if (vVerticalOffsetSource != null)
            {
                if (vVerticalOffsetSource is string valVerticalOffsetSource)
                    VerticalOffsetSource = valVerticalOffsetSource;
                else
                    VerticalOffsetSource = __converter.ChangeType<string>(vVerticalOffsetSource);
            }
            else
                VerticalOffsetSource = null;
            var vHorizontalOffsetSource = __store.GetPropertyObject("HorizontalOffsetSource");
            if (vHorizontalOffsetSource != null)
            {
                if (vHorizontalOffsetSource is string valHorizontalOffsetSource)
                    HorizontalOffsetSource = valHorizontalOffsetSource;
                else
                    HorizontalOffsetSource = __converter.ChangeType<string>(vHorizontalOffsetSource);
            }
            else
                HorizontalOffsetSource = null;
            // MarginSource follows the same rule.
            var vMarginSource = __store.GetPropertyObject("MarginSource");
            if (vMarginSource != null)
            {
                if (vMarginSource is string valMarginSource)
                    MarginSource = valMarginSource;
                else
                    MarginSource = __converter.ChangeType<string>(vMarginSource);
            }
            else
                MarginSource = null;
            var vHorizontalFitSource = __store.GetPropertyObject("HorizontalFitSource");
            if (vHorizontalFitSource != null)
            {
                if (vHorizontalFitSource is string valHorizontalFitSource)
                    HorizontalFitSource = valHorizontalFitSource;
                else
                    HorizontalFitSource = __converter.ChangeType<string>(vHorizontalFitSource);
            }
            else
                HorizontalFitSource = null;
            var vVerticalFitSource = __store.GetPropertyObject("VerticalFitSource");
            if (vVerticalFitSource != null)
            {
                if (vVerticalFitSource is string valVerticalFitSource)
                    VerticalFitSource = valVerticalFitSource;
                else
                    VerticalFitSource = __converter.ChangeType<string>(vVerticalFitSource);
            }
            else
                VerticalFitSource = null;
            // BorderColorSource follows VerticalFitSource directly; BackgroundSource is read last,
            // after CircleRadiusSource.
            var vBorderColorSource = __store.GetPropertyObject("BorderColorSource");
            if (vBorderColorSource != null)
            {
                if (vBorderColorSource is string valBorderColorSource)
                    BorderColorSource = valBorderColorSource;
                else
                    BorderColorSource = __converter.ChangeType<string>(vBorderColorSource);
            }
            else
                BorderColorSource = null;
            var vBorderWidthSource = __store.GetPropertyObject("BorderWidthSource");
            if (vBorderWidthSource != null)
            {
                if (vBorderWidthSource is string valBorderWidthSource)
                    BorderWidthSource = valBorderWidthSource;
                else
                    BorderWidthSource = __converter.ChangeType<string>(vBorderWidthSource);
            }
            else
                BorderWidthSource = null;
            var vBorderRoundingSource = __store.GetPropertyObject("BorderRoundingSource");
            if (vBorderRoundingSource != null)
            {
                if (vBorderRoundingSource is string valBorderRoundingSource)
                    BorderRoundingSource = valBorderRoundingSource;
                else
                    BorderRoundingSource = __converter.ChangeType<string>(vBorderRoundingSource);
            }
            else
                BorderRoundingSource = null;
            // TextSource follows the same rule.
            var vTextSource = __store.GetPropertyObject("TextSource");
            if (vTextSource != null)
            {
                if (vTextSource is string valTextSource)
                    TextSource = valTextSource;
                else
                    TextSource = __converter.ChangeType<string>(vTextSource);
            }
            else
                TextSource = null;
            var vHorizontalAlignmentSource = __store.GetPropertyObject("HorizontalAlignmentSource");
            if (vHorizontalAlignmentSource != null)
            {
                if (vHorizontalAlignmentSource is string valHorizontalAlignmentSource)
                    HorizontalAlignmentSource = valHorizontalAlignmentSource;
                else
                    HorizontalAlignmentSource = __converter.ChangeType<string>(vHorizontalAlignmentSource);
            }
            else
                HorizontalAlignmentSource = null;
            var vVerticalAlignmentSource = __store.GetPropertyObject("VerticalAlignmentSource");
            if (vVerticalAlignmentSource != null)
            {
                if (vVerticalAlignmentSource is string valVerticalAlignmentSource)
                    VerticalAlignmentSource = valVerticalAlignmentSource;
                else
                    VerticalAlignmentSource = __converter.ChangeType<string>(vVerticalAlignmentSource);
            }
            else
                VerticalAlignmentSource = null;
            // LineDirectionSource follows the same rule.
            var vLineDirectionSource = __store.GetPropertyObject("LineDirectionSource");
            if (vLineDirectionSource != null)
            {
                if (vLineDirectionSource is string valLineDirectionSource)
                    LineDirectionSource = valLineDirectionSource;
                else
                    LineDirectionSource = __converter.ChangeType<string>(vLineDirectionSource);
            }
            else
                LineDirectionSource = null;
            var vDrawLineArrowheadSource = __store.GetPropertyObject("DrawLineArrowheadSource");
            if (vDrawLineArrowheadSource != null)
            {
                if (vDrawLineArrowheadSource is string valDrawLineArrowheadSource)
                    DrawLineArrowheadSource = valDrawLineArrowheadSource;
                else
                    DrawLineArrowheadSource = __converter.ChangeType<string>(vDrawLineArrowheadSource);
            }
            else
                DrawLineArrowheadSource = null;
            var vUseCustomStyleSource = __store.GetPropertyObject("UseCustomStyleSource");
            if (vUseCustomStyleSource != null)
            {
                if (vUseCustomStyleSource is string valUseCustomStyleSource)
                    UseCustomStyleSource = valUseCustomStyleSource;
                else
                    UseCustomStyleSource = __converter.ChangeType<string>(vUseCustomStyleSource);
            }
            else
                UseCustomStyleSource = null;
            // StateSource follows the same rule.
            var vStateSource = __store.GetPropertyObject("StateSource");
            if (vStateSource != null)
            {
                if (vStateSource is string valStateSource)
                    StateSource = valStateSource;
                else
                    StateSource = __converter.ChangeType<string>(vStateSource);
            }
            else
                StateSource = null;
            var vArrowStyleSource = __store.GetPropertyObject("ArrowStyleSource");
            if (vArrowStyleSource != null)
            {
                if (vArrowStyleSource is string valArrowStyleSource)
                    ArrowStyleSource = valArrowStyleSource;
                else
                    ArrowStyleSource = __converter.ChangeType<string>(vArrowStyleSource);
            }
            else
                ArrowStyleSource = null;
            var vDoubleSidedArrowSource = __store.GetPropertyObject("DoubleSidedArrowSource");
            if (vDoubleSidedArrowSource != null)
            {
                if (vDoubleSidedArrowSource is string valDoubleSidedArrowSource)
                    DoubleSidedArrowSource = valDoubleSidedArrowSource;
                else
                    DoubleSidedArrowSource = __converter.ChangeType<string>(vDoubleSidedArrowSource);
            }
            else
                DoubleSidedArrowSource = null;
            // Both Bezier source strings are read independently; one may be set while the other is
            // null.
            var vBezierLineCurvePoint1Source = __store.GetPropertyObject("BezierLineCurvePoint1Source");
            if (vBezierLineCurvePoint1Source != null)
            {
                if (vBezierLineCurvePoint1Source is string valBezierLineCurvePoint1Source)
                    BezierLineCurvePoint1Source = valBezierLineCurvePoint1Source;
                else
                    BezierLineCurvePoint1Source = __converter.ChangeType<string>(vBezierLineCurvePoint1Source);
            }
            else
                BezierLineCurvePoint1Source = null;
            var vBezierLineCurvePoint2Source = __store.GetPropertyObject("BezierLineCurvePoint2Source");
            if (vBezierLineCurvePoint2Source != null)
            {
                if (vBezierLineCurvePoint2Source is string valBezierLineCurvePoint2Source)
                    BezierLineCurvePoint2Source = valBezierLineCurvePoint2Source;
                else
                    BezierLineCurvePoint2Source = __converter.ChangeType<string>(vBezierLineCurvePoint2Source);
            }
            else
                BezierLineCurvePoint2Source = null;
            var vArrowHeadSizeSource = __store.GetPropertyObject("ArrowHeadSizeSource");
            if (vArrowHeadSizeSource != null)
            {
                if (vArrowHeadSizeSource is string valArrowHeadSizeSource)
                    ArrowHeadSizeSource = valArrowHeadSizeSource;
                else
                    ArrowHeadSizeSource = __converter.ChangeType<string>(vArrowHeadSizeSource);
            }
            else
                ArrowHeadSizeSource = null;
            // CircleRadiusSource follows the same rule.
            var vCircleRadiusSource = __store.GetPropertyObject("CircleRadiusSource");
            if (vCircleRadiusSource != null)
            {
                if (vCircleRadiusSource is string valCircleRadiusSource)
                    CircleRadiusSource = valCircleRadiusSource;
                else
                    CircleRadiusSource = __converter.ChangeType<string>(vCircleRadiusSource);
            }
            else
                CircleRadiusSource = null;
            // BackgroundSource is the last property read. After it, DoneSettingPropertiesFromSet
            // is called, if this object implements IManuscriptPropertiesState, once every value,
            // the nested Background and every source has been set.
            var vBackgroundSource = __store.GetPropertyObject("BackgroundSource");
            if (vBackgroundSource != null)
            {
                if (vBackgroundSource is string valBackgroundSource)
                    BackgroundSource = valBackgroundSource;
                else
                    BackgroundSource = __converter.ChangeType<string>(vBackgroundSource);
            }
            else
                BackgroundSource = null;
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        } // LoadRecordFromStoreGenerated

        /// <summary>Gets or sets the variable source of <see cref="IsForeground"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "IsForeground" })]
        public string IsForegroundSource
        {
            get => m_isForegroundSource;

            // Source setters go through SetProperty, whereas the value properties use
            // UpdateProperty.
            set => SetProperty(ref m_isForegroundSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="TextMode"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "TextMode" })]
        public string TextModeSource
        {
            get => m_textModeSource;

            // TextModeSource targets TextMode, as its VariableTargets entry names it.
            set => SetProperty(ref m_textModeSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="PaneId"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "PaneId" })]
        public string PaneIdSource
        {
            get => m_paneIdSource;

            // PaneIdSource targets PaneId.
            set => SetProperty(ref m_paneIdSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="IsAlternateScale"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "IsAlternateScale" })]
        public string IsAlternateScaleSource
        {
            get => m_isAlternateScaleSource;

            // IsAlternateScaleSource targets IsAlternateScale.
            set => SetProperty(ref m_isAlternateScaleSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="OrnamentType"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "OrnamentType" })]
        public string OrnamentTypeSource
        {
            get => m_ornamentTypeSource;

            // OrnamentTypeSource targets OrnamentType.
            set => SetProperty(ref m_ornamentTypeSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="Left"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Left" })]
        public string LeftSource
        {
            get => m_leftSource;

            // LeftSource targets Left. Setting it stores only the reference; Left changes when
            // ApplyVariablesGenerated and a later load run.
            set => SetProperty(ref m_leftSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="Right"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Right" })]
        public string RightSource
        {
            get => m_rightSource;

            // RightSource targets Right.
            set => SetProperty(ref m_rightSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="Top"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Top" })]
        public string TopSource
        {
            get => m_topSource;

            // TopSource targets Top.
            set => SetProperty(ref m_topSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="Bottom"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Bottom" })]
        public string BottomSource
        {
            get => m_bottomSource;

            // BottomSource targets Bottom.
            set => SetProperty(ref m_bottomSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="Position"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Position" })]
        public string PositionSource
        {
            get => m_positionSource;

            // PositionSource targets Position.
            set => SetProperty(ref m_positionSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="VerticalOffset"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "VerticalOffset" })]
        public string VerticalOffsetSource
        {
            get => m_verticalOffsetSource;

            // VerticalOffsetSource targets VerticalOffset.
            set => SetProperty(ref m_verticalOffsetSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="HorizontalOffset"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "HorizontalOffset" })]
        public string HorizontalOffsetSource
        {
            get => m_horizontalOffsetSource;

            // HorizontalOffsetSource targets HorizontalOffset.
            set => SetProperty(ref m_horizontalOffsetSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="Margin"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Margin" })]
        public string MarginSource
        {
            get => m_marginSource;

            // MarginSource targets Margin.
            set => SetProperty(ref m_marginSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="HorizontalFit"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "HorizontalFit" })]
        public string HorizontalFitSource
        {
            get => m_horizontalFitSource;

            // HorizontalFitSource targets HorizontalFit.
            set => SetProperty(ref m_horizontalFitSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="VerticalFit"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "VerticalFit" })]
        public string VerticalFitSource
        {
            get => m_verticalFitSource;

            // VerticalFitSource targets VerticalFit.
            set => SetProperty(ref m_verticalFitSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="Background"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Background" })]
        public string BackgroundSource
        {
            get => m_backgroundSource;

            // VariableTargets lists only Background, but resolution also writes BackgroundColor
            // from the gradient's start colour.
            set => SetProperty(ref m_backgroundSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="BorderColor"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderColor" })]
        public string BorderColorSource
        {
            get => m_borderColorSource;

            // BorderColorSource targets BorderColor.
            set => SetProperty(ref m_borderColorSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="BorderWidth"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderWidth" })]
        public string BorderWidthSource
        {
            get => m_borderWidthSource;

            // BorderWidthSource targets BorderWidth.
            set => SetProperty(ref m_borderWidthSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="BorderRounding"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BorderRounding" })]
        public string BorderRoundingSource
        {
            get => m_borderRoundingSource;

            // BorderRoundingSource targets BorderRounding.
            set => SetProperty(ref m_borderRoundingSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="Text"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Text" })]
        public string TextSource
        {
            get => m_textSource;

            // TextSource targets Text.
            set => SetProperty(ref m_textSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="HorizontalAlignment"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "HorizontalAlignment" })]
        public string HorizontalAlignmentSource
        {
            get => m_horizontalAlignmentSource;

            // HorizontalAlignmentSource targets HorizontalAlignment.
            set => SetProperty(ref m_horizontalAlignmentSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="VerticalAlignment"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "VerticalAlignment" })]
        public string VerticalAlignmentSource
        {
            get => m_verticalAlignmentSource;

            // VerticalAlignmentSource targets VerticalAlignment.
            set => SetProperty(ref m_verticalAlignmentSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="LineDirection"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "LineDirection" })]
        public string LineDirectionSource
        {
            get => m_lineDirectionSource;

            // LineDirectionSource targets LineDirection.
            set => SetProperty(ref m_lineDirectionSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="DrawLineArrowhead"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DrawLineArrowhead" })]
        public string DrawLineArrowheadSource
        {
            get => m_drawLineArrowheadSource;

            // DrawLineArrowheadSource targets DrawLineArrowhead.
            set => SetProperty(ref m_drawLineArrowheadSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="UseCustomStyle"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomStyle" })]
        public string UseCustomStyleSource
        {
            get => m_useCustomStyleSource;

            // UseCustomStyleSource targets UseCustomStyle.
            set => SetProperty(ref m_useCustomStyleSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="State"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "State" })]
        public string StateSource
        {
            get => m_stateSource;

            // StateSource targets State.
            set => SetProperty(ref m_stateSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="ArrowStyle"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ArrowStyle" })]
        public string ArrowStyleSource
        {
            get => m_arrowStyleSource;

            // ArrowStyleSource targets ArrowStyle.
            set => SetProperty(ref m_arrowStyleSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="DoubleSidedArrow"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "DoubleSidedArrow" })]
        public string DoubleSidedArrowSource
        {
            get => m_doubleSidedArrowSource;

            // DoubleSidedArrowSource targets DoubleSidedArrow.
            set => SetProperty(ref m_doubleSidedArrowSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="BezierLineCurvePoint1"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BezierLineCurvePoint1" })]
        public string BezierLineCurvePoint1Source
        {
            get => m_bezierLineCurvePoint1Source;

            // BezierLineCurvePoint1Source targets the first control point, resolved as
            // Nullable<Point>.
            set => SetProperty(ref m_bezierLineCurvePoint1Source, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="BezierLineCurvePoint2"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "BezierLineCurvePoint2" })]
        public string BezierLineCurvePoint2Source
        {
            get => m_bezierLineCurvePoint2Source;

            // BezierLineCurvePoint2Source targets the second control point.
            set => SetProperty(ref m_bezierLineCurvePoint2Source, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="ArrowHeadSize"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ArrowHeadSize" })]
        public string ArrowHeadSizeSource
        {
            get => m_arrowHeadSizeSource;

            // ArrowHeadSizeSource targets ArrowHeadSize, resolved as an int.
            set => SetProperty(ref m_arrowHeadSizeSource, value);
        }

        /// <summary>Gets or sets the variable source of <see cref="CircleRadius"/>.</summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "CircleRadius" })]
        public string CircleRadiusSource
        {
            get => m_circleRadiusSource;

            // CircleRadiusSource targets CircleRadius, resolved as an int.
            set => SetProperty(ref m_circleRadiusSource, value);
        }
    } // OrnamentProperties
} // ZallaRen.AnalyticsProperties.Analyses.TimeChart

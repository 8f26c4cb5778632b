using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart {
    /// <summary>
    /// Provides the properties of a copyright notice with an optional logotype.
    /// </summary>
    [ManuscriptGenerator()]
    [CLSCompliant(false)]
    public class CopyrightProperties: FontPropertiesBase {
        /// <summary>
        /// Holds the zero value of ChartTitleMode until a load runs; LoadRecordFromStoreGenerated
        /// sets ChartTitleMode.Automatic when neither the store nor an IPropertyDefault supplies a
        /// value.
        /// </summary>
        private ChartTitleMode m_titleMode;
        /// <summary>
        /// Null until set. The attribute on CustomTitle names no default, and the load falls back
        /// to null as well.
        /// </summary>
        private string m_customTitle;
        /// <summary>
        /// Initialised to Right, so a constructed instance already matches the attribute default
        /// and the load fallback for Alignment.
        /// </summary>
        private HorizontalAlignment m_alignment = HorizontalAlignment.Right;
        /// <summary>
        /// Starts at 0.0, the same value the load assigns when the store has no VerticalLogoMargin
        /// entry.
        /// </summary>
        private double m_verticalLogoMargin;
        /// <summary>
        /// Starts at 0.0, the same value the load assigns when the store has no
        /// HorizontalLogoMargin entry.
        /// </summary>
        private double m_horizontalLogoMargin;
        /// <summary>
        /// Initialised to 5.0, which matches both the attribute default and the load fallback for
        /// Distance.
        /// </summary>
        private double m_distance = 5.0;
        /// <summary>
        /// Starts as an empty string rather than null, and the load fallback also gives the empty
        /// string. An IPropertyDefault that reports a null default, or a direct assignment, can
        /// still make Svg null, so readers of Svg should handle both null and empty.
        /// </summary>
        private string m_svg = string.Empty;
        /// <summary>
        /// Backs Title, which has no Source companion and is not read by
        /// LoadRecordFromStoreGenerated. It changes only through its setter or through ApplyTo.
        /// </summary>
        private string m_title;
        /// <summary>
        /// Backs ExpressionContext. Like m_title it is neither loaded from the store nor bound to a
        /// variable, and its property carries JsonIgnore, so it is left out of JSON serialization.
        /// </summary>
        private IExpressionContextData m_expressionContext;
        /// <summary>
        /// Holds the enum's zero value until a load assigns the fallback member named in the
        /// LogotypeMode attribute.
        /// </summary>
        private Analyses.CopyrightLogotypeMode m_logotypeMode;
        /// <summary>
        /// Starts at Dock.Left, the zero value of the WPF Dock enum; the attribute default and the
        /// load fallback for LogotypeAlignmentToText are Dock.Right.
        /// </summary>
        private Dock m_logotypeAlignmentToText;
        /// <summary>
        /// Starts at 0.0, while the attribute default and the load fallback are double.NaN. A
        /// loaded instance with no stored height therefore carries NaN, and any arithmetic on it
        /// yields NaN.
        /// </summary>
        private double m_logotypeHeight;
        /// <summary>
        /// Starts at 0.0; the attribute default and the load fallback for LogotypeMarginToText are
        /// 3.0.
        /// </summary>
        private double m_logotypeMarginToText;
        /// <summary>
        /// Starts at HorizontalAlignment.Left, the enum's zero value; the attribute default and the
        /// load fallback are Right.
        /// </summary>
        private HorizontalAlignment m_logotypeHorizontalAlignment;
        /// <summary>
        /// Starts at VerticalAlignment.Top, the enum's zero value; the attribute default and the
        /// load fallback are Center.
        /// </summary>
        private VerticalAlignment m_logotypeVerticalAlignment;
        /// <summary>
        /// Starts at VerticalAlignment.Top, the enum's zero value; the attribute default and the
        /// load fallback are Center.
        /// </summary>
        private VerticalAlignment m_textVerticalAlignment;
        /// <summary>
        /// False by default, matching the attribute default and the load fallback for
        /// IsInsideChartArea.
        /// </summary>
        private bool m_isInsideChartArea;
        /// <summary>
        /// Holds the enum's zero value until a load assigns LogotypeAnchorPoint.TopLeft.
        /// </summary>
        private LogotypeAnchorPoint m_logotypeAnchorPoint;
        /// <summary>
        /// First of the sixteen Source fields. Each holds a reference that ApplyVariablesGenerated
        /// resolves against the document variables when it starts with Variable followed by a
        /// backslash. A null Source means the value is not driven by a variable.
        /// </summary>
        private string m_titleModeSource;
        private string m_customTitleSource;
        private string m_alignmentSource;
        /// <summary>
        /// Lets a variable supply the SVG text for Svg. A variable value that is not a string is
        /// turned into text by the converter.
        /// </summary>
        private string m_svgSource;
        private string m_logotypeModeSource;
        private string m_logotypeAlignmentToTextSource;
        /// <summary>
        /// The variable named here is read as a double, so a variable that holds text must be
        /// convertible by the IConverter passed to ApplyVariablesGenerated.
        /// </summary>
        private string m_logotypeHeightSource;
        private string m_logotypeMarginToTextSource;
        private string m_logotypeHorizontalAlignmentSource;
        private string m_logotypeVerticalAlignmentSource;
        private string m_textVerticalAlignmentSource;
        /// <summary>
        /// The variable named here is read as a bool before it replaces the stored
        /// IsInsideChartArea value.
        /// </summary>
        private string m_isInsideChartAreaSource;
        private string m_logotypeAnchorPointSource;
        private string m_distanceSource;
        private string m_horizontalLogoMarginSource;
        /// <summary>
        /// Last Source field. Like the others, it is loaded from the store and copied by ApplyTo
        /// only as text; nothing in ApplyTo resolves it against variables.
        /// </summary>
        private string m_verticalLogoMarginSource;

        /// <summary>
        /// Construct a default copyright properties
        /// </summary>
        public CopyrightProperties()
          : base(default(FontWeight), 10.0, null) {
        }

        /// <summary>
        /// Gets or sets the Title
        /// </summary>
        [PresentationProperty()]
        public string Title {
            get {
                // Title is outside the manuscript store; besides this getter, ApplyTo is the only
                // member here that reads it.
                return m_title;
            }
            set {
                // Goes through UpdateProperty on the base. All eighteen value properties here use
                // that helper, while the Source properties use SetProperty.
                UpdateProperty(ref m_title, value);
            }
        }

        /// <summary>
        /// Gets or sets the expression context data.
        /// </summary>
        [PresentationProperty()]
        [JsonIgnore()]
        public IExpressionContextData ExpressionContext {
            get {
                // Returns the stored reference as is; ApplyTo passes this same reference to the
                // target.
                return m_expressionContext;
            }
            set {
                // Can be null. ApplyTo forwards whatever is held here, null included.
                UpdateProperty(ref m_expressionContext, value);
            }
        }

        /// <summary>
        /// Gets or sets the title mode
        /// </summary>
        [ManuscriptProperty("Copyright mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TitleMode {
            get {
                // Reflects the last value set directly, copied by ApplyTo, or loaded from the
                // store, including a value a variable wrote into the store.
                return m_titleMode;
            }
            set {
                // LoadRecordFromStoreGenerated assigns through this setter at most once per load,
                // so whatever UpdateProperty does also runs during loading.
                UpdateProperty(ref m_titleMode, value);
            }
        }

        /// <summary>
        /// Gets or sets the custom title
        /// </summary>
        [ManuscriptProperty("Copyright text")]
        public string CustomTitle {
            get {
                // Read by ApplyTo and filled by the load. The title mode decides whether this text
                // is used, which is not decided in this class.
                return m_customTitle;
            }
            set {
                // Accepts null; the load sets null when neither the store nor a default supplies
                // text.
                UpdateProperty(ref m_customTitle, value);
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the copyright text
        /// </summary>
        [ManuscriptProperty("Copyright text alignment", Default = HorizontalAlignment.Right)]
        public HorizontalAlignment Alignment {
            get {
                // Defaults to Right through the field initializer and through the load fallback.
                return m_alignment;
            }
            set {
                // A variable named by AlignmentSource reaches this property only after its value
                // is written into the store's Alignment entry and the store is loaded.
                UpdateProperty(ref m_alignment, value);
            }
        }

        /// <summary>
        /// The logo as svg content.
        /// </summary>
        [ManuscriptProperty("Svg", Default = "")]
        public string Svg {
            get {
                // May return an empty string, which is the default, or null when a null default or
                // a direct assignment has been applied.
                return m_svg;
            }
            set {
                // Holds SVG text as a plain string; nothing here parses or checks it.
                UpdateProperty(ref m_svg, value);
            }
        }

        /// <summary>
        /// Gets or sets the logotype mode
        /// </summary>
        [ManuscriptProperty("Logotype Mode", Default = CopyrightLogotypeMode.Quanovel)]
        public Analyses.CopyrightLogotypeMode LogotypeMode {
            get {
                // The attribute default and the load fallback name the same enum member.
                return m_logotypeMode;
            }
            set {
                UpdateProperty(ref m_logotypeMode, value);
            }
        }

        /// <summary>
        /// Gets or sets the alignment of text relative to the logotype
        /// </summary>
        [ManuscriptProperty("Logotype Alignment To Text", Default = Dock.Right)]
        public Dock LogotypeAlignmentToText {
            get {
                // The Dock side given here says how text and logotype are arranged relative to
                // each other, per the summary; Dock.Right is the load fallback.
                return m_logotypeAlignmentToText;
            }
            set {
                // Assigned during loads and by ApplyTo like the other value properties.
                UpdateProperty(ref m_logotypeAlignmentToText, value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the logotype.
        /// </summary>
        [ManuscriptProperty("Logotype Height", Default = double.NaN)]
        public double LogotypeHeight {
            get {
                // NaN after a load with no stored height; 0.0 on an instance that has never been
                // loaded.
                return m_logotypeHeight;
            }
            set {
                // Any double is accepted, NaN and negative values included; nothing here checks
                // the range.
                UpdateProperty(ref m_logotypeHeight, value);
            }
        }

        /// <summary>
        /// Gets or sets the gap size between title and logo.
        /// </summary>
        [ManuscriptProperty("Logotype Margin To Text", Default = 3.0)]
        public double LogotypeMarginToText {
            get {
                // 3.0 after a load with no stored value; 0.0 on an instance that has never been
                // loaded.
                return m_logotypeMarginToText;
            }
            set {
                // Any double is accepted; no range check happens here.
                UpdateProperty(ref m_logotypeMarginToText, value);
            }
        }

        /// <summary>
        /// Gets or sets the logotype horizontal alignment.
        /// </summary>
        [ManuscriptProperty("Logotype Horizontal Alignment", Default = HorizontalAlignment.Right)]
        public HorizontalAlignment LogotypeHorizontalAlignment {
            get {
                // Right after a load without a stored value; Left, the enum's zero value, before
                // any load.
                return m_logotypeHorizontalAlignment;
            }
            set {
                // A stored value of another type is converted to HorizontalAlignment during the
                // load.
                UpdateProperty(ref m_logotypeHorizontalAlignment, value);
            }
        }

        /// <summary>
        /// Gets or sets the logotype vertical alignment.
        /// </summary>
        [ManuscriptProperty("Logotype Vertical Alignment", Default = VerticalAlignment.Center)]
        public VerticalAlignment LogotypeVerticalAlignment {
            get {
                // Center after a load without a stored value; Top, the enum's zero value, before
                // any load.
                return m_logotypeVerticalAlignment;
            }
            set {
                // Can be driven by a variable named in LogotypeVerticalAlignmentSource.
                UpdateProperty(ref m_logotypeVerticalAlignment, value);
            }
        }

        /// <summary>
        /// Gets or sets the text vertical alignment.
        /// </summary>
        [ManuscriptProperty("Text Vertical Alignment", Default = VerticalAlignment.Center)]
        public VerticalAlignment TextVerticalAlignment {
            get {
                // Center after a load without a stored value; Top, the enum's zero value, before
                // any load.
                return m_textVerticalAlignment;
            }
            set {
                // Can be driven by a variable named in TextVerticalAlignmentSource.
                UpdateProperty(ref m_textVerticalAlignment, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is inside the chart area.
        /// </summary>
        [ManuscriptProperty("Logotype inside chart area", Default = false)]
        public bool IsInsideChartArea {
            get {
                // False both before a load and after a load with no stored value.
                return m_isInsideChartArea;
            }
            set {
                // A stored non-bool value, such as text, goes through the converter during the
                // load.
                UpdateProperty(ref m_isInsideChartArea, value);
            }
        }

        /// <summary>
        /// Gets or sets the anchor point in the chart area for the logo.
        /// </summary>
        /// <value>The logotype anchor point.</value>
        [ManuscriptProperty("Logotype anchor point inside chart area", Default = LogotypeAnchorPoint.TopLeft)]
        public LogotypeAnchorPoint LogotypeAnchorPoint {
            get {
                // TopLeft after a load without a stored value; the enum's zero value before any
                // load.
                return m_logotypeAnchorPoint;
            }
            set {
                // Can be driven by a variable named in LogotypeAnchorPointSource.
                UpdateProperty(ref m_logotypeAnchorPoint, value);
            }
        }

        /// <summary>
        /// Gets or sets the distance between the logotype and the chart corner.
        /// </summary>
        [ManuscriptProperty("Distance", Default = 5.0)]
        public double Distance {
            get {
                // 5.0 both from the field initializer and from the load fallback.
                return m_distance;
            }
            set {
                // Any double is accepted; nothing here keeps it non-negative.
                UpdateProperty(ref m_distance, value);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal logo margin.
        /// </summary>
        [ManuscriptProperty("Horizontal logo margin", Default = 0.0)]
        public double HorizontalLogoMargin {
            get {
                // 0.0 both before a load and after a load with no stored value.
                return m_horizontalLogoMargin;
            }
            set {
                // Can be driven by a variable named in HorizontalLogoMarginSource.
                UpdateProperty(ref m_horizontalLogoMargin, value);
            }
        }

        /// <summary>
        /// Gets or sets the vertical logo margin.
        /// </summary>
        [ManuscriptProperty("Vertical logo margin", Default = 0.0)]
        public double VerticalLogoMargin {
            get {
                // 0.0 both before a load and after a load with no stored value.
                return m_verticalLogoMargin;
            }
            set {
                // Can be driven by a variable named in VerticalLogoMarginSource.
                UpdateProperty(ref m_verticalLogoMargin, value);
            }
        }
        /// <summary>
        /// Apply the values on the target
        /// </summary>
        /// <param name="target">The target for the copy.</param>
        /// <param name="recordFactory">The record factory to use when supply it needs one (for example PresentationState).</param>
        /// <param name="filter">The filter to use when copying. A property will only be copied if filter(this,propertyName) is true. Or if filter is null.</param>
        /// <exception cref="ArgumentNullException">target is null.</exception>
        public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
            // Checked before base.ApplyTo, so a null target fails with the parameter name and no
            // part of the copy runs.
            if (target == null) {
                throw new ArgumentNullException(nameof(target));
            }
            base.ApplyTo(target, recordFactory, filter);
            if (target is CopyrightProperties copyrightProperties) {
                // The filter is called with this source object and the property name, and a null
                // filter copies everything. Example: with filter (o, n) => n != nameof(Svg), every
                // property here except Svg is copied, and SvgSource is still copied because its
                // name differs. Filtering a value therefore does not filter its Source.
                if (filter == null || filter(this, nameof(Title))) {
                    copyrightProperties.Title = Title;
                }
                if (filter == null || filter(this, nameof(ExpressionContext))) {
                    // The same reference is handed to the target's setter; no copy of the context
                    // object is made here.
                    copyrightProperties.ExpressionContext = ExpressionContext;
                }
                if (filter == null || filter(this, nameof(TitleMode))) {
                    // Enum, double and bool values from here on are copied by value, so later
                    // changes to this object do not show through on the target.
                    copyrightProperties.TitleMode = TitleMode;
                }
                if (filter == null || filter(this, nameof(CustomTitle))) {
                    copyrightProperties.CustomTitle = CustomTitle;
                }
                if (filter == null || filter(this, nameof(Alignment))) {
                    copyrightProperties.Alignment = Alignment;
                }
                if (filter == null || filter(this, nameof(Svg))) {
                    copyrightProperties.Svg = Svg;
                }
                if (filter == null || filter(this, nameof(LogotypeMode))) {
                    copyrightProperties.LogotypeMode = LogotypeMode;
                }
                if (filter == null || filter(this, nameof(LogotypeAlignmentToText))) {
                    copyrightProperties.LogotypeAlignmentToText = LogotypeAlignmentToText;
                }
                if (filter == null || filter(this, nameof(LogotypeHeight))) {
                    // A NaN height is copied as NaN.
                    copyrightProperties.LogotypeHeight = LogotypeHeight;
                }
                if (filter == null || filter(this, nameof(LogotypeMarginToText))) {
                    copyrightProperties.LogotypeMarginToText = LogotypeMarginToText;
                }
                if (filter == null || filter(this, nameof(LogotypeHorizontalAlignment))) {
                    copyrightProperties.LogotypeHorizontalAlignment = LogotypeHorizontalAlignment;
                }
                if (filter == null || filter(this, nameof(LogotypeVerticalAlignment))) {
                    copyrightProperties.LogotypeVerticalAlignment = LogotypeVerticalAlignment;
                }
                if (filter == null || filter(this, nameof(TextVerticalAlignment))) {
                    copyrightProperties.TextVerticalAlignment = TextVerticalAlignment;
                }
                if (filter == null || filter(this, nameof(IsInsideChartArea))) {
                    // Copied independently of LogotypeAnchorPoint and Distance; nothing here ties
                    // the three together.
                    copyrightProperties.IsInsideChartArea = IsInsideChartArea;
                }
                if (filter == null || filter(this, nameof(LogotypeAnchorPoint))) {
                    copyrightProperties.LogotypeAnchorPoint = LogotypeAnchorPoint;
                }
                if (filter == null || filter(this, nameof(Distance))) {
                    copyrightProperties.Distance = Distance;
                }
                if (filter == null || filter(this, nameof(HorizontalLogoMargin))) {
                    copyrightProperties.HorizontalLogoMargin = HorizontalLogoMargin;
                }
                if (filter == null || filter(this, nameof(VerticalLogoMargin))) {
                    copyrightProperties.VerticalLogoMargin = VerticalLogoMargin;
                }
                if (filter == null || filter(this, nameof(TitleModeSource))) {
                    // The sixteen Source strings are copied after the values and only as text.
                    // ApplyTo never resolves them against variables, so the target's values are
                    // exactly the copied ones.
                    copyrightProperties.TitleModeSource = TitleModeSource;
                }
                if (filter == null || filter(this, nameof(CustomTitleSource))) {
                    copyrightProperties.CustomTitleSource = CustomTitleSource;
                }
                if (filter == null || filter(this, nameof(AlignmentSource))) {
                    copyrightProperties.AlignmentSource = AlignmentSource;
                }
                if (filter == null || filter(this, nameof(SvgSource))) {
                    copyrightProperties.SvgSource = SvgSource;
                }
                if (filter == null || filter(this, nameof(LogotypeModeSource))) {
                    copyrightProperties.LogotypeModeSource = LogotypeModeSource;
                }
                if (filter == null || filter(this, nameof(LogotypeAlignmentToTextSource))) {
                    copyrightProperties.LogotypeAlignmentToTextSource = LogotypeAlignmentToTextSource;
                }
                if (filter == null || filter(this, nameof(LogotypeHeightSource))) {
                    copyrightProperties.LogotypeHeightSource = LogotypeHeightSource;
                }
                if (filter == null || filter(this, nameof(LogotypeMarginToTextSource))) {
                    copyrightProperties.LogotypeMarginToTextSource = LogotypeMarginToTextSource;
                }
                if (filter == null || filter(this, nameof(LogotypeHorizontalAlignmentSource))) {
                    copyrightProperties.LogotypeHorizontalAlignmentSource = LogotypeHorizontalAlignmentSource;
                }
                if (filter == null || filter(this, nameof(LogotypeVerticalAlignmentSource))) {
                    copyrightProperties.LogotypeVerticalAlignmentSource = LogotypeVerticalAlignmentSource;
                }
                if (filter == null || filter(this, nameof(TextVerticalAlignmentSource))) {
                    copyrightProperties.TextVerticalAlignmentSource = TextVerticalAlignmentSource;
                }
                if (filter == null || filter(this, nameof(IsInsideChartAreaSource))) {
                    copyrightProperties.IsInsideChartAreaSource = IsInsideChartAreaSource;
                }
                if (filter == null || filter(this, nameof(LogotypeAnchorPointSource))) {
                    copyrightProperties.LogotypeAnchorPointSource = LogotypeAnchorPointSource;
                }
                if (filter == null || filter(this, nameof(DistanceSource))) {
                    copyrightProperties.DistanceSource = DistanceSource;
                }
                if (filter == null || filter(this, nameof(HorizontalLogoMarginSource))) {
                    copyrightProperties.HorizontalLogoMarginSource = HorizontalLogoMarginSource;
                }
                if (filter == null || filter(this, nameof(VerticalLogoMarginSource))) {
                    // Last of the thirty-four filtered copies: Title, ExpressionContext, sixteen
                    // values and sixteen Source strings.
                    copyrightProperties.VerticalLogoMarginSource = VerticalLogoMarginSource;
                }
            }
        }

        static CopyrightProperties() {
            // ApplyVariablesGenerated is private, so registering it with ManuscriptUtilities for
            // this type is how code outside the class reaches it.
            ManuscriptUtilities.RegisterApplyVariables<CopyrightProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// For each of the sixteen value properties, it reads the Source entry from __store; if
        /// that entry names a variable that exists, it converts the variable's value to the
        /// property's type and stores it under the property's name. It reads and writes only store
        /// entries, through GetProperty and StoreProperty, and uses no instance field, which lets
        /// it be static.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
            ManuscriptUtilities.ApplyVariables(typeof(FontPropertiesBase), __store, __variables, __converter);
            {
                // Reads the Source entry from the store as a string, with null as the fallback, so
                // a missing entry skips the whole block.
                var __temp = __store.GetProperty<string>("TitleModeSource", null);
                // Only references that begin with Variable followed by a backslash count as
                // variable links. The match is ordinal and so case-sensitive: a reference starting
                // with lower-case variable and a backslash is skipped, and TitleMode keeps its
                // stored value.
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    // The whole Source string, prefix included, is the dictionary key; a reference
                    // written as Variable, backslash, Mode is looked up in exactly that form, not
                    // as Mode.
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        // A reference to a variable that is not in __variables is cleared in the
                        // store. The stale link is dropped, while the last stored TitleMode stays.
                        __store.StoreProperty("TitleModeSource", null);
                    } else {
                        // Asks the variable for a value of the target type, passing null as the
                        // second argument; what comes back depends on the variable.
                        var __value = __variable.ValueFromField(typeof(ChartTitleMode), null);
                        // A null variable value leaves the stored TitleMode unchanged instead of
                        // clearing it.
                        if (__value != null) {
                            if (!(__value is ChartTitleMode)) {
                                // Values of another type go through the converter. The is test
                                // needs the exact boxed type, so a boxed int 1 does not count as
                                // ChartTitleMode and is converted rather than stored as is.
                                __value = __converter.ChangeType(typeof(ChartTitleMode), __value);
                            }
                            // Writes under the target name TitleMode, not under TitleModeSource;
                            // the Source entry keeps its reference.
                            __store.StoreProperty("TitleMode", __value);
                        }
                    }
                }
            }
            {
                // Same steps for CustomTitle. A variable value that is not a string, a number for
                // example, is turned into text by the converter before it is stored.
                var __temp = __store.GetProperty<string>("CustomTitleSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    // A missing variable clears only CustomTitleSource; every other Source entry
                    // is handled by its own block.
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("CustomTitleSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(string), null);
                        if (__value != null) {
                            if (!(__value is string)) {
                                __value = __converter.ChangeType(typeof(string), __value);
                            }
                            __store.StoreProperty("CustomTitle", __value);
                        }
                    }
                }
            }
            {
                // Same steps for Alignment. The variable's value must end up as a
                // HorizontalAlignment, directly or through the converter.
                var __temp = __store.GetProperty<string>("AlignmentSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("AlignmentSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(HorizontalAlignment), null);
                        if (__value != null) {
                            if (!(__value is HorizontalAlignment)) {
                                __value = __converter.ChangeType(typeof(HorizontalAlignment), __value);
                            }
                            __store.StoreProperty("Alignment", __value);
                        }
                    }
                }
            }
            {
                // Same steps for Svg, so a variable can supply the whole SVG text of the logotype.
                var __temp = __store.GetProperty<string>("SvgSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("SvgSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(string), null);
                        // A null value leaves the stored Svg as it was, so the logotype does not
                        // become empty when the variable has no value.
                        if (__value != null) {
                            if (!(__value is string)) {
                                __value = __converter.ChangeType(typeof(string), __value);
                            }
                            __store.StoreProperty("Svg", __value);
                        }
                    }
                }
            }
            {
                var __temp = __store.GetProperty<string>("LogotypeModeSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("LogotypeModeSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(Analyses.CopyrightLogotypeMode), null);
                        if (__value != null) {
                            if (!(__value is Analyses.CopyrightLogotypeMode)) {
                                __value = __converter.ChangeType(typeof(Analyses.CopyrightLogotypeMode), __value);
                            }
                            __store.StoreProperty("LogotypeMode", __value);
                        }
                    }
                }
            }
            {
                // Same steps for LogotypeAlignmentToText, converting to the WPF Dock enum when
                // needed.
                var __temp = __store.GetProperty<string>("LogotypeAlignmentToTextSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("LogotypeAlignmentToTextSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(Dock), null);
                        if (__value != null) {
                            if (!(__value is Dock)) {
                                __value = __converter.ChangeType(typeof(Dock), __value);
                            }
                            __store.StoreProperty("LogotypeAlignmentToText", __value);
                        }
                    }
                }
            }
            {
                // Same steps for LogotypeHeight. A variable that holds text such as 12 reaches the
                // store as a double only if the converter can turn that text into one.
                var __temp = __store.GetProperty<string>("LogotypeHeightSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("LogotypeHeightSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(double), null);
                        if (__value != null) {
                            // A boxed int or float fails the is double test and is converted; only
                            // an already boxed double is stored as it is.
                            if (!(__value is double)) {
                                __value = __converter.ChangeType(typeof(double), __value);
                            }
                            __store.StoreProperty("LogotypeHeight", __value);
                        }
                    }
                }
            }
            {
                // Same steps for LogotypeMarginToText, read as a double.
                var __temp = __store.GetProperty<string>("LogotypeMarginToTextSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("LogotypeMarginToTextSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(double), null);
                        if (__value != null) {
                            if (!(__value is double)) {
                                __value = __converter.ChangeType(typeof(double), __value);
                            }
                            __store.StoreProperty("LogotypeMarginToText", __value);
                        }
                    }
                }
            }
            {
                // Same steps for LogotypeHorizontalAlignment, read as a HorizontalAlignment.
                var __temp = __store.GetProperty<string>("LogotypeHorizontalAlignmentSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("LogotypeHorizontalAlignmentSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(HorizontalAlignment), null);
                        if (__value != null) {
                            if (!(__value is HorizontalAlignment)) {
                                __value = __converter.ChangeType(typeof(HorizontalAlignment), __value);
                            }
                            __store.StoreProperty("LogotypeHorizontalAlignment", __value);
                        }
                    }
                }
            }
            {
                // Same steps for LogotypeVerticalAlignment, read as a VerticalAlignment.
                var __temp = __store.GetProperty<string>("LogotypeVerticalAlignmentSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("LogotypeVerticalAlignmentSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(VerticalAlignment), null);
                        if (__value != null) {
                            if (!(__value is VerticalAlignment)) {
                                __value = __converter.ChangeType(typeof(VerticalAlignment), __value);
                            }
                            __store.StoreProperty("LogotypeVerticalAlignment", __value);
                        }
                    }
                }
            }
            {
                // Same steps for TextVerticalAlignment, which shares its VerticalAlignment type
                // with the logotype block above but has its own Source.
                var __temp = __store.GetProperty<string>("TextVerticalAlignmentSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("TextVerticalAlignmentSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(VerticalAlignment), null);
                        if (__value != null) {
                            if (!(__value is VerticalAlignment)) {
                                __value = __converter.ChangeType(typeof(VerticalAlignment), __value);
                            }
                            __store.StoreProperty("TextVerticalAlignment", __value);
                        }
                    }
                }
            }
            {
                // Same steps for IsInsideChartArea. A value that is not a bool, such as text, goes
                // through the converter.
                var __temp = __store.GetProperty<string>("IsInsideChartAreaSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("IsInsideChartAreaSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(bool), null);
                        if (__value != null) {
                            if (!(__value is bool)) {
                                __value = __converter.ChangeType(typeof(bool), __value);
                            }
                            __store.StoreProperty("IsInsideChartArea", __value);
                        }
                    }
                }
            }
            {
                // Same steps for LogotypeAnchorPoint, converting to that enum when needed.
                var __temp = __store.GetProperty<string>("LogotypeAnchorPointSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("LogotypeAnchorPointSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(LogotypeAnchorPoint), null);
                        if (__value != null) {
                            if (!(__value is LogotypeAnchorPoint)) {
                                __value = __converter.ChangeType(typeof(LogotypeAnchorPoint), __value);
                            }
                            __store.StoreProperty("LogotypeAnchorPoint", __value);
                        }
                    }
                }
            }
            {
                // Same steps for Distance, read as a double.
                var __temp = __store.GetProperty<string>("DistanceSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("DistanceSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(double), null);
                        if (__value != null) {
                            if (!(__value is double)) {
                                __value = __converter.ChangeType(typeof(double), __value);
                            }
                            __store.StoreProperty("Distance", __value);
                        }
                    }
                }
            }
            {
                // Same steps for HorizontalLogoMargin, read as a double.
                var __temp = __store.GetProperty<string>("HorizontalLogoMarginSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("HorizontalLogoMarginSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(double), null);
                        if (__value != null) {
                            if (!(__value is double)) {
                                __value = __converter.ChangeType(typeof(double), __value);
                            }
                            __store.StoreProperty("HorizontalLogoMargin", __value);
                        }
                    }
                }
            }
            {
                // Last block, for VerticalLogoMargin. Title and ExpressionContext have no Source
                // entries, so variables never reach them through this method.
                var __temp = __store.GetProperty<string>("VerticalLogoMarginSource", null);
                if (__temp != null && __temp.StartsWith("Variable\\", StringComparison.Ordinal)) {
                    if (!__variables.TryGetValue(__temp, out var __variable)) {
                        __store.StoreProperty("VerticalLogoMarginSource", null);
                    } else {
                        var __value = __variable.ValueFromField(typeof(double), null);
                        if (__value != null) {
                            if (!(__value is double)) {
                                __value = __converter.ChangeType(typeof(double), __value);
                            }
                            __store.StoreProperty("VerticalLogoMargin", __value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the data needed from the store, used when a instance is constructed from values for example
        /// from the properties object. The RecordFactory is also used in some cases to convert the Store data into arrays.
        /// </summary>
        /// <param name="__store">The store that contain the values for this object</param>
        /// <param name="__converter">The converter to use if the values in the store is the wrong type.</param>
        /// <param name="__factory">The record factory.</param>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
            // The base loads first. Then each of the sixteen value properties is set from the
            // store entry of the same name, converting when the stored object has another type. A
            // missing entry falls back to an IPropertyDefault default when this object offers one,
            // and otherwise to a fixed value equal to the property's attribute default. The
            // sixteen Source strings follow, and the state hook runs last.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                // GetPropertyObject returns the raw stored object; null sends the code to the
                // default branches.
                var __temp = __store.GetPropertyObject("TitleMode");
                if (__temp != null) {
                    if (__temp is ChartTitleMode __cast) {
                        TitleMode = __cast;
                    } else {
                        // A stored value of another type, such as a boxed int or text, is changed
                        // into ChartTitleMode by the converter.
                        TitleMode = __converter.ChangeType<ChartTitleMode>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("TitleMode")) {
                    // Reached only when the store has no TitleMode entry. The is test checks at
                    // run time whether this object supplies per-property defaults.
                    var __default = __hasDefault.GetDefaultValue("TitleMode");
                    if (__default is ChartTitleMode __cast) {
                        TitleMode = __cast;
                    } else if (__default != null) {
                        // A non-null default of another type is converted. A null default matches
                        // neither branch, so TitleMode keeps the value it had before the load; for
                        // a new instance that is the enum's zero value.
                        TitleMode = __converter.ChangeType<ChartTitleMode>(__default);
                    }
                } else {
                    // Used when no default source exists; it repeats the attribute default.
                    TitleMode = ChartTitleMode.Automatic;
                }
            }
            {
                // Strings follow the same pattern as the enums, except that a null default is
                // assigned instead of skipped.
                var __temp = __store.GetPropertyObject("CustomTitle");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        CustomTitle = __cast;
                    } else {
                        // A stored non-string value, a number for example, is turned into text by
                        // the converter.
                        CustomTitle = __converter.ChangeType<string>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("CustomTitle")) {
                    var __default = __hasDefault.GetDefaultValue("CustomTitle");
                    if (__default is string __cast) {
                        CustomTitle = __cast;
                    } else if (__default != null) {
                        CustomTitle = __converter.ChangeType<string>(__default);
                    } else {
                        // For strings a null default is written through as null, unlike the
                        // value-type blocks, where a null default changes nothing.
                        CustomTitle = null;
                    }
                } else {
                    // No attribute default exists for CustomTitle, so the fallback is null.
                    CustomTitle = null;
                }
            }
            {
                var __temp = __store.GetPropertyObject("Alignment");
                if (__temp != null) {
                    if (__temp is HorizontalAlignment __cast) {
                        Alignment = __cast;
                    } else {
                        Alignment = __converter.ChangeType<HorizontalAlignment>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("Alignment")) {
                    var __default = __hasDefault.GetDefaultValue("Alignment");
                    if (__default is HorizontalAlignment __cast) {
                        Alignment = __cast;
                    } else if (__default != null) {
                        Alignment = __converter.ChangeType<HorizontalAlignment>(__default);
                    }
                } else {
                    Alignment = HorizontalAlignment.Right;
                }
            }
            {
                // Loads the SVG text; the stored object is used as is when it is already a string.
                var __temp = __store.GetPropertyObject("Svg");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        Svg = __cast;
                    } else {
                        Svg = __converter.ChangeType<string>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("Svg")) {
                    var __default = __hasDefault.GetDefaultValue("Svg");
                    if (__default is string __cast) {
                        Svg = __cast;
                    } else if (__default != null) {
                        Svg = __converter.ChangeType<string>(__default);
                    } else {
                        // A null default sets Svg to null here, even though the fallback below and
                        // the field initializer both use the empty string.
                        Svg = null;
                    }
                } else {
                    // The same empty string as the field initializer and the attribute default.
                    Svg = "";
                }
            }
            {
                // A stored enum of the right type is used directly; anything else goes through the
                // converter.
                var __temp = __store.GetPropertyObject("LogotypeMode");
                if (__temp != null) {
                    if (__temp is Analyses.CopyrightLogotypeMode __cast) {
                        LogotypeMode = __cast;
                    } else {
                        LogotypeMode = __converter.ChangeType<Analyses.CopyrightLogotypeMode>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("LogotypeMode")) {
                    var __default = __hasDefault.GetDefaultValue("LogotypeMode");
                    if (__default is Analyses.CopyrightLogotypeMode __cast) {
                        LogotypeMode = __cast;
                    } else if (__default != null) {
                        LogotypeMode = __converter.ChangeType<Analyses.CopyrightLogotypeMode>(__default);
                    }
                } else {
                    LogotypeMode = CopyrightLogotypeMode.Quanovel;
                }
            }
            {
                // Dock values stored as other types, such as text, are converted.
                var __temp = __store.GetPropertyObject("LogotypeAlignmentToText");
                if (__temp != null) {
                    if (__temp is Dock __cast) {
                        LogotypeAlignmentToText = __cast;
                    } else {
                        LogotypeAlignmentToText = __converter.ChangeType<Dock>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("LogotypeAlignmentToText")) {
                    var __default = __hasDefault.GetDefaultValue("LogotypeAlignmentToText");
                    if (__default is Dock __cast) {
                        LogotypeAlignmentToText = __cast;
                    } else if (__default != null) {
                        LogotypeAlignmentToText = __converter.ChangeType<Dock>(__default);
                    }
                } else {
                    // Dock.Right repeats the attribute default, not the field's zero value
                    // Dock.Left.
                    LogotypeAlignmentToText = Dock.Right;
                }
            }
            {
                // A boxed double is used directly. Example: a stored boxed int 12 fails the double
                // pattern and is converted to 12.0.
                var __temp = __store.GetPropertyObject("LogotypeHeight");
                if (__temp != null) {
                    if (__temp is double __cast) {
                        LogotypeHeight = __cast;
                    } else {
                        LogotypeHeight = __converter.ChangeType<double>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("LogotypeHeight")) {
                    var __default = __hasDefault.GetDefaultValue("LogotypeHeight");
                    if (__default is double __cast) {
                        LogotypeHeight = __cast;
                    } else if (__default != null) {
                        // A null default leaves LogotypeHeight as it was before the load.
                        LogotypeHeight = __converter.ChangeType<double>(__default);
                    }
                } else {
                    // NaN is the fallback, matching the attribute default.
                    LogotypeHeight = double.NaN;
                }
            }
            {
                // Same pattern for LogotypeMarginToText.
                var __temp = __store.GetPropertyObject("LogotypeMarginToText");
                if (__temp != null) {
                    if (__temp is double __cast) {
                        LogotypeMarginToText = __cast;
                    } else {
                        LogotypeMarginToText = __converter.ChangeType<double>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("LogotypeMarginToText")) {
                    var __default = __hasDefault.GetDefaultValue("LogotypeMarginToText");
                    if (__default is double __cast) {
                        LogotypeMarginToText = __cast;
                    } else if (__default != null) {
                        LogotypeMarginToText = __converter.ChangeType<double>(__default);
                    }
                } else {
                    // 3.0 repeats the attribute default; the field itself starts at 0.0.
                    LogotypeMarginToText = 3.0;
                }
            }
            {
                // Same pattern for LogotypeHorizontalAlignment.
                var __temp = __store.GetPropertyObject("LogotypeHorizontalAlignment");
                if (__temp != null) {
                    if (__temp is HorizontalAlignment __cast) {
                        LogotypeHorizontalAlignment = __cast;
                    } else {
                        LogotypeHorizontalAlignment = __converter.ChangeType<HorizontalAlignment>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("LogotypeHorizontalAlignment")) {
                    var __default = __hasDefault.GetDefaultValue("LogotypeHorizontalAlignment");
                    if (__default is HorizontalAlignment __cast) {
                        LogotypeHorizontalAlignment = __cast;
                    } else if (__default != null) {
                        LogotypeHorizontalAlignment = __converter.ChangeType<HorizontalAlignment>(__default);
                    }
                } else {
                    // Right repeats the attribute default, not the field's zero value Left.
                    LogotypeHorizontalAlignment = HorizontalAlignment.Right;
                }
            }
            {
                // Same pattern for LogotypeVerticalAlignment.
                var __temp = __store.GetPropertyObject("LogotypeVerticalAlignment");
                if (__temp != null) {
                    if (__temp is VerticalAlignment __cast) {
                        LogotypeVerticalAlignment = __cast;
                    } else {
                        LogotypeVerticalAlignment = __converter.ChangeType<VerticalAlignment>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("LogotypeVerticalAlignment")) {
                    var __default = __hasDefault.GetDefaultValue("LogotypeVerticalAlignment");
                    if (__default is VerticalAlignment __cast) {
                        LogotypeVerticalAlignment = __cast;
                    } else if (__default != null) {
                        LogotypeVerticalAlignment = __converter.ChangeType<VerticalAlignment>(__default);
                    }
                } else {
                    // Center repeats the attribute default, not the field's zero value Top.
                    LogotypeVerticalAlignment = VerticalAlignment.Center;
                }
            }
            {
                // Same pattern for TextVerticalAlignment.
                var __temp = __store.GetPropertyObject("TextVerticalAlignment");
                if (__temp != null) {
                    if (__temp is VerticalAlignment __cast) {
                        TextVerticalAlignment = __cast;
                    } else {
                        TextVerticalAlignment = __converter.ChangeType<VerticalAlignment>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("TextVerticalAlignment")) {
                    var __default = __hasDefault.GetDefaultValue("TextVerticalAlignment");
                    if (__default is VerticalAlignment __cast) {
                        TextVerticalAlignment = __cast;
                    } else if (__default != null) {
                        TextVerticalAlignment = __converter.ChangeType<VerticalAlignment>(__default);
                    }
                } else {
                    // Center repeats the attribute default, not the field's zero value Top.
                    TextVerticalAlignment = VerticalAlignment.Center;
                }
            }
            {
                // A boxed bool is used directly.
                var __temp = __store.GetPropertyObject("IsInsideChartArea");
                if (__temp != null) {
                    if (__temp is bool __cast) {
                        IsInsideChartArea = __cast;
                    } else {
                        // Any other stored object, text for example, goes through the converter;
                        // whether the conversion succeeds depends on the converter.
                        IsInsideChartArea = __converter.ChangeType<bool>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("IsInsideChartArea")) {
                    var __default = __hasDefault.GetDefaultValue("IsInsideChartArea");
                    if (__default is bool __cast) {
                        IsInsideChartArea = __cast;
                    } else if (__default != null) {
                        IsInsideChartArea = __converter.ChangeType<bool>(__default);
                    }
                } else {
                    IsInsideChartArea = false;
                }
            }
            {
                // Same pattern for LogotypeAnchorPoint.
                var __temp = __store.GetPropertyObject("LogotypeAnchorPoint");
                if (__temp != null) {
                    if (__temp is LogotypeAnchorPoint __cast) {
                        LogotypeAnchorPoint = __cast;
                    } else {
                        LogotypeAnchorPoint = __converter.ChangeType<LogotypeAnchorPoint>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("LogotypeAnchorPoint")) {
                    var __default = __hasDefault.GetDefaultValue("LogotypeAnchorPoint");
                    if (__default is LogotypeAnchorPoint __cast) {
                        LogotypeAnchorPoint = __cast;
                    } else if (__default != null) {
                        LogotypeAnchorPoint = __converter.ChangeType<LogotypeAnchorPoint>(__default);
                    }
                } else {
                    // TopLeft repeats the attribute default.
                    LogotypeAnchorPoint = LogotypeAnchorPoint.TopLeft;
                }
            }
            {
                // Same pattern for Distance.
                var __temp = __store.GetPropertyObject("Distance");
                if (__temp != null) {
                    if (__temp is double __cast) {
                        Distance = __cast;
                    } else {
                        // Example: a stored boxed int 7 is not a boxed double, so it reaches this
                        // line and comes back as 7.0 if the converter handles int.
                        Distance = __converter.ChangeType<double>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("Distance")) {
                    var __default = __hasDefault.GetDefaultValue("Distance");
                    if (__default is double __cast) {
                        Distance = __cast;
                    } else if (__default != null) {
                        Distance = __converter.ChangeType<double>(__default);
                    }
                } else {
                    // 5.0 matches the field initializer and the attribute default.
                    Distance = 5.0;
                }
            }
            {
                // Same pattern for HorizontalLogoMargin.
                var __temp = __store.GetPropertyObject("HorizontalLogoMargin");
                if (__temp != null) {
                    if (__temp is double __cast) {
                        HorizontalLogoMargin = __cast;
                    } else {
                        HorizontalLogoMargin = __converter.ChangeType<double>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("HorizontalLogoMargin")) {
                    var __default = __hasDefault.GetDefaultValue("HorizontalLogoMargin");
                    if (__default is double __cast) {
                        HorizontalLogoMargin = __cast;
                    } else if (__default != null) {
                        HorizontalLogoMargin = __converter.ChangeType<double>(__default);
                    }
                } else {
                    // 0.0 matches the field's initial value.
                    HorizontalLogoMargin = 0.0;
                }
            }
            {
                // Last value block; VerticalLogoMargin follows the same pattern.
                var __temp = __store.GetPropertyObject("VerticalLogoMargin");
                if (__temp != null) {
                    if (__temp is double __cast) {
                        VerticalLogoMargin = __cast;
                    } else {
                        VerticalLogoMargin = __converter.ChangeType<double>(__temp);
                    }
                } else if (this is IPropertyDefault __hasDefault && __hasDefault.HasDefaultValue("VerticalLogoMargin")) {
                    var __default = __hasDefault.GetDefaultValue("VerticalLogoMargin");
                    if (__default is double __cast) {
                        VerticalLogoMargin = __cast;
                    } else if (__default != null) {
                        VerticalLogoMargin = __converter.ChangeType<double>(__default);
                    }
                } else {
                    // 0.0 matches the field's initial value.
                    VerticalLogoMargin = 0.0;
                }
            }
            {
                // Source strings skip the IPropertyDefault step. A missing entry sets the Source
                // to null, which leaves that property without a variable link.
                var __temp = __store.GetPropertyObject("TitleModeSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        TitleModeSource = __cast;
                    } else {
                        // A stored object that is not a string is turned into one by the
                        // converter.
                        TitleModeSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    // Null here means ApplyVariablesGenerated will skip TitleMode.
                    TitleModeSource = null;
                }
            }
            {
                // Same pattern for CustomTitleSource.
                var __temp = __store.GetPropertyObject("CustomTitleSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        CustomTitleSource = __cast;
                    } else {
                        CustomTitleSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    CustomTitleSource = null;
                }
            }
            {
                // Same pattern for AlignmentSource.
                var __temp = __store.GetPropertyObject("AlignmentSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        AlignmentSource = __cast;
                    } else {
                        AlignmentSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    AlignmentSource = null;
                }
            }
            {
                // Same pattern for SvgSource.
                var __temp = __store.GetPropertyObject("SvgSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        SvgSource = __cast;
                    } else {
                        SvgSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    SvgSource = null;
                }
            }
            {
                // Same pattern for LogotypeModeSource.
                var __temp = __store.GetPropertyObject("LogotypeModeSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        LogotypeModeSource = __cast;
                    } else {
                        LogotypeModeSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    LogotypeModeSource = null;
                }
            }
            {
                // Same pattern for LogotypeAlignmentToTextSource.
                var __temp = __store.GetPropertyObject("LogotypeAlignmentToTextSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        LogotypeAlignmentToTextSource = __cast;
                    } else {
                        LogotypeAlignmentToTextSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    LogotypeAlignmentToTextSource = null;
                }
            }
            {
                // Same pattern for LogotypeHeightSource.
                var __temp = __store.GetPropertyObject("LogotypeHeightSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        LogotypeHeightSource = __cast;
                    } else {
                        LogotypeHeightSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    LogotypeHeightSource = null;
                }
            }
            {
                // Same pattern for LogotypeMarginToTextSource.
                var __temp = __store.GetPropertyObject("LogotypeMarginToTextSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        LogotypeMarginToTextSource = __cast;
                    } else {
                        LogotypeMarginToTextSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    LogotypeMarginToTextSource = null;
                }
            }
            {
                // Same pattern for LogotypeHorizontalAlignmentSource.
                var __temp = __store.GetPropertyObject("LogotypeHorizontalAlignmentSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        LogotypeHorizontalAlignmentSource = __cast;
                    } else {
                        LogotypeHorizontalAlignmentSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    LogotypeHorizontalAlignmentSource = null;
                }
            }
            {
                // Same pattern for LogotypeVerticalAlignmentSource.
                var __temp = __store.GetPropertyObject("LogotypeVerticalAlignmentSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        LogotypeVerticalAlignmentSource = __cast;
                    } else {
                        LogotypeVerticalAlignmentSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    LogotypeVerticalAlignmentSource = null;
                }
            }
            {
                // Same pattern for TextVerticalAlignmentSource.
                var __temp = __store.GetPropertyObject("TextVerticalAlignmentSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        TextVerticalAlignmentSource = __cast;
                    } else {
                        TextVerticalAlignmentSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    TextVerticalAlignmentSource = null;
                }
            }
            {
                // Same pattern for IsInsideChartAreaSource.
                var __temp = __store.GetPropertyObject("IsInsideChartAreaSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        IsInsideChartAreaSource = __cast;
                    } else {
                        IsInsideChartAreaSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    IsInsideChartAreaSource = null;
                }
            }
            {
                // Same pattern for LogotypeAnchorPointSource.
                var __temp = __store.GetPropertyObject("LogotypeAnchorPointSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        LogotypeAnchorPointSource = __cast;
                    } else {
                        LogotypeAnchorPointSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    LogotypeAnchorPointSource = null;
                }
            }
            {
                // Same pattern for DistanceSource.
                var __temp = __store.GetPropertyObject("DistanceSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        DistanceSource = __cast;
                    } else {
                        DistanceSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    DistanceSource = null;
                }
            }
            {
                // Same pattern for HorizontalLogoMarginSource.
                var __temp = __store.GetPropertyObject("HorizontalLogoMarginSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        HorizontalLogoMarginSource = __cast;
                    } else {
                        HorizontalLogoMarginSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    HorizontalLogoMarginSource = null;
                }
            }
            {
                // Last Source block. After it, DoneSettingPropertiesFromSet is called when this
                // object implements IManuscriptPropertiesState, so that hook runs after every
                // value and Source here has been assigned.
                var __temp = __store.GetPropertyObject("VerticalLogoMarginSource");
                if (__temp != null) {
                    if (__temp is string __cast) {
                        VerticalLogoMarginSource = __cast;
                    } else {
                        VerticalLogoMarginSource = __converter.ChangeType<string>(__temp);
                    }
                } else {
                    VerticalLogoMarginSource = null;
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// Gets or sets the title mode source
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "TitleMode"})]
        public string TitleModeSource {
            get {
                // Returns the raw reference text; resolving it against variables happens in the
                // store, in ApplyVariablesGenerated.
                return m_titleModeSource;
            }
            set {
                // Source properties go through SetProperty, while the values use UpdateProperty.
                SetProperty(ref m_titleModeSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the custom title source
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "CustomTitle"})]
        public string CustomTitleSource {
            get {
                // Null unless the store or a direct assignment supplied a reference.
                return m_customTitleSource;
            }
            set {
                // The link to CustomTitle appears in VariableTargets and as string literals in
                // both store methods, so a rename must update each place.
                SetProperty(ref m_customTitleSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the alignment source
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "Alignment"})]
        public string AlignmentSource {
            get {
                return m_alignmentSource;
            }
            set {
                // Points Alignment at a variable through the Alignment entry of the store.
                SetProperty(ref m_alignmentSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the logo source
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "Svg"})]
        public string SvgSource {
            get {
                return m_svgSource;
            }
            set {
                // Points Svg at a variable through the Svg entry of the store.
                SetProperty(ref m_svgSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the logotype mode source
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "LogotypeMode"})]
        public string LogotypeModeSource {
            get {
                return m_logotypeModeSource;
            }
            set {
                // Points LogotypeMode at a variable through the LogotypeMode entry of the store.
                SetProperty(ref m_logotypeModeSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the alignment of text relative to the logotype source
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "LogotypeAlignmentToText"})]
        public string LogotypeAlignmentToTextSource {
            get {
                return m_logotypeAlignmentToTextSource;
            }
            set {
                // Points LogotypeAlignmentToText at a variable through that entry of the store.
                SetProperty(ref m_logotypeAlignmentToTextSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the height source of the logotype.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "LogotypeHeight"})]
        public string LogotypeHeightSource {
            get {
                return m_logotypeHeightSource;
            }
            set {
                // Points LogotypeHeight at a variable through that entry of the store.
                SetProperty(ref m_logotypeHeightSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the gap size source between title and logo.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "LogotypeMarginToText"})]
        public string LogotypeMarginToTextSource {
            get {
                return m_logotypeMarginToTextSource;
            }
            set {
                // Points LogotypeMarginToText at a variable through that entry of the store.
                SetProperty(ref m_logotypeMarginToTextSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the logotype horizontal alignment source.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "LogotypeHorizontalAlignment"})]
        public string LogotypeHorizontalAlignmentSource {
            get {
                return m_logotypeHorizontalAlignmentSource;
            }
            set {
                // Points LogotypeHorizontalAlignment at a variable through that entry of the
                // store.
                SetProperty(ref m_logotypeHorizontalAlignmentSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the logotype vertical alignment source.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "LogotypeVerticalAlignment"})]
        public string LogotypeVerticalAlignmentSource {
            get {
                return m_logotypeVerticalAlignmentSource;
            }
            set {
                // Points LogotypeVerticalAlignment at a variable through that entry of the store.
                SetProperty(ref m_logotypeVerticalAlignmentSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the text vertical alignment source.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "TextVerticalAlignment"})]
        public string TextVerticalAlignmentSource {
            get {
                return m_textVerticalAlignmentSource;
            }
            set {
                // Points TextVerticalAlignment at a variable through that entry of the store.
                SetProperty(ref m_textVerticalAlignmentSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the source of the value indicating whether this instance is inside the chart area.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "IsInsideChartArea"})]
        public string IsInsideChartAreaSource {
            get {
                return m_isInsideChartAreaSource;
            }
            set {
                // Points IsInsideChartArea at a variable through that entry of the store.
                SetProperty(ref m_isInsideChartAreaSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the anchor point source in the chart area for the logo.
        /// </summary>
        /// <value>The logotype anchor point source.</value>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "LogotypeAnchorPoint"})]
        public string LogotypeAnchorPointSource {
            get {
                return m_logotypeAnchorPointSource;
            }
            set {
                // Points LogotypeAnchorPoint at a variable through that entry of the store.
                SetProperty(ref m_logotypeAnchorPointSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the distance source between the logotype and the chart corner.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "Distance"})]
        public string DistanceSource {
            get {
                return m_distanceSource;
            }
            set {
                // Points Distance at a variable through that entry of the store.
                SetProperty(ref m_distanceSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal logo margin source.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "HorizontalLogoMargin"})]
        public string HorizontalLogoMarginSource {
            get {
                return m_horizontalLogoMarginSource;
            }
            set {
                // Points HorizontalLogoMargin at a variable through that entry of the store.
                SetProperty(ref m_horizontalLogoMarginSource, value);
            }
        }

        /// <summary>
        /// Gets or sets the vertical logo margin source.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] {
            "VerticalLogoMargin"})]
        public string VerticalLogoMarginSource {
            get {
                return m_verticalLogoMarginSource;
            }
            set {
                // Points VerticalLogoMargin at a variable. As with every Source, a reference
                // without the Variable prefix and backslash is kept as text but ignored by
                // ApplyVariablesGenerated.
                SetProperty(ref m_verticalLogoMarginSource, value);
            }
        }
    }
}

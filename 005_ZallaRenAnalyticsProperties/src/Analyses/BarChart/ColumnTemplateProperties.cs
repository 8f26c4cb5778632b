using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    /// <summary>
    ///     Defines the properties that are used to represent the view properties of a <see cref="BarChartColumn" />.
    /// </summary>
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class ColumnTemplateProperties : PropertyChangedBase, IPropertyDefault, IGeneratedApplyProperties<ColumnTemplateProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        ///     Identifies if the column type.
        /// </summary>
        public ColumnType? TemplateColumnType { get; }
        
        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="ColumnTemplateProperties"/> class..
        /// </summary>
        public ColumnTemplateProperties()
            : this(new AxisProperties(), new ColumnHeaderProperties(true), new ColumnHeaderProperties(false),
                new FontProperties())
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ColumnTemplateProperties"/> class..
        /// </summary>
        public ColumnTemplateProperties(ColumnType templateColumnType) : this()
        {
            // This is the only place TemplateColumnType is set. The parameterless constructor
            // leaves it null, which turns off all IPropertyDefault overrides.
            TemplateColumnType = templateColumnType;
        }
        
        /// <summary>
        ///     Initializes a new instance of the <see cref="ColumnTemplateProperties" /> class.
        /// </summary>
        /// <remarks>
        ///     This constructor will make a shallow clone of the properties
        /// </remarks>
        protected ColumnTemplateProperties(AxisProperties axisTemplate, ColumnHeaderProperties header, ColumnHeaderProperties footer, FontProperties cellFont)
        {
            // The passed instances are stored as they are, so a caller that passes shared objects
            // shares them with this template.
            Header                    = header;
            Footer                    = footer;
            CellFont                  = cellFont;
            Axis                      = axisTemplate;
        }
        #endregion

        #region IPropertyDefault implementation
        
        /// <inheritdoc />
        public bool HasDefaultValue(string propertyName)
        {
            if (this.TemplateColumnType == null)
            {
                return false;
            }

            // Only Grouped columns report a default, and only for GroupMargin. A column with no
            // TemplateColumnType reports none, so every value falls back to its attribute default.
            return this.TemplateColumnType.Value == ColumnType.Graph && propertyName == nameof(GroupMargin);
        }

        /// <inheritdoc />
        public object GetDefaultValue(string propertyName)
        {
            if (this.TemplateColumnType == ColumnType.Graph && propertyName == nameof(GroupMargin))
            {
                // For Grouped columns this overrides GroupMargin's attribute default of 0 with 2.
                // Keep it in step with HasDefaultValue, because the loader calls this only after
                // HasDefaultValue returns true.
                return 2d;
            }

            // Any name that HasDefaultValue rejects throws here. Callers must check
            // HasDefaultValue first.
            throw new ArgumentOutOfRangeException(nameof(propertyName));
        }
        
        #endregion

        #region Nested properties

        /// <summary>
        /// Gets the properties used to display a column header.
        /// </summary>
        [ManuscriptNestedProperty]
        public ColumnHeaderProperties Header { get; }

        /// <summary>
        /// Gets the properties that used to configure the footer.
        /// </summary>
        [ManuscriptNestedProperty]
        public ColumnHeaderProperties Footer { get; }

        /// <summary>
        /// Gets the properties used to configure the axis attached to the table column.
        /// </summary>
        [ManuscriptNestedProperty]
        public AxisProperties Axis { get; }

        /// <summary>
        /// Gets the font properties for the cell.
        /// </summary>
        [ManuscriptNestedProperty]
        public FontTemplateProperties CellFont { get; }

        #endregion

        #region Column Properties
        /// <summary>
        ///     The default cell text of the bar cells in the column
        /// </summary>
        [ManuscriptProperty("Default cell text", Default = "{s .Label}")]
        public string DefaultCellText
        {
            get => m_defaultCellText;
            set => UpdateProperty(ref m_defaultCellText, value);
        }
        
        /// <summary>
        /// Gets the text alignment for the column's cells text.
        /// </summary>
        [ManuscriptProperty("Default cell text alignment", Default = TextAlignment.Left)]
        public TextAlignment DefaultCellTextAlignment
        {
            get => m_defaultCellTextAlignment;
            set => UpdateProperty(ref m_defaultCellTextAlignment, value);
        }

        /// <summary>
        /// Gets the horizontal alignment for the symbol within the cell.
        /// </summary>
        [ManuscriptProperty("Symbol horizontal alignment", Default = HorizontalAlignment.Left)]
        [ManuscriptVariable(ValueConverter = nameof(Convert))]
        public HorizontalAlignment SymbolHorizontalAlignment
        {
            get => m_symbolHorizontalAlignment;
            set => UpdateProperty(ref m_symbolHorizontalAlignment, value);
        }

        /// <summary>
        /// Converts TextAlignment to HorizontalAlignment
        /// </summary>
        public static HorizontalAlignment Convert(TextAlignment value)
        {
            // Justify has no horizontal counterpart and maps to Stretch. Values outside the four
            // defined members throw ArgumentOutOfRangeException.
            HorizontalAlignment converted;

            switch (value)
            {
                case TextAlignment.Left:
                    converted = HorizontalAlignment.Left;

                    break;
                case TextAlignment.Center:
                    converted = HorizontalAlignment.Center;

                    break;
                case TextAlignment.Right:
                    converted = HorizontalAlignment.Right;

                    break;
                case TextAlignment.Justify:
                    converted = HorizontalAlignment.Stretch;

                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }

            return converted;
        }
        
        /// <summary>
        ///     Gets the column's left margin.
        /// </summary>
        [ManuscriptProperty("Column left margin", Default = 0)]
        public double ColumnMarginLeft
        {
            get => m_columnMarginLeft;
            set
            {
                // The old value is compared before rounding. Setting 3.4 over a stored 3 still
                // stores 3, but it raises a change notice.
                if (m_columnMarginLeft != value)
                {
                    // Margins are stored as whole numbers. Math.Round uses banker's rounding by
                    // default, so 3.6 becomes 4, 2.5 becomes 2 and 3.5 becomes 4.
                    m_columnMarginLeft = Math.Round(value);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        ///     Gets the columns right margin.
        /// </summary>        
        [ManuscriptProperty("Column right margin", Default = 0)]
        public double ColumnMarginRight
        {
            get => m_columnMarginRight;
            set
            {
                if (m_columnMarginRight != value)
                {
                    m_columnMarginRight = Math.Round(value);
                    OnPropertyChanged();
                }
            }
        }
        
        /// <summary>
        ///     Gets the bar height.
        /// </summary>
        [ManuscriptProperty("Graph height", Default = 10d)]
        public double GraphHeight
        {
            get => m_graphHeight;
            // A change notice is raised only when DoubleExtension.IsEqualValue reports the values
            // as different.
            set => UpdateProperty(ref m_graphHeight, value, DoubleExtension.IsEqualValue);
        }

        /// <summary>
        /// Gets the size of bubbles for <see cref="ColumnType.Bubble"/>.
        /// </summary>
        [ManuscriptProperty("Graph bubble size", Default = 25.0D)]
        public double BubbleSize
        {
            get => m_bubbleSize;
            set => UpdateProperty(ref m_bubbleSize, value, DoubleExtension.IsEqualValue);
        }

        /// <summary>
        /// Gets the amount by which an arrow or asterisk glyph will overhang the
        /// absolute zero line at the ends of each bar chart positive and negative segment.
        /// </summary>
        [ManuscriptProperty("Glyph overhang", Default = 0.0D)]
        public double GlyphOverhang
        {
            get => m_glyphOverhang;
            set => UpdateProperty(ref m_glyphOverhang, value, DoubleExtension.IsEqualValue);
        }

        /// <summary>
        ///     Used only for the Bullet Graph - this is the percent of the total range that the relative value will display as
        ///     You can set this to a default value, which will be overridden if it's set at the cell level.
        /// </summary>
        [ManuscriptProperty("Relative value", Default = Double.NaN)]
        public double RelativeValue
        {
            get => m_relativeValue;
            set => UpdateProperty(ref m_relativeValue, value, DoubleExtension.IsEqualValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether negative values should be included in a bubble chart.
        /// </summary>
        [ManuscriptProperty("Show negative bubbles", Default = false)]
        public bool IncludeNegativeValues
        {
            get => m_includeNegativeValues;
            set => UpdateProperty(ref m_includeNegativeValues, value);
        }

        /// <summary>
        ///     Gets the distance between the top and bottom of the bar chart
        /// </summary>
        [ManuscriptProperty("Graph margin", Default = 2d)]
        public double GraphMargin
        {
            get => m_graphMargin;
            set => UpdateProperty(ref m_graphMargin, value);
        }

        /// <summary>
        /// Gets the distance used to define the separation of grouped columns.
        /// </summary>
        [ManuscriptProperty("Group margin", Default = 0d)]
        public double GroupMargin
        {
            get => m_groupMargin;
            set => UpdateProperty(ref m_groupMargin, value);
        }

        #endregion

        #region Flags for Cell Format
        
        /// <summary>
        ///     Flag to apply the column margin to this cell.
        /// </summary>
        [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
        public bool UseCustomMargin
        {
            // Pinning flags default to false. A cell uses the matching column value only when its
            // flag is set.
            get => m_useCustomMargin;
            set => UpdateProperty(ref m_useCustomMargin, value);
        }

        /// <summary>
        ///     Flag to apply the graph's bar height to this cell.
        /// </summary>
        [ManuscriptProperty("Use custom graph height", Default = false, IsPinning = true)]
        public bool UseCustomGraphHeight
        {
            get => m_useCustomGraphHeight;
            set => UpdateProperty(ref m_useCustomGraphHeight, value);
        }

        /// <summary>
        /// Flag to apply the bubble size to this cell.
        /// </summary>
        [ManuscriptProperty("Use custom bubble size", Default = false, IsPinning = true)]
        public bool UseCustomBubbleSize
        {
            get => m_useCustomBubbleSize;
            set => UpdateProperty(ref m_useCustomBubbleSize, value);
        }

        /// <summary>
        /// Flag to apply the glyph overhang to this cell.
        /// </summary>
        [ManuscriptProperty("Use custom glyph overhang", Default = false, IsPinning = true)]
        public bool UseCustomGlyphOverhang
        {
            get => m_useCustomGlyphOverhang;
            set => UpdateProperty(ref m_useCustomGlyphOverhang, value);
        }


        /// <summary>
        ///     Flag to apply the relative value to this cell.
        /// </summary>
        [ManuscriptProperty("Use custom relative value", Default = false, IsPinning = true)]
        public bool UseCustomRelativeValue
        {
            get => m_useCustomRelativeValue;
            set => UpdateProperty(ref m_useCustomRelativeValue, value);
        }

        /// <summary>
        ///     Flag to use the "IncludeNegativeValues" on this cell.
        /// </summary>
        [ManuscriptProperty("Use custom show negative bubbles", Default = false, IsPinning = true)]
        public bool UseCustomIncludeNegativeValues
        {
            get => m_useCustomIncludeNegativeValues;
            set => UpdateProperty(ref m_useCustomIncludeNegativeValues, value);
        }

        /// <summary>
        /// Flag to indicate that the <see cref="GroupMargin"/> property should be used.
        /// </summary>
        [ManuscriptProperty("Use custom group margin", Default = false, IsPinning = true)]
        public bool UseCustomGroupMargin
        {
            get => m_useCustomGroupMargin;
            set => UpdateProperty(ref m_useCustomGroupMargin, value);
        }

        /// <summary>
        ///     Flag to apply the graph margin to this cell.
        /// </summary>
        [ManuscriptProperty("Use custom graph margin", Default = false, IsPinning = true)]
        public bool UseCustomGraphMargin
        {
            get => m_useCustomGraphMargin;
            set => UpdateProperty(ref m_useCustomGraphMargin, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether a custom defined cell text alignment should be used.
        /// </summary>
        [ManuscriptProperty("Use cell text alignment", Default = false, IsPinning = true)]
        public bool UseCustomCellTextAlignment
        {
            get => m_useCustomCellTextAlignment;
            set => UpdateProperty(ref m_useCustomCellTextAlignment, value);
        }

        /// <summary>
        /// Gets a value indicating whether a custom defined symbol horizontal alignment should be used.
        /// </summary>
        [ManuscriptProperty("Use custom symbol horizontal Alignment", Default = false, IsPinning = true)]
        public bool UseCustomSymbolHorizontalAlignment
        {
            get => m_useCustomSymbolHorizontalAlignment;
            set => UpdateProperty(ref m_useCustomSymbolHorizontalAlignment, value);
        }
        
        #endregion

        #region Private and protected variables

        /// <summary>
        /// NaN is the unset relative value, and it matches the attribute default and the loader
        /// fallback.
        /// </summary>
        private double m_relativeValue = Double.NaN;
        private bool m_useCustomMargin;
        private bool m_useCustomGraphHeight;
        private bool m_useCustomGroupMargin;
        private bool m_useCustomGraphMargin;
        private double m_bubbleSize = 25.0D;
        private bool m_useCustomBubbleSize;
        private bool m_useCustomGlyphOverhang;
        private bool m_useCustomRelativeValue;
        private bool m_useCustomIncludeNegativeValues;
        private bool m_useCustomCellTextAlignment;
        private bool m_useCustomSymbolHorizontalAlignment;

        private double m_columnMarginRight;
        private double m_columnMarginLeft;
        private double m_graphHeight;
        private double m_graphMargin;
        private double m_groupMargin;
        private double m_glyphOverhang;
        private bool m_includeNegativeValues;
        private TextAlignment m_defaultCellTextAlignment;
        private HorizontalAlignment m_symbolHorizontalAlignment;
        /// <summary>
        /// This must match the attribute default and the loader fallback, "{s .Label}".
        /// </summary>
        private string m_defaultCellText = "{s .Label}";

        #endregion
        
        static ColumnTemplateProperties()
        {
            // The static constructor registers variable application for this type once, before
            // first use of the type. Without it, document variables would not reach these
            // properties through ManuscriptUtilities.
            ManuscriptUtilities.RegisterApplyVariables<ColumnTemplateProperties>(ApplyVariablesGenerated);
        }
        
        /// <summary>
        /// The cast throws InvalidCastException when the target is not a ColumnTemplateProperties.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((ColumnTemplateProperties) target, recordFactory, filter);
        }

        
        /// <summary>
        /// Sets the properties of the specified <see cref="ColumnTemplateProperties"/> object
        /// to the values of the properties of this instance.
        /// </summary>
        /// <param name="target">The target of the operation.</param>
        /// <param name="recordFactory">The factory used to create new objects whose persisted type is inherited from another object whose persisted type is implied by the property setter type, but which is, in fact, a super type of that type.</param>
        /// <param name="filter">The method used to determine whether a property should be applied or ignored.</param>
        public virtual void ApplyTo(ColumnTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            
            // The filter receives this source instance and the property name. A null filter copies
            // every property.
            if (filter == null || filter(this, nameof(DefaultCellText)))
                target.DefaultCellText = DefaultCellText;
                        
            if (filter == null || filter(this, nameof(DefaultCellTextAlignment)))
                target.DefaultCellTextAlignment = DefaultCellTextAlignment;
                        
            if (filter == null || filter(this, nameof(SymbolHorizontalAlignment)))
                target.SymbolHorizontalAlignment = SymbolHorizontalAlignment;
                        
            if (filter == null || filter(this, nameof(ColumnMarginLeft)))
                target.ColumnMarginLeft = ColumnMarginLeft;
                        
            if (filter == null || filter(this, nameof(ColumnMarginRight)))
                target.ColumnMarginRight = ColumnMarginRight;
                        
            if (filter == null || filter(this, nameof(GraphHeight)))
                target.GraphHeight = GraphHeight;
                        
            if (filter == null || filter(this, nameof(BubbleSize)))
                target.BubbleSize = BubbleSize;
                        
            if (filter == null || filter(this, nameof(GlyphOverhang)))
                target.GlyphOverhang = GlyphOverhang;
                        
            if (filter == null || filter(this, nameof(RelativeValue)))
                target.RelativeValue = RelativeValue;
                        
            if (filter == null || filter(this, nameof(IncludeNegativeValues)))
                target.IncludeNegativeValues = IncludeNegativeValues;
                        
            if (filter == null || filter(this, nameof(GraphMargin)))
                target.GraphMargin = GraphMargin;
                        
            if (filter == null || filter(this, nameof(GroupMargin)))
                target.GroupMargin = GroupMargin;
                        
            if (filter == null || filter(this, nameof(UseCustomMargin)))
                target.UseCustomMargin = UseCustomMargin;
                        
            if (filter == null || filter(this, nameof(UseCustomGraphHeight)))
                target.UseCustomGraphHeight = UseCustomGraphHeight;
                        
            if (filter == null || filter(this, nameof(UseCustomBubbleSize)))
                target.UseCustomBubbleSize = UseCustomBubbleSize;
                        
            if (filter == null || filter(this, nameof(UseCustomGlyphOverhang)))
                target.UseCustomGlyphOverhang = UseCustomGlyphOverhang;
                        
            if (filter == null || filter(this, nameof(UseCustomRelativeValue)))
                target.UseCustomRelativeValue = UseCustomRelativeValue;
                        
            if (filter == null || filter(this, nameof(UseCustomIncludeNegativeValues)))
                target.UseCustomIncludeNegativeValues = UseCustomIncludeNegativeValues;
                        
            if (filter == null || filter(this, nameof(UseCustomGroupMargin)))
                target.UseCustomGroupMargin = UseCustomGroupMargin;
                        
            if (filter == null || filter(this, nameof(UseCustomGraphMargin)))
                target.UseCustomGraphMargin = UseCustomGraphMargin;
                        
            if (filter == null || filter(this, nameof(UseCustomCellTextAlignment)))
                target.UseCustomCellTextAlignment = UseCustomCellTextAlignment;
                        
            if (filter == null || filter(this, nameof(UseCustomSymbolHorizontalAlignment)))
                target.UseCustomSymbolHorizontalAlignment = UseCustomSymbolHorizontalAlignment;
                        
            // The Source strings are copied after the values, so the target ends up with the same
            // variable bindings as this instance.
            if (filter == null || filter(this, nameof(DefaultCellTextSource)))
                target.DefaultCellTextSource = DefaultCellTextSource;
                        
            if (filter == null || filter(this, nameof(DefaultCellTextAlignmentSource)))
                target.DefaultCellTextAlignmentSource = DefaultCellTextAlignmentSource;
                        
            if (filter == null || filter(this, nameof(SymbolHorizontalAlignmentSource)))
                target.SymbolHorizontalAlignmentSource = SymbolHorizontalAlignmentSource;
                        
            if (filter == null || filter(this, nameof(ColumnMarginLeftSource)))
                target.ColumnMarginLeftSource = ColumnMarginLeftSource;
                        
            if (filter == null || filter(this, nameof(ColumnMarginRightSource)))
                target.ColumnMarginRightSource = ColumnMarginRightSource;
                        
            if (filter == null || filter(this, nameof(GraphHeightSource)))
                target.GraphHeightSource = GraphHeightSource;
                        
            if (filter == null || filter(this, nameof(BubbleSizeSource)))
                target.BubbleSizeSource = BubbleSizeSource;
                        
            if (filter == null || filter(this, nameof(GlyphOverhangSource)))
                target.GlyphOverhangSource = GlyphOverhangSource;
                        
            if (filter == null || filter(this, nameof(RelativeValueSource)))
                target.RelativeValueSource = RelativeValueSource;
                        
            if (filter == null || filter(this, nameof(IncludeNegativeValuesSource)))
                target.IncludeNegativeValuesSource = IncludeNegativeValuesSource;
                        
            if (filter == null || filter(this, nameof(GraphMarginSource)))
                target.GraphMarginSource = GraphMarginSource;
                        
            if (filter == null || filter(this, nameof(GroupMarginSource)))
                target.GroupMarginSource = GroupMarginSource;
                                    // The nested objects have no setters, so they are copied into
                                    // the target's existing instances. A null on either side
                                    // throws ArgumentException.
                                    if (filter == null || filter(this, nameof(Header)))
                    {
                        var source = this.Header;
                        if (source == null)
                            throw new ArgumentException($"Nested property 'Header' in source must not be null.");
                        var destination = target.Header;
                        if (destination == null)
                            throw new ArgumentException($"Nested target property 'Header' must not be null because it does not have a setter.");
                        // The same filter is passed down, so it also decides which nested
                        // properties are copied.
                        ManuscriptUtilities.ApplyProperties2<ColumnHeaderProperties>(source, destination, recordFactory, filter);
                    }
                                    if (filter == null || filter(this, nameof(Footer)))
                    {
                        var source = this.Footer;
                        if (source == null)
                            throw new ArgumentException($"Nested property 'Footer' in source must not be null.");
                        var destination = target.Footer;
                        if (destination == null)
                            throw new ArgumentException($"Nested target property 'Footer' must not be null because it does not have a setter.");
                        ManuscriptUtilities.ApplyProperties2<ColumnHeaderProperties>(source, destination, recordFactory, filter);
                    }
                                    if (filter == null || filter(this, nameof(Axis)))
                    {
                        var source = this.Axis;
                        if (source == null)
                            throw new ArgumentException($"Nested property 'Axis' in source must not be null.");
                        var destination = target.Axis;
                        if (destination == null)
                            throw new ArgumentException($"Nested target property 'Axis' must not be null because it does not have a setter.");
                        ManuscriptUtilities.ApplyProperties2<AxisProperties>(source, destination, recordFactory, filter);
                    }
                                    if (filter == null || filter(this, nameof(CellFont)))
                    {
                        var source = this.CellFont;
                        if (source == null)
                            throw new ArgumentException($"Nested property 'CellFont' in source must not be null.");
                        var destination = target.CellFont;
                        if (destination == null)
                            throw new ArgumentException($"Nested target property 'CellFont' must not be null because it does not have a setter.");
                        ManuscriptUtilities.ApplyProperties2<FontTemplateProperties>(source, destination, recordFactory, filter);
                    }
        }


        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
                        // The nested stores are resolved first and then written back with
                        // StoreProperty. Their results exist only in the store returned by
                        // ManuscriptPropertyStore, so skipping the write-back would lose them.
                        if (__store.TryGetNestedProperty(nameof(Header), out var header))
            {
                header.ApplyVariables(typeof(ColumnHeaderProperties), __variables, __converter);
                __store.StoreProperty(nameof(Header), (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) header.ManuscriptPropertyStore);
            }
                        if (__store.TryGetNestedProperty(nameof(Footer), out var footer))
            {
                footer.ApplyVariables(typeof(ColumnHeaderProperties), __variables, __converter);
                __store.StoreProperty(nameof(Footer), (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) footer.ManuscriptPropertyStore);
            }
                        if (__store.TryGetNestedProperty(nameof(Axis), out var axis))
            {
                axis.ApplyVariables(typeof(AxisProperties), __variables, __converter);
                __store.StoreProperty(nameof(Axis), (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) axis.ManuscriptPropertyStore);
            }
                        if (__store.TryGetNestedProperty(nameof(CellFont), out var cellFont))
            {
                cellFont.ApplyVariables(typeof(FontTemplateProperties), __variables, __converter);
                __store.StoreProperty(nameof(CellFont), (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) cellFont.ManuscriptPropertyStore);
            }
            
            var defaultCellTextSource = __store.GetProperty<string>(nameof(DefaultCellTextSource));
            // Only sources that begin with "Variable\\" are resolved, and the whole prefixed
            // string is the dictionary key. Other non-null sources are left as they are.
            if (defaultCellTextSource != null && defaultCellTextSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(defaultCellTextSource, out var variable))
                {
                    // An unknown variable clears the source, which drops the binding.
                    // DefaultCellText keeps whatever value is already stored.
                    __store.StoreProperty(nameof(DefaultCellTextSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(string), null);
                    
                    // A variable that yields null leaves the stored value untouched rather than
                    // writing null.
                    if (value != null)
                    {
                        if (!(value is string))
                            value = __converter.ChangeType(typeof(string), value);
                        __store.StoreProperty(nameof(DefaultCellText), value);
                    }
                }
            }
            
            var defaultCellTextAlignmentSource = __store.GetProperty<string>(nameof(DefaultCellTextAlignmentSource));
            if (defaultCellTextAlignmentSource != null && defaultCellTextAlignmentSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(defaultCellTextAlignmentSource, out var variable))
                {
                    __store.StoreProperty(nameof(DefaultCellTextAlignmentSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(TextAlignment), null);
                    
                    if (value != null)
                    {
                        if (!(value is TextAlignment))
                            value = __converter.ChangeType(typeof(TextAlignment), value);
                        __store.StoreProperty(nameof(DefaultCellTextAlignment), value);
                    }
                }
            }
            
            var symbolHorizontalAlignmentSource = __store.GetProperty<string>(nameof(SymbolHorizontalAlignmentSource));
            if (symbolHorizontalAlignmentSource != null && symbolHorizontalAlignmentSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(symbolHorizontalAlignmentSource, out var variable))
                {
                    __store.StoreProperty(nameof(SymbolHorizontalAlignmentSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(HorizontalAlignment), null);
                    // The variable value goes through Convert before it is stored in the
                    // horizontal-alignment slot. A null result skips the store.
                    value = value != null ? (object) Convert((TextAlignment) value) : null;
                    if (value != null)
                    {
                        if (!(value is HorizontalAlignment))
                            value = __converter.ChangeType(typeof(HorizontalAlignment), value);
                        __store.StoreProperty(nameof(SymbolHorizontalAlignment), value);
                    }
                }
            }
            
            var columnMarginLeftSource = __store.GetProperty<string>(nameof(ColumnMarginLeftSource));
            if (columnMarginLeftSource != null && columnMarginLeftSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(columnMarginLeftSource, out var variable))
                {
                    __store.StoreProperty(nameof(ColumnMarginLeftSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty(nameof(ColumnMarginLeft), value);
                    }
                }
            }
            
            var columnMarginRightSource = __store.GetProperty<string>(nameof(ColumnMarginRightSource));
            if (columnMarginRightSource != null && columnMarginRightSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(columnMarginRightSource, out var variable))
                {
                    __store.StoreProperty(nameof(ColumnMarginRightSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty(nameof(ColumnMarginRight), value);
                    }
                }
            }
            
            var graphHeightSource = __store.GetProperty<string>(nameof(GraphHeightSource));
            if (graphHeightSource != null && graphHeightSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(graphHeightSource, out var variable))
                {
                    __store.StoreProperty(nameof(GraphHeightSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty(nameof(GraphHeight), value);
                    }
                }
            }
            
            var bubbleSizeSource = __store.GetProperty<string>(nameof(BubbleSizeSource));
            if (bubbleSizeSource != null && bubbleSizeSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(bubbleSizeSource, out var variable))
                {
                    __store.StoreProperty(nameof(BubbleSizeSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty(nameof(BubbleSize), value);
                    }
                }
            }
            
            var glyphOverhangSource = __store.GetProperty<string>(nameof(GlyphOverhangSource));
            if (glyphOverhangSource != null && glyphOverhangSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(glyphOverhangSource, out var variable))
                {
                    __store.StoreProperty(nameof(GlyphOverhangSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty(nameof(GlyphOverhang), value);
                    }
                }
            }
            
            var relativeValueSource = __store.GetProperty<string>(nameof(RelativeValueSource));
            if (relativeValueSource != null && relativeValueSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(relativeValueSource, out var variable))
                {
                    __store.StoreProperty(nameof(RelativeValueSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty(nameof(RelativeValue), value);
                    }
                }
            }
            
            var includeNegativeValuesSource = __store.GetProperty<string>(nameof(IncludeNegativeValuesSource));
            if (includeNegativeValuesSource != null && includeNegativeValuesSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(includeNegativeValuesSource, out var variable))
                {
                    __store.StoreProperty(nameof(IncludeNegativeValuesSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(bool), null);
                    
                    if (value != null)
                    {
                        if (!(value is bool))
                            value = __converter.ChangeType(typeof(bool), value);
                        __store.StoreProperty(nameof(IncludeNegativeValues), value);
                    }
                }
            }
            
            var graphMarginSource = __store.GetProperty<string>(nameof(GraphMarginSource));
            if (graphMarginSource != null && graphMarginSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(graphMarginSource, out var variable))
                {
                    __store.StoreProperty(nameof(GraphMarginSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty(nameof(GraphMargin), value);
                    }
                }
            }
            
            var groupMarginSource = __store.GetProperty<string>(nameof(GroupMarginSource));
            if (groupMarginSource != null && groupMarginSource.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                if (!__variables.TryGetValue(groupMarginSource, out var variable))
                {
                    __store.StoreProperty(nameof(GroupMarginSource), null);
                }
                else
                {
                    var value = variable.ValueFromField(typeof(double), null);
                    
                    if (value != null)
                    {
                        if (!(value is double))
                            value = __converter.ChangeType(typeof(double), value);
                        __store.StoreProperty(nameof(GroupMargin), value);
                    }
                }
            }
            
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }
        
        /// <summary>
        /// Loads the properties a <see cref="ManuscriptPropertiesBase"/> object into this instance.
        /// </summary>
        /// <remarks>
        /// This functionality isn't expected to be used a lot, since most of the time this is handled by
        /// the 'Load' method in a base class.  But occasionally nested properties can escape that binding due
        /// to the way in which they are deployed.
        /// </remarks>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            
            
            // Stored values of another type are passed through the converter instead of being
            // rejected.
            var defaultCellText = __store.GetPropertyObject(nameof(DefaultCellText));
            if (defaultCellText != null)
            {
                var v = defaultCellText as string;
                if (v != null)
                {
                    DefaultCellText = v;
                }
                else
                {
                    DefaultCellText = __converter.ChangeType<string>(defaultCellText);
                }
            }
            else
            {
                // A stored value always wins over IPropertyDefault. The literal below is used only
                // when neither the store nor HasDefaultValue supplies one.
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(DefaultCellText)))
                {
                    var v = def.GetDefaultValue(nameof(DefaultCellText));
                    if (v is string s)
                    {
                        DefaultCellText = s;
                    }
                    else if (v != null)
                    {
                        DefaultCellText = __converter.ChangeType<string>(v);
                    }
                    else
                    {
                        // A null default from GetDefaultValue leaves the cell text null, not the
                        // attribute default.
                        DefaultCellText = default;
                    }
                }
                else
                {
                    DefaultCellText = "{s .Label}";
                }
            }
                        
            var defaultCellTextAlignment = __store.GetPropertyObject(nameof(DefaultCellTextAlignment));
            if (defaultCellTextAlignment != null)
            {
                if (defaultCellTextAlignment is TextAlignment v)
                {
                    DefaultCellTextAlignment = v;
                }
                else
                {
                    DefaultCellTextAlignment = __converter.ChangeType<TextAlignment>(defaultCellTextAlignment);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(DefaultCellTextAlignment)))
                {
                    var v = def.GetDefaultValue(nameof(DefaultCellTextAlignment));
                    if (v is TextAlignment t)
                    {
                        DefaultCellTextAlignment = t;
                    }
                    else if (v != null)
                    {
                        DefaultCellTextAlignment = __converter.ChangeType<TextAlignment>(v);
                    }
                }
                else
                {
                    DefaultCellTextAlignment = TextAlignment.Left;
                }
            }
                        
            var symbolHorizontalAlignment = __store.GetPropertyObject(nameof(SymbolHorizontalAlignment));
            if (symbolHorizontalAlignment != null)
            {
                if (symbolHorizontalAlignment is HorizontalAlignment v)
                {
                    SymbolHorizontalAlignment = v;
                }
                else
                {
                    SymbolHorizontalAlignment = __converter.ChangeType<HorizontalAlignment>(symbolHorizontalAlignment);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(SymbolHorizontalAlignment)))
                {
                    var v = def.GetDefaultValue(nameof(SymbolHorizontalAlignment));
                    if (v is HorizontalAlignment t)
                    {
                        SymbolHorizontalAlignment = t;
                    }
                    else if (v != null)
                    {
                        SymbolHorizontalAlignment = __converter.ChangeType<HorizontalAlignment>(v);
                    }
                }
                else
                {
                    SymbolHorizontalAlignment = HorizontalAlignment.Left;
                }
            }
                        
            var columnMarginLeft = __store.GetPropertyObject(nameof(ColumnMarginLeft));
            if (columnMarginLeft != null)
            {
                if (columnMarginLeft is double v)
                {
                    ColumnMarginLeft = v;
                }
                else
                {
                    ColumnMarginLeft = __converter.ChangeType<double>(columnMarginLeft);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(ColumnMarginLeft)))
                {
                    var v = def.GetDefaultValue(nameof(ColumnMarginLeft));
                    if (v is double t)
                    {
                        ColumnMarginLeft = t;
                    }
                    else if (v != null)
                    {
                        ColumnMarginLeft = __converter.ChangeType<double>(v);
                    }
                }
                else
                {
                    ColumnMarginLeft = 0d;
                }
            }
                        
            var columnMarginRight = __store.GetPropertyObject(nameof(ColumnMarginRight));
            if (columnMarginRight != null)
            {
                if (columnMarginRight is double v)
                {
                    ColumnMarginRight = v;
                }
                else
                {
                    ColumnMarginRight = __converter.ChangeType<double>(columnMarginRight);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(ColumnMarginRight)))
                {
                    var v = def.GetDefaultValue(nameof(ColumnMarginRight));
                    if (v is double t)
                    {
                        ColumnMarginRight = t;
                    }
                    else if (v != null)
                    {
                        ColumnMarginRight = __converter.ChangeType<double>(v);
                    }
                }
                else
                {
                    ColumnMarginRight = 0d;
                }
            }
                        
            var graphHeight = __store.GetPropertyObject(nameof(GraphHeight));
            if (graphHeight != null)
            {
                if (graphHeight is double v)
                {
                    GraphHeight = v;
                }
                else
                {
                    GraphHeight = __converter.ChangeType<double>(graphHeight);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(GraphHeight)))
                {
                    var v = def.GetDefaultValue(nameof(GraphHeight));
                    if (v is double t)
                    {
                        GraphHeight = t;
                    }
                    else if (v != null)
                    {
                        GraphHeight = __converter.ChangeType<double>(v);
                    }
                }
                else
                {
                    GraphHeight = 10d;
                }
            }
                        
            var bubbleSize = __store.GetPropertyObject(nameof(BubbleSize));
            if (bubbleSize != null)
            {
                if (bubbleSize is double v)
                {
                    BubbleSize = v;
                }
                else
                {
                    BubbleSize = __converter.ChangeType<double>(bubbleSize);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(BubbleSize)))
                {
                    var v = def.GetDefaultValue(nameof(BubbleSize));
                    if (v is double t)
                    {
                        BubbleSize = t;
                    }
                    else if (v != null)
                    {
                        BubbleSize = __converter.ChangeType<double>(v);
                    }
                }
                else
                {
                    BubbleSize = 25.0D;
                }
            }
                        
            var glyphOverhang = __store.GetPropertyObject(nameof(GlyphOverhang));
            if (glyphOverhang != null)
            {
                if (glyphOverhang is double v)
                {
                    GlyphOverhang = v;
                }
                else
                {
                    GlyphOverhang = __converter.ChangeType<double>(glyphOverhang);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(GlyphOverhang)))
                {
                    var v = def.GetDefaultValue(nameof(GlyphOverhang));
                    if (v is double t)
                    {
                        GlyphOverhang = t;
                    }
                    else if (v != null)
                    {
                        GlyphOverhang = __converter.ChangeType<double>(v);
                    }
                }
                else
                {
                    GlyphOverhang = 0.0D;
                }
            }
                        
            var relativeValue = __store.GetPropertyObject(nameof(RelativeValue));
            if (relativeValue != null)
            {
                if (relativeValue is double v)
                {
                    RelativeValue = v;
                }
                else
                {
                    RelativeValue = __converter.ChangeType<double>(relativeValue);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(RelativeValue)))
                {
                    var v = def.GetDefaultValue(nameof(RelativeValue));
                    if (v is double t)
                    {
                        RelativeValue = t;
                    }
                    else if (v != null)
                    {
                        RelativeValue = __converter.ChangeType<double>(v);
                    }
                }
                else
                {
                    // With no stored value and no IPropertyDefault entry, the relative value goes
                    // back to NaN, the unset marker.
                    RelativeValue = Double.NaN;
                }
            }
                        
            var includeNegativeValues = __store.GetPropertyObject(nameof(IncludeNegativeValues));
            if (includeNegativeValues != null)
            {
                if (includeNegativeValues is bool v)
                {
                    IncludeNegativeValues = v;
                }
                else
                {
                    IncludeNegativeValues = __converter.ChangeType<bool>(includeNegativeValues);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(IncludeNegativeValues)))
                {
                    var v = def.GetDefaultValue(nameof(IncludeNegativeValues));
                    if (v is bool t)
                    {
                        IncludeNegativeValues = t;
                    }
                    else if (v != null)
                    {
                        IncludeNegativeValues = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    IncludeNegativeValues = false;
                }
            }
                        
            var graphMargin = __store.GetPropertyObject(nameof(GraphMargin));
            if (graphMargin != null)
            {
                if (graphMargin is double v)
                {
                    GraphMargin = v;
                }
                else
                {
                    GraphMargin = __converter.ChangeType<double>(graphMargin);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(GraphMargin)))
                {
                    var v = def.GetDefaultValue(nameof(GraphMargin));
                    if (v is double t)
                    {
                        GraphMargin = t;
                    }
                    else if (v != null)
                    {
                        GraphMargin = __converter.ChangeType<double>(v);
                    }
                }
                else
                {
                    GraphMargin = 2d;
                }
            }
                        
            var groupMargin = __store.GetPropertyObject(nameof(GroupMargin));
            if (groupMargin != null)
            {
                if (groupMargin is double v)
                {
                    GroupMargin = v;
                }
                else
                {
                    GroupMargin = __converter.ChangeType<double>(groupMargin);
                }
            }
            else
            {
                // The load falls back in a fixed order: the stored value, then IPropertyDefault,
                // then the attribute literal. For a Grouped column with no stored GroupMargin,
                // this yields 2 rather than 0.
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(GroupMargin)))
                {
                    var v = def.GetDefaultValue(nameof(GroupMargin));
                    if (v is double t)
                    {
                        GroupMargin = t;
                    }
                    else if (v != null)
                    {
                        GroupMargin = __converter.ChangeType<double>(v);
                    }
                }
                else
                {
                    GroupMargin = 0d;
                }
            }
                        
            var useCustomMargin = __store.GetPropertyObject(nameof(UseCustomMargin));
            if (useCustomMargin != null)
            {
                if (useCustomMargin is bool v)
                {
                    UseCustomMargin = v;
                }
                else
                {
                    UseCustomMargin = __converter.ChangeType<bool>(useCustomMargin);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(UseCustomMargin)))
                {
                    var v = def.GetDefaultValue(nameof(UseCustomMargin));
                    if (v is bool t)
                    {
                        UseCustomMargin = t;
                    }
                    else if (v != null)
                    {
                        UseCustomMargin = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    UseCustomMargin = false;
                }
            }
                        
            var useCustomGraphHeight = __store.GetPropertyObject(nameof(UseCustomGraphHeight));
            if (useCustomGraphHeight != null)
            {
                if (useCustomGraphHeight is bool v)
                {
                    UseCustomGraphHeight = v;
                }
                else
                {
                    UseCustomGraphHeight = __converter.ChangeType<bool>(useCustomGraphHeight);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(UseCustomGraphHeight)))
                {
                    var v = def.GetDefaultValue(nameof(UseCustomGraphHeight));
                    if (v is bool t)
                    {
                        UseCustomGraphHeight = t;
                    }
                    else if (v != null)
                    {
                        UseCustomGraphHeight = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    UseCustomGraphHeight = false;
                }
            }
                        
            var useCustomBubbleSize = __store.GetPropertyObject(nameof(UseCustomBubbleSize));
            if (useCustomBubbleSize != null)
            {
                if (useCustomBubbleSize is bool v)
                {
                    UseCustomBubbleSize = v;
                }
                else
                {
                    UseCustomBubbleSize = __converter.ChangeType<bool>(useCustomBubbleSize);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(UseCustomBubbleSize)))
                {
                    var v = def.GetDefaultValue(nameof(UseCustomBubbleSize));
                    if (v is bool t)
                    {
                        UseCustomBubbleSize = t;
                    }
                    else if (v != null)
                    {
                        UseCustomBubbleSize = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    UseCustomBubbleSize = false;
                }
            }
                        
            var useCustomGlyphOverhang = __store.GetPropertyObject(nameof(UseCustomGlyphOverhang));
            if (useCustomGlyphOverhang != null)
            {
                if (useCustomGlyphOverhang is bool v)
                {
                    UseCustomGlyphOverhang = v;
                }
                else
                {
                    UseCustomGlyphOverhang = __converter.ChangeType<bool>(useCustomGlyphOverhang);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(UseCustomGlyphOverhang)))
                {
                    var v = def.GetDefaultValue(nameof(UseCustomGlyphOverhang));
                    if (v is bool t)
                    {
                        UseCustomGlyphOverhang = t;
                    }
                    else if (v != null)
                    {
                        UseCustomGlyphOverhang = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    UseCustomGlyphOverhang = false;
                }
            }
                        
            var useCustomRelativeValue = __store.GetPropertyObject(nameof(UseCustomRelativeValue));
            if (useCustomRelativeValue != null)
            {
                if (useCustomRelativeValue is bool v)
                {
                    UseCustomRelativeValue = v;
                }
                else
                {
                    UseCustomRelativeValue = __converter.ChangeType<bool>(useCustomRelativeValue);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(UseCustomRelativeValue)))
                {
                    var v = def.GetDefaultValue(nameof(UseCustomRelativeValue));
                    if (v is bool t)
                    {
                        UseCustomRelativeValue = t;
                    }
                    else if (v != null)
                    {
                        UseCustomRelativeValue = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    UseCustomRelativeValue = false;
                }
            }
                        
            var useCustomIncludeNegativeValues = __store.GetPropertyObject(nameof(UseCustomIncludeNegativeValues));
            if (useCustomIncludeNegativeValues != null)
            {
                if (useCustomIncludeNegativeValues is bool v)
                {
                    UseCustomIncludeNegativeValues = v;
                }
                else
                {
                    UseCustomIncludeNegativeValues = __converter.ChangeType<bool>(useCustomIncludeNegativeValues);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(UseCustomIncludeNegativeValues)))
                {
                    var v = def.GetDefaultValue(nameof(UseCustomIncludeNegativeValues));
                    if (v is bool t)
                    {
                        UseCustomIncludeNegativeValues = t;
                    }
                    else if (v != null)
                    {
                        UseCustomIncludeNegativeValues = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    UseCustomIncludeNegativeValues = false;
                }
            }
                        
            var useCustomGroupMargin = __store.GetPropertyObject(nameof(UseCustomGroupMargin));
            if (useCustomGroupMargin != null)
            {
                if (useCustomGroupMargin is bool v)
                {
                    UseCustomGroupMargin = v;
                }
                else
                {
                    UseCustomGroupMargin = __converter.ChangeType<bool>(useCustomGroupMargin);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(UseCustomGroupMargin)))
                {
                    var v = def.GetDefaultValue(nameof(UseCustomGroupMargin));
                    if (v is bool t)
                    {
                        UseCustomGroupMargin = t;
                    }
                    else if (v != null)
                    {
                        UseCustomGroupMargin = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    UseCustomGroupMargin = false;
                }
            }
                        
            var useCustomGraphMargin = __store.GetPropertyObject(nameof(UseCustomGraphMargin));
            if (useCustomGraphMargin != null)
            {
                if (useCustomGraphMargin is bool v)
                {
                    UseCustomGraphMargin = v;
                }
                else
                {
                    UseCustomGraphMargin = __converter.ChangeType<bool>(useCustomGraphMargin);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(UseCustomGraphMargin)))
                {
                    var v = def.GetDefaultValue(nameof(UseCustomGraphMargin));
                    if (v is bool t)
                    {
                        UseCustomGraphMargin = t;
                    }
                    else if (v != null)
                    {
                        UseCustomGraphMargin = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    UseCustomGraphMargin = false;
                }
            }
                        
            var useCustomCellTextAlignment = __store.GetPropertyObject(nameof(UseCustomCellTextAlignment));
            if (useCustomCellTextAlignment != null)
            {
                if (useCustomCellTextAlignment is bool v)
                {
                    UseCustomCellTextAlignment = v;
                }
                else
                {
                    UseCustomCellTextAlignment = __converter.ChangeType<bool>(useCustomCellTextAlignment);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(UseCustomCellTextAlignment)))
                {
                    var v = def.GetDefaultValue(nameof(UseCustomCellTextAlignment));
                    if (v is bool t)
                    {
                        UseCustomCellTextAlignment = t;
                    }
                    else if (v != null)
                    {
                        UseCustomCellTextAlignment = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    UseCustomCellTextAlignment = false;
                }
            }
                        
            var useCustomSymbolHorizontalAlignment = __store.GetPropertyObject(nameof(UseCustomSymbolHorizontalAlignment));
            if (useCustomSymbolHorizontalAlignment != null)
            {
                if (useCustomSymbolHorizontalAlignment is bool v)
                {
                    UseCustomSymbolHorizontalAlignment = v;
                }
                else
                {
                    UseCustomSymbolHorizontalAlignment = __converter.ChangeType<bool>(useCustomSymbolHorizontalAlignment);
                }
            }
            else
            {
                if (this is IPropertyDefault def && def.HasDefaultValue(nameof(UseCustomSymbolHorizontalAlignment)))
                {
                    var v = def.GetDefaultValue(nameof(UseCustomSymbolHorizontalAlignment));
                    if (v is bool t)
                    {
                        UseCustomSymbolHorizontalAlignment = t;
                    }
                    else if (v != null)
                    {
                        UseCustomSymbolHorizontalAlignment = __converter.ChangeType<bool>(v);
                    }
                }
                else
                {
                    UseCustomSymbolHorizontalAlignment = false;
                }
            }
                        
            {
                // A missing nested store is replaced by an empty tree. The nested object is then
                // still loaded rather than skipped.
                var nestedPropertyStore = __store.GetPropertyObject(nameof(Header)) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var nestedProperty = Header;
                // A null nested object is skipped here without an error. ApplyTo throws in the
                // same case.
                if (nestedProperty != null)
                {
                    ((ManuscriptPropertiesBase) new AnalysisChannelProperties(nameof(Header), nestedPropertyStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty))
                        .LoadRecord<ColumnHeaderProperties>(nestedProperty, __converter, __factory);
                }
            }
                        
            {
                var nestedPropertyStore = __store.GetPropertyObject(nameof(Footer)) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var nestedProperty = Footer;
                if (nestedProperty != null)
                {
                    ((ManuscriptPropertiesBase) new AnalysisChannelProperties(nameof(Footer), nestedPropertyStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty))
                        .LoadRecord<ColumnHeaderProperties>(nestedProperty, __converter, __factory);
                }
            }
                        
            {
                var nestedPropertyStore = __store.GetPropertyObject(nameof(Axis)) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var nestedProperty = Axis;
                if (nestedProperty != null)
                {
                    ((ManuscriptPropertiesBase) new AnalysisChannelProperties(nameof(Axis), nestedPropertyStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty))
                        .LoadRecord<AxisProperties>(nestedProperty, __converter, __factory);
                }
            }
                        
            {
                var nestedPropertyStore = __store.GetPropertyObject(nameof(CellFont)) as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                var nestedProperty = CellFont;
                if (nestedProperty != null)
                {
                    ((ManuscriptPropertiesBase) new AnalysisChannelProperties(nameof(CellFont), nestedPropertyStore ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty))
                        .LoadRecord<FontTemplateProperties>(nestedProperty, __converter, __factory);
                }
            }
            
            var defaultCellTextSource = __store.GetPropertyObject(nameof(DefaultCellTextSource));
            if (defaultCellTextSource != null)
            {
                var v = defaultCellTextSource as string;
                if (v != null)
                {
                    DefaultCellTextSource = v;
                }
                else
                {
                    DefaultCellTextSource = __converter.ChangeType<string>(defaultCellTextSource);
                }
            }
            else
            {
                // An absent source is reset to null, so a binding from before the load does not
                // survive it.
                DefaultCellTextSource = default;
            }
                        
            var defaultCellTextAlignmentSource = __store.GetPropertyObject(nameof(DefaultCellTextAlignmentSource));
            if (defaultCellTextAlignmentSource != null)
            {
                var v = defaultCellTextAlignmentSource as string;
                if (v != null)
                {
                    DefaultCellTextAlignmentSource = v;
                }
                else
                {
                    DefaultCellTextAlignmentSource = __converter.ChangeType<string>(defaultCellTextAlignmentSource);
                }
            }
            else
            {
                DefaultCellTextAlignmentSource = default;
            }
                        
            var symbolHorizontalAlignmentSource = __store.GetPropertyObject(nameof(SymbolHorizontalAlignmentSource));
            if (symbolHorizontalAlignmentSource != null)
            {
                var v = symbolHorizontalAlignmentSource as string;
                if (v != null)
                {
                    SymbolHorizontalAlignmentSource = v;
                }
                else
                {
                    SymbolHorizontalAlignmentSource = __converter.ChangeType<string>(symbolHorizontalAlignmentSource);
                }
            }
            else
            {
                SymbolHorizontalAlignmentSource = default;
            }
                        
            var columnMarginLeftSource = __store.GetPropertyObject(nameof(ColumnMarginLeftSource));
            if (columnMarginLeftSource != null)
            {
                var v = columnMarginLeftSource as string;
                if (v != null)
                {
                    ColumnMarginLeftSource = v;
                }
                else
                {
                    ColumnMarginLeftSource = __converter.ChangeType<string>(columnMarginLeftSource);
                }
            }
            else
            {
                ColumnMarginLeftSource = default;
            }
                        
            var columnMarginRightSource = __store.GetPropertyObject(nameof(ColumnMarginRightSource));
            if (columnMarginRightSource != null)
            {
                var v = columnMarginRightSource as string;
                if (v != null)
                {
                    ColumnMarginRightSource = v;
                }
                else
                {
                    ColumnMarginRightSource = __converter.ChangeType<string>(columnMarginRightSource);
                }
            }
            else
            {
                ColumnMarginRightSource = default;
            }
                        
            var graphHeightSource = __store.GetPropertyObject(nameof(GraphHeightSource));
            if (graphHeightSource != null)
            {
                var v = graphHeightSource as string;
                if (v != null)
                {
                    GraphHeightSource = v;
                }
                else
                {
                    GraphHeightSource = __converter.ChangeType<string>(graphHeightSource);
                }
            }
            else
            {
                GraphHeightSource = default;
            }
                        
            var bubbleSizeSource = __store.GetPropertyObject(nameof(BubbleSizeSource));
            if (bubbleSizeSource != null)
            {
                var v = bubbleSizeSource as string;
                if (v != null)
                {
                    BubbleSizeSource = v;
                }
                else
                {
                    BubbleSizeSource = __converter.ChangeType<string>(bubbleSizeSource);
                }
            }
            else
            {
                BubbleSizeSource = default;
            }
                        
            var glyphOverhangSource = __store.GetPropertyObject(nameof(GlyphOverhangSource));
            if (glyphOverhangSource != null)
            {
                var v = glyphOverhangSource as string;
                if (v != null)
                {
                    GlyphOverhangSource = v;
                }
                else
                {
                    GlyphOverhangSource = __converter.ChangeType<string>(glyphOverhangSource);
                }
            }
            else
            {
                GlyphOverhangSource = default;
            }
                        
            var relativeValueSource = __store.GetPropertyObject(nameof(RelativeValueSource));
            if (relativeValueSource != null)
            {
                var v = relativeValueSource as string;
                if (v != null)
                {
                    RelativeValueSource = v;
                }
                else
                {
                    RelativeValueSource = __converter.ChangeType<string>(relativeValueSource);
                }
            }
            else
            {
                RelativeValueSource = default;
            }
                        
            var includeNegativeValuesSource = __store.GetPropertyObject(nameof(IncludeNegativeValuesSource));
            if (includeNegativeValuesSource != null)
            {
                var v = includeNegativeValuesSource as string;
                if (v != null)
                {
                    IncludeNegativeValuesSource = v;
                }
                else
                {
                    IncludeNegativeValuesSource = __converter.ChangeType<string>(includeNegativeValuesSource);
                }
            }
            else
            {
                IncludeNegativeValuesSource = default;
            }
                        
            var graphMarginSource = __store.GetPropertyObject(nameof(GraphMarginSource));
            if (graphMarginSource != null)
            {
                var v = graphMarginSource as string;
                if (v != null)
                {
                    GraphMarginSource = v;
                }
                else
                {
                    GraphMarginSource = __converter.ChangeType<string>(graphMarginSource);
                }
            }
            else
            {
                GraphMarginSource = default;
            }
                        
            var groupMarginSource = __store.GetPropertyObject(nameof(GroupMarginSource));
            if (groupMarginSource != null)
            {
                var v = groupMarginSource as string;
                if (v != null)
                {
                    GroupMarginSource = v;
                }
                else
                {
                    GroupMarginSource = __converter.ChangeType<string>(groupMarginSource);
                }
            }
            else
            {
                GroupMarginSource = default;
            }
            
            // If we also track manuscript property state, signal that setting the properties is done
            if (this is IManuscriptPropertiesState state) state.DoneSettingPropertiesFromSet();
        }

        

        #region Nested Properties Source
        /// <summary>
        /// The variable source for the Default cell text <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(DefaultCellText)})]
        public string DefaultCellTextSource
        {
            get => m_defaultCellTextSource;
            set => SetProperty(ref m_defaultCellTextSource, value);
        }
                
        /// <summary>
        /// The variable source for the Default cell text alignment <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(DefaultCellTextAlignment)})]
        public string DefaultCellTextAlignmentSource
        {
            get => m_defaultCellTextAlignmentSource;
            set => SetProperty(ref m_defaultCellTextAlignmentSource, value);
        }
                
        /// <summary>
        /// The variable source for the Symbol horizontal alignment <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(SymbolHorizontalAlignment)})]
        public string SymbolHorizontalAlignmentSource
        {
            get => m_symbolHorizontalAlignmentSource;
            set => SetProperty(ref m_symbolHorizontalAlignmentSource, value);
        }
                
        /// <summary>
        /// The variable source for the Column left margin <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(ColumnMarginLeft)})]
        public string ColumnMarginLeftSource
        {
            get => m_columnMarginLeftSource;
            set => SetProperty(ref m_columnMarginLeftSource, value);
        }
                
        /// <summary>
        /// The variable source for the Column right margin <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(ColumnMarginRight)})]
        public string ColumnMarginRightSource
        {
            get => m_columnMarginRightSource;
            set => SetProperty(ref m_columnMarginRightSource, value);
        }
                
        /// <summary>
        /// The variable source for the Graph height <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(GraphHeight)})]
        public string GraphHeightSource
        {
            get => m_graphHeightSource;
            set => SetProperty(ref m_graphHeightSource, value);
        }
                
        /// <summary>
        /// The variable source for the Graph bubble size <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(BubbleSize)})]
        public string BubbleSizeSource
        {
            get => m_bubbleSizeSource;
            set => SetProperty(ref m_bubbleSizeSource, value);
        }
                
        /// <summary>
        /// The variable source for the Glyph overhang <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(GlyphOverhang)})]
        public string GlyphOverhangSource
        {
            get => m_glyphOverhangSource;
            set => SetProperty(ref m_glyphOverhangSource, value);
        }
                
        /// <summary>
        /// The variable source for the Relative value <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(RelativeValue)})]
        public string RelativeValueSource
        {
            get => m_relativeValueSource;
            set => SetProperty(ref m_relativeValueSource, value);
        }
                
        /// <summary>
        /// The variable source for the Show negative bubbles <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(IncludeNegativeValues)})]
        public string IncludeNegativeValuesSource
        {
            get => m_includeNegativeValuesSource;
            set => SetProperty(ref m_includeNegativeValuesSource, value);
        }
                
        /// <summary>
        /// The variable source for the Graph margin <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(GraphMargin)})]
        public string GraphMarginSource
        {
            get => m_graphMarginSource;
            set => SetProperty(ref m_graphMarginSource, value);
        }
                
        /// <summary>
        /// The variable source for the Group margin <see cref="ManuscriptVariableAttribute"/>
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource=true, VariableTargets=new string[]{nameof(GroupMargin)})]
        public string GroupMarginSource
        {
            get => m_groupMarginSource;
            set => SetProperty(ref m_groupMarginSource, value);
        }
                
        
        private string m_defaultCellTextSource;
        private string m_defaultCellTextAlignmentSource;
        private string m_symbolHorizontalAlignmentSource;
        private string m_columnMarginLeftSource;
        private string m_columnMarginRightSource;
        private string m_graphHeightSource;
        private string m_bubbleSizeSource;
        private string m_glyphOverhangSource;
        private string m_relativeValueSource;
        private string m_includeNegativeValuesSource;
        private string m_graphMarginSource;
        private string m_groupMarginSource;
        #endregion // Nested Properties Source
        
    }
}

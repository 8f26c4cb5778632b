/*
 * Holds a bar chart's column-template settings: header, footer, axis and cell font objects, plus
 * cell text and symbol alignment, margins, graph height, bubble size, glyph overhang, relative
 * value and negative-bubble display. Most settings have a UseCustom pinning flag, and each has a
 * string source property tied to it through VariableTargets. An optional TemplateColumnType, fixed
 * at construction, drives the IPropertyDefault methods, which supply one type-specific default:
 * GroupMargin of 2.0 for Range columns. The two column margin setters round to whole numbers, and
 * Convert maps TextAlignment to HorizontalAlignment for the symbol alignment variable.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    /// <summary>
    /// Holds the column configuration
    /// </summary>
    [ManuscriptGenerator]
    public class ColumnTemplateProperties : PropertyChangedBase, IPropertyDefault
    {
        /// <summary>
        /// Creates new nested objects and leaves TemplateColumnType null, so HasDefaultValue
        /// answers false for every property.
        /// </summary>
        public ColumnTemplateProperties()
            : this(new AxisProperties(), new ColumnHeaderProperties(true), new ColumnHeaderProperties(false), new FontProperties())
        {}

        /// <summary>
        /// Chains to the parameterless constructor first so the nested objects exist, then fixes
        /// the column type; TemplateColumnType has no setter, so this is the only constructor that
        /// gives it a value.
        /// </summary>
        public ColumnTemplateProperties(ColumnType templateColumnType)
            : this()
        {
            TemplateColumnType = templateColumnType;
        }

        /// <summary>
        /// Derived classes may pass their own nested objects; the cell font goes into a readonly
        /// FontProperties field that CellFont exposes as FontTemplateProperties.
        /// </summary>
        protected ColumnTemplateProperties(AxisProperties axisTemplate, ColumnHeaderProperties header, ColumnHeaderProperties footer, FontProperties cellFont)
        {
            Header = header;
            Footer = footer;
            m_cellFont = cellFont;
            Axis = axisTemplate;
        }

        /// <summary>
        /// Retrieve the column type of this object, if it applies;
        /// if <c>null</c>, this object is not linked to any type
        /// </summary>
        public ColumnType? TemplateColumnType { get; }

        /// <summary>
        /// Answers whether GetDefaultValue has a type-specific default: false with no
        /// TemplateColumnType, true only for GroupMargin on a Range column. For example, Range with
        /// "GroupMargin" gives true, but Range with "GraphMargin", or another type with
        /// "GroupMargin", gives false. Names are compared exactly, case included.
        /// </summary>
        public bool HasDefaultValue(string propertyName)
        {
            if (!TemplateColumnType.HasValue)
            {
                return false;
            }
            return TemplateColumnType == ColumnType.Range && propertyName == nameof(GroupMargin);
        }

        /// <summary>
        /// Mirrors HasDefaultValue, returning a boxed 2.0 for GroupMargin on a Range column and
        /// null otherwise. A null TemplateColumnType compares unequal to ColumnType.Range, so no
        /// HasValue check is needed here. A null return does not tell a missing default apart, so
        /// HasDefaultValue is the way to ask.
        /// </summary>
        public object GetDefaultValue(string propertyName)
        {
            if (TemplateColumnType == ColumnType.Range && propertyName == nameof(GroupMargin))
            {
                // Differs from the 0.0 Default in GroupMargin's attribute; nothing here writes it
                // into the field.
                return 2.0;
            }
            return null;
        }

        /// <summary>
        /// Header and Footer are get-only and set once in the constructor; on the parameterless
        /// path the header gets true and the footer false.
        /// </summary>
        [ManuscriptNestedProperty]
        public ColumnHeaderProperties Header { get; }

        [ManuscriptNestedProperty]
        public ColumnHeaderProperties Footer { get; }

        /// <summary>
        /// Unlike ColumnProperties.Axis, this one has no setter, so the instance from the
        /// constructor stays.
        /// </summary>
        [ManuscriptNestedProperty]
        public AxisProperties Axis { get; }

        /// <summary>
        /// The backing field is a readonly FontProperties, exposed here as FontTemplateProperties,
        /// so the same instance is returned for the object's lifetime.
        /// </summary>
        [ManuscriptNestedProperty]
        public FontTemplateProperties CellFont => m_cellFont;

        /// <summary>
        /// The backing field has no initializer, so a new template holds null here until it is set.
        /// </summary>
        [ManuscriptProperty("Default cell text", Default = "{s .Label}")]
        public string DefaultCellText
        {
            get
            {
                return m_defaultCellText;
            }
            set
            {
                UpdateProperty(ref m_defaultCellText, value);
            }
        }

        [ManuscriptProperty("Default cell text alignment", Default = TextAlignment.Left)]
        public TextAlignment DefaultCellTextAlignment
        {
            get
            {
                return m_defaultCellTextAlignment;
            }
            set
            {
                UpdateProperty(ref m_defaultCellTextAlignment, value);
            }
        }

        /// <summary>
        /// The ManuscriptVariable attribute names Convert as its ValueConverter, which ties a
        /// TextAlignment value to this HorizontalAlignment property.
        /// </summary>
        [ManuscriptProperty("Symbol horizontal alignment", Default = HorizontalAlignment.Left)]
        [ManuscriptVariable(ValueConverter = nameof(Convert))]
        public HorizontalAlignment SymbolHorizontalAlignment
        {
            get
            {
                return m_symbolHorizontalAlignment;
            }
            set
            {
                UpdateProperty(ref m_symbolHorizontalAlignment, value);
            }
        }

        // ensures compatibility with SymbolHorizontalAlignment
        public static HorizontalAlignment Convert(TextAlignment value)
        {
            // Each TextAlignment maps to the HorizontalAlignment of the same name, except Justify,
            // which becomes Stretch. Any other value, such as an integer cast to TextAlignment
            // outside the four defined members, throws ArgumentOutOfRangeException carrying that
            // value.
            switch (value)
            {
                case TextAlignment.Left:
                    return HorizontalAlignment.Left;
                case TextAlignment.Center:
                    return HorizontalAlignment.Center;
                case TextAlignment.Right:
                    return HorizontalAlignment.Right;
                case TextAlignment.Justify:
                    return HorizontalAlignment.Stretch;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        [ManuscriptProperty("Column left margin", Default = 0)]
        public double ColumnMarginLeft
        {
            get
            {
                return m_columnMarginLeft;
            }
            set
            {
                // The check compares the incoming value before rounding, then stores the rounded
                // value and raises a change. Math.Round rounds halves to even, so 2.5 stores 2,
                // 3.5 stores 4 and 2.6 stores 3. With 2 stored, setting 2.4 still passes the
                // check, stores 2 again and raises PropertyChanged.
                if (m_columnMarginLeft != value)
                {
                    m_columnMarginLeft = Math.Round(value);
                    OnPropertyChanged(nameof(ColumnMarginLeft));
                }
            }
        }

        [ManuscriptProperty("Column right margin", Default = 0)]
        public double ColumnMarginRight
        {
            get
            {
                return m_columnMarginRight;
            }
            set
            {
                // Same rounding as ColumnMarginLeft; for example, -1.5 stores -2 and 0.5 stores 0
                // under round-half-to-even.
                if (m_columnMarginRight != value)
                {
                    m_columnMarginRight = Math.Round(value);
                    OnPropertyChanged(nameof(ColumnMarginRight));
                }
            }
        }

        /// <summary>
        /// This double and the next three are compared with DoubleExtension.IsEqualValue, while
        /// GraphMargin and GroupMargin further down use the plain UpdateProperty overload.
        /// </summary>
        [ManuscriptProperty("Graph height", Default = 10.0)]
        public double GraphHeight
        {
            get
            {
                return m_graphHeight;
            }
            set
            {
                UpdateProperty(ref m_graphHeight, value, DoubleExtension.IsEqualValue);
            }
        }

        /// <summary>
        /// The field starts at 25, the same as the attribute Default.
        /// </summary>
        [ManuscriptProperty("Graph bubble size", Default = 25.0)]
        public double BubbleSize
        {
            get
            {
                return m_bubbleSize;
            }
            set
            {
                UpdateProperty(ref m_bubbleSize, value, DoubleExtension.IsEqualValue);
            }
        }

        [ManuscriptProperty("Glyph overhang", Default = 0.0)]
        public double GlyphOverhang
        {
            get
            {
                return m_glyphOverhang;
            }
            set
            {
                UpdateProperty(ref m_glyphOverhang, value, DoubleExtension.IsEqualValue);
            }
        }

        /// <summary>
        /// The field starts at NaN, matching the attribute Default; code reading it must test with
        /// double.IsNaN, since NaN never equals itself under ==.
        /// </summary>
        [ManuscriptProperty("Relative value", Default = double.NaN)]
        public double RelativeValue
        {
            get
            {
                return m_relativeValue;
            }
            set
            {
                UpdateProperty(ref m_relativeValue, value, DoubleExtension.IsEqualValue);
            }
        }

        /// <summary>
        /// The property name differs from its label "Show negative bubbles"; its source property
        /// and UseCustom flag follow the property name.
        /// </summary>
        [ManuscriptProperty("Show negative bubbles", Default = false)]
        public bool IncludeNegativeValues
        {
            get
            {
                return m_includeNegativeValues;
            }
            set
            {
                UpdateProperty(ref m_includeNegativeValues, value);
            }
        }

        /// <summary>
        /// Uses the plain UpdateProperty overload, with no double comparer.
        /// </summary>
        [ManuscriptProperty("Graph margin", Default = 2.0)]
        public double GraphMargin
        {
            get
            {
                return m_graphMargin;
            }
            set
            {
                UpdateProperty(ref m_graphMargin, value);
            }
        }

        /// <summary>
        /// Stored with no comparer; for Range templates GetDefaultValue reports 2.0 for this
        /// property instead of the attribute's 0.0.
        /// </summary>
        [ManuscriptProperty("Group margin", Default = 0.0)]
        public double GroupMargin
        {
            get
            {
                return m_groupMargin;
            }
            set
            {
                UpdateProperty(ref m_groupMargin, value);
            }
        }

        /// <summary>
        /// The UseCustom flags from here on are pinning ManuscriptProperties defaulting to false,
        /// with fields starting false. Each is stored and raised on its own, and nothing in this
        /// class reads them.
        /// </summary>
        [ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
        public bool UseCustomMargin
        {
            get
            {
                return m_useCustomMargin;
            }
            set
            {
                UpdateProperty(ref m_useCustomMargin, value);
            }
        }

        [ManuscriptProperty("Use custom graph height", Default = false, IsPinning = true)]
        public bool UseCustomGraphHeight
        {
            get
            {
                return m_useCustomGraphHeight;
            }
            set
            {
                UpdateProperty(ref m_useCustomGraphHeight, value);
            }
        }

        [ManuscriptProperty("Use custom bubble size", Default = false, IsPinning = true)]
        public bool UseCustomBubbleSize
        {
            get
            {
                return m_useCustomBubbleSize;
            }
            set
            {
                UpdateProperty(ref m_useCustomBubbleSize, value);
            }
        }

        [ManuscriptProperty("Use custom glyph overhang", Default = false, IsPinning = true)]
        public bool UseCustomGlyphOverhang
        {
            get
            {
                return m_useCustomGlyphOverhang;
            }
            set
            {
                UpdateProperty(ref m_useCustomGlyphOverhang, value);
            }
        }

        [ManuscriptProperty("Use custom relative value", Default = false, IsPinning = true)]
        public bool UseCustomRelativeValue
        {
            get
            {
                return m_useCustomRelativeValue;
            }
            set
            {
                UpdateProperty(ref m_useCustomRelativeValue, value);
            }
        }

        [ManuscriptProperty("Use custom show negative bubbles", Default = false, IsPinning = true)]
        public bool UseCustomIncludeNegativeValues
        {
            get
            {
                return m_useCustomIncludeNegativeValues;
            }
            set
            {
                UpdateProperty(ref m_useCustomIncludeNegativeValues, value);
            }
        }


        [ManuscriptProperty("Use custom group margin", Default = false, IsPinning = true)]
        public bool UseCustomGroupMargin
        {
            get
            {
                return m_useCustomGroupMargin;
            }
            set
            {
                UpdateProperty(ref m_useCustomGroupMargin, value);
            }
        }

        [ManuscriptProperty("Use custom graph margin", Default = false, IsPinning = true)]
        public bool UseCustomGraphMargin
        {
            get
            {
                return m_useCustomGraphMargin;
            }
            set
            {
                UpdateProperty(ref m_useCustomGraphMargin, value);
            }
        }

        [ManuscriptProperty("Use cell text alignment", Default = false, IsPinning = true)]
        public bool UseCustomCellTextAlignment
        {
            get
            {
                return m_useCustomCellTextAlignment;
            }
            set
            {
                UpdateProperty(ref m_useCustomCellTextAlignment, value);
            }
        }

        [ManuscriptProperty("Use custom symbol horizontal Alignment", Default = false, IsPinning = true)]
        public bool UseCustomSymbolHorizontalAlignment
        {
            get
            {
                return m_useCustomSymbolHorizontalAlignment;
            }
            set
            {
                UpdateProperty(ref m_useCustomSymbolHorizontalAlignment, value);
            }
        }

        /// <summary>
        /// Each source property from here on is a string tied to its target through nameof in
        /// VariableTargets, so renaming a target carries the link along; any string, including
        /// null, is accepted without checks.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultCellText) })]
        public string DefaultCellTextSource
        {
            get
            {
                return m_defaultCellTextSource;
            }
            set
            {
                UpdateProperty(ref m_defaultCellTextSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(DefaultCellTextAlignment) })]
        public string DefaultCellTextAlignmentSource
        {
            get
            {
                return m_defaultCellTextAlignmentSource;
            }
            set
            {
                UpdateProperty(ref m_defaultCellTextAlignmentSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(SymbolHorizontalAlignment) })]
        public string SymbolHorizontalAlignmentSource
        {
            get
            {
                return m_symbolHorizontalAlignmentSource;
            }
            set
            {
                UpdateProperty(ref m_symbolHorizontalAlignmentSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ColumnMarginLeft) })]
        public string ColumnMarginLeftSource
        {
            get
            {
                return m_columnMarginLeftSource;
            }
            set
            {
                UpdateProperty(ref m_columnMarginLeftSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ColumnMarginRight) })]
        public string ColumnMarginRightSource
        {
            get
            {
                return m_columnMarginRightSource;
            }
            set
            {
                UpdateProperty(ref m_columnMarginRightSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(GraphHeight) })]
        public string GraphHeightSource
        {
            get
            {
                return m_graphHeightSource;
            }
            set
            {
                UpdateProperty(ref m_graphHeightSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BubbleSize) })]
        public string BubbleSizeSource
        {
            get
            {
                return m_bubbleSizeSource;
            }
            set
            {
                UpdateProperty(ref m_bubbleSizeSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(GlyphOverhang) })]
        public string GlyphOverhangSource
        {
            get
            {
                return m_glyphOverhangSource;
            }
            set
            {
                UpdateProperty(ref m_glyphOverhangSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(RelativeValue) })]
        public string RelativeValueSource
        {
            get
            {
                return m_relativeValueSource;
            }
            set
            {
                UpdateProperty(ref m_relativeValueSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IncludeNegativeValues) })]
        public string IncludeNegativeValuesSource
        {
            get
            {
                return m_includeNegativeValuesSource;
            }
            set
            {
                UpdateProperty(ref m_includeNegativeValuesSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(GraphMargin) })]
        public string GraphMarginSource
        {
            get
            {
                return m_graphMarginSource;
            }
            set
            {
                UpdateProperty(ref m_graphMarginSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(GroupMargin) })]
        public string GroupMarginSource
        {
            get
            {
                return m_groupMarginSource;
            }
            set
            {
                UpdateProperty(ref m_groupMarginSource, value);
            }
        }

        /// <summary>
        /// Readonly and set once in the constructor; CellFont returns it.
        /// </summary>
        private readonly FontProperties m_cellFont;

        private bool m_useCustomMargin;
        private bool m_useCustomGraphHeight;
        private bool m_useCustomGroupMargin;
        private bool m_useCustomGraphMargin;
        private bool m_useCustomGlyphOverhang;
        private bool m_useCustomRelativeValue;
        private bool m_useCustomIncludeNegativeValues;
        private bool m_useCustomBubbleSize;
        private bool m_useCustomCellTextAlignment;
        private bool m_useCustomSymbolHorizontalAlignment;
        private double m_columnMarginRight;
        private double m_columnMarginLeft;
        private double m_graphHeight;
        private double m_graphMargin;
        private double m_groupMargin;
        private double m_glyphOverhang;
        private bool m_includeNegativeValues;
        /// <summary>
        /// NaN and 25 match the Default values in the RelativeValue and BubbleSize attributes; the
        /// other fields start at their type defaults.
        /// </summary>
        private double m_relativeValue = double.NaN;
        private double m_bubbleSize = 25;
        private TextAlignment m_defaultCellTextAlignment;
        private HorizontalAlignment m_symbolHorizontalAlignment;
        private string m_defaultCellText;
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
    }
}

/*
 * Holds the settings of one bar-chart column: nested header, footer, axis and cell-font objects,
 * plus scalar values for cell text, margins, graph height, bubble size, glyph overhang, relative
 * value and negative-value display. The public constructor builds fresh parts. The protected one
 * lets a subclass pass in derived header, footer, axis and font types, which the read-only nested
 * properties then expose for the object's lifetime. Every scalar setter routes through
 * UpdateProperty except the two column margins, which compare, round and raise OnPropertyChanged
 * themselves.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System;
using ZallaRen.Common.Extensions;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    /// <summary>
    /// TAxisProperties must have a parameterless constructor because the public constructor of this
    /// class creates the axis with new TAxisProperties().
    /// </summary>
    public class ColumnTemplateProperties<TAxisProperties, TGridLineProperties> : PropertyChangedBase
        where TAxisProperties : AxisTemplateProperties<TGridLineProperties>, new()
        where TGridLineProperties : GridLineTemplateProperties
    {
        /// <summary>
        /// Kept as the concrete FontProperties so the constructors can take one, while CellFont
        /// hands it out only as FontTemplateProperties.
        /// </summary>
        private readonly FontProperties m_cellFont;
        private double m_columnMarginRight;
        private double m_columnMarginLeft;
        private double m_graphHeight;
        private double m_graphMargin;
        private double m_groupMargin;
        /// <summary>
        /// Initialised to match the declared default of GlyphOverhang, as m_relativeValue (NaN) and
        /// m_bubbleSize (25.0) are below; the other fields start at their type's default.
        /// </summary>
        private double m_glyphOverhang = 0;
        private double m_relativeValue = double.NaN;
        private double m_bubbleSize = 25.0;
        private bool m_includeNegativeValues;
        private System.Windows.TextAlignment m_defaultCellTextAlignment;
        private string? m_defaultCellText;

        public ColumnTemplateProperties() : this(new TAxisProperties(), new ColumnHeaderTemplateProperties(), new ColumnHeaderTemplateProperties(), new FontProperties())
        { }

        /// <summary>
        /// Assigns the four parts once; Header, Footer and Axis have only getters, so a subclass
        /// must choose their types here and the instances stay in place afterwards.
        /// </summary>
        protected ColumnTemplateProperties(TAxisProperties axisTemplate, ColumnHeaderTemplateProperties header, ColumnHeaderTemplateProperties footer, FontProperties cellFont)
        {
            Header = header;
            Footer = footer;
            m_cellFont = cellFont;
            Axis = axisTemplate;
        }

        [ManuscriptNestedProperty]
        public ColumnHeaderTemplateProperties Header { get; }

        [ManuscriptNestedProperty]
        public ColumnHeaderTemplateProperties Footer { get; }

        [ManuscriptNestedProperty]
        public TAxisProperties Axis { get; }

        [ManuscriptNestedProperty]
        public FontTemplateProperties CellFont => m_cellFont;

        [ManuscriptProperty("Default cell text", Default = "{s .Label}")]
        public string? DefaultCellText
        {
            get => m_defaultCellText;
            set => UpdateProperty(ref m_defaultCellText, value);
        }

        [ManuscriptProperty("Default cell text alignment", Default = System.Windows.TextAlignment.Left)]
        public System.Windows.TextAlignment DefaultCellTextAlignment
        {
            get => m_defaultCellTextAlignment;
            set => UpdateProperty(ref m_defaultCellTextAlignment, value);
        }

        [ManuscriptProperty("Column left margin", Default = 0.0)]
        public double ColumnMarginLeft
        {
            get { return m_columnMarginLeft; }
            set
            {
                // The incoming raw value is compared with the stored rounded value, so setting 2.6
                // stores 3.0; Math.Round's default banker's rounding turns 2.5 into 2 and 3.5 into
                // 4.
                if (m_columnMarginLeft != value)
                {
                    m_columnMarginLeft = Math.Round(value);
                    OnPropertyChanged(nameof(ColumnMarginLeft));
                }
            }
        }

        [ManuscriptProperty("Column right margin", Default = 0.0)]
        public double ColumnMarginRight
        {
            get { return m_columnMarginRight; }
            set
            {
                // Same rounding as ColumnMarginLeft, so only whole numbers are stored; for example
                // 7.49 becomes 7.
                if (m_columnMarginRight != value)
                {
                    m_columnMarginRight = Math.Round(value);
                    OnPropertyChanged(nameof(ColumnMarginRight));
                }
            }
        }

        [ManuscriptProperty("Graph height", Default = 10.0)]
        public double GraphHeight
        {
            get => m_graphHeight;
            // Equality is decided by DoubleExtension.IsEqualValue rather than the default
            // comparison; BubbleSize, GlyphOverhang and RelativeValue pass the same helper.
            set => UpdateProperty(ref m_graphHeight, value, DoubleExtension.IsEqualValue);
        }

        [ManuscriptProperty("Graph bubble size", Default = 25.0)]
        public double BubbleSize
        {
            get { return m_bubbleSize; }
            set
            {
                UpdateProperty(ref m_bubbleSize, value, DoubleExtension.IsEqualValue);
            }
        }

        [ManuscriptProperty("Glyph overhang", Default = 0.0)]
        public double GlyphOverhang
        {
            get => m_glyphOverhang;
            set => UpdateProperty(ref m_glyphOverhang, value, DoubleExtension.IsEqualValue);
        }

        [ManuscriptProperty("Relative value", Default = double.NaN)]
        public double RelativeValue
        {
            get => m_relativeValue;
            // RelativeValue defaults to NaN, and a plain == never reports NaN equal to itself, so
            // the comparison here is left to the supplied helper.
            set => UpdateProperty(ref m_relativeValue, value, DoubleExtension.IsEqualValue);
        }

        [ManuscriptProperty("Show negative bubbles", Default = false)]
        public bool IncludeNegativeValues
        {
            get => m_includeNegativeValues;
            set => UpdateProperty(ref m_includeNegativeValues, value);
        }
        [ManuscriptProperty("Graph margin", Default = 2.0)]
        public double GraphMargin
        {
            get => m_graphMargin;
            // Unlike the other double properties here, GraphMargin and GroupMargin call
            // UpdateProperty without the IsEqualValue helper.
            set => UpdateProperty(ref m_graphMargin, value);
        }
        [ManuscriptProperty("Group margin", Default = 0.0)]
        public double GroupMargin
        {
            get => m_groupMargin;
            set => UpdateProperty(ref m_groupMargin, value);
        }
    }
}

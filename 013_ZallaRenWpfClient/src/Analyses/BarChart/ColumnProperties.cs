/*
 * Holds the editable settings of one bar chart column as observable properties. Each setter stores
 * its value through UpdateProperty, several double setters pass DoubleExtension.IsEqualValue as
 * the comparer, and the ManuscriptProperty attributes carry each setting's label and default. The
 * header, footer, cell font and separator objects are created once in the constructor and never
 * replaced. The axis, cells and unused-series objects start null and are assigned later through
 * their setters. ColumnInformation is derived from ColumnType on every read, and Proportion
 * ignores values that are not finite and positive.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Utilities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    /// <summary>
    /// Implements IColumnConfigurationTarget on top of OrderedChannelPropertiesBase, and keeps the
    /// column's series in Channels.
    /// </summary>
    public class ColumnProperties : OrderedChannelPropertiesBase, IColumnConfigurationTarget
    {
        /// <summary>
        /// Builds a column with fresh nested objects; the header is created with true and the
        /// footer with false.
        /// </summary>
        public ColumnProperties()
            : this(new FontProperties(), new ColumnSeparatorProperties(), new ColumnHeaderProperties(true), new ColumnHeaderProperties(false))
        {}

        /// <summary>
        /// Lets derived classes supply their own nested objects. These four go into get-only
        /// properties, so what is passed here stays for the object's lifetime, while Channels
        /// always starts as a new empty collection.
        /// </summary>
        protected ColumnProperties(FontProperties cellFont, ColumnSeparatorProperties separator, ColumnHeaderProperties header, ColumnHeaderProperties footer)
        {
            CellFont = cellFont;
            Separator = separator;
            Header = header;
            Footer = footer;
            Channels = new ObservableCollection<GraphGroupProperties>();
        }

        [ManuscriptProperty("Graph group type")]
        public ColumnType ColumnType
        {
            get
            {
                return m_columnType;
            }
            set
            {
                UpdateProperty(ref m_columnType, value);
            }
        }

        /// <summary>
        /// Computed afresh on each read from ColumnType through
        /// ColumnInformation.ColumnInformationFromType, so it follows ColumnType without being
        /// stored; no separate change notification is raised for it here.
        /// </summary>
        public ColumnInformation ColumnInformation
        {
            get
            {
                return ColumnInformation.ColumnInformationFromType(ColumnType);
            }
        }

        [ManuscriptProperty("Add new series automatically", Default = false)]
        public bool AddNewSeriesAutomatically
        {
            get
            {
                return m_addNewSeriesAutomatically;
            }
            set
            {
                UpdateProperty(ref m_addNewSeriesAutomatically, value);
            }
        }

        /// <summary>
        /// Starts null, since no constructor here creates it, so readers must handle a missing
        /// value until it is assigned.
        /// </summary>
        [ManuscriptNestedProperty]
        public UnusedSeriesNestedProperties UnusedSeries
        {
            get
            {
                return m_unusedSeries;
            }
            set
            {
                UpdateProperty(ref m_unusedSeries, value);
            }
        }

        /// <summary>
        /// Header, Footer and CellFont are get-only and set only in the constructor, so bindings
        /// can hold on to these instances; changes go through their members.
        /// </summary>
        [ManuscriptNestedProperty, ActualProperty]
        public ColumnHeaderProperties Header { get; }

        [ManuscriptNestedProperty, ActualProperty]
        public ColumnHeaderProperties Footer { get; }

        [ManuscriptNestedProperty, ActualProperty]
        public FontProperties CellFont { get; }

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

        [ManuscriptProperty("Margin left", Default = 0d)]
        public double MarginLeft
        {
            get
            {
                return m_marginLeft;
            }
            set
            {
                UpdateProperty(ref m_marginLeft, value, DoubleExtension.IsEqualValue);
            }
        }

        [ManuscriptProperty("Margin right", Default = 0d)]
        public double MarginRight
        {
            get
            {
                return m_marginRight;
            }
            set
            {
                UpdateProperty(ref m_marginRight, value, DoubleExtension.IsEqualValue);
            }
        }

        /// <summary>
        /// Unlike Header and Footer, Axis has a setter and no constructor creates it, so it is null
        /// until assigned.
        /// </summary>
        [ManuscriptNestedProperty, ActualProperty]
        public AxisProperties Axis
        {
            get
            {
                return m_axis;
            }
            set
            {
                UpdateProperty(ref m_axis, value);
            }
        }

        /// <summary>
        /// The backing field is initialized to the same text as the attribute's Default, so a new
        /// instance already holds that default.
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

        [ManuscriptProperty("Use custom cell text", Default = false, IsPinning = true)]
        public bool UseCustomCellText
        {
            get
            {
                return m_useCustomCellText;
            }
            set
            {
                UpdateProperty(ref m_useCustomCellText, value);
            }
        }

        [ManuscriptProperty("Use custom cell text alignment", Default = false, IsPinning = true)]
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

        [ManuscriptProperty("Use custom symbol horizontal alignment", Default = false, IsPinning = true)]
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

        [ManuscriptProperty("symbol horizontal alignment", Default = HorizontalAlignment.Left)]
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

        /// <summary>
        /// Created in the constructor; the protected setter lets derived classes swap in another
        /// collection, which replaces the reference without going through UpdateProperty.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<GraphGroupProperties> Channels { get; protected set; }

        [ManuscriptNestedProperty]
        public CellsProperties Cells
        {
            get
            {
                return m_cells;
            }
            set
            {
                UpdateProperty(ref m_cells, value);
            }
        }

        [ManuscriptProperty("Use custom width", Default = false)]
        public bool UseCustomWidth
        {
            get
            {
                return m_useCustomWidth;
            }
            set
            {
                UpdateProperty(ref m_useCustomWidth, value);
            }
        }

        /// <summary>
        /// The field starts at 100, matching the attribute's Default, and new values are compared
        /// with DoubleExtension.IsEqualValue rather than ==.
        /// </summary>
        [ManuscriptProperty("Column width", Default = 100d)]
        public double Width
        {
            get
            {
                return m_width;
            }
            set
            {
                UpdateProperty(ref m_width, value, DoubleExtension.IsEqualValue);
            }
        }

        [ManuscriptProperty("Use proportion", Default = false)]
        public bool UseProportion
        {
            get
            {
                return m_useProportion;
            }
            set
            {
                UpdateProperty(ref m_useProportion, value);
            }
        }

        [ManuscriptProperty("Column proportion", Default = 1d)]
        public double Proportion
        {
            get
            {
                return m_proportion;
            }
            set
            {
                // Only finite positive values are accepted: 0, -1, NaN or infinity return here
                // before UpdateProperty, so the old value (1 on a new instance) stays and no
                // notification is raised.
                if (value <= 0 || double.IsNaN(value) || double.IsInfinity(value))
                {
                    return;
                }
                UpdateProperty(ref m_proportion, value, DoubleExtension.IsEqualValue);
            }
        }

        [ManuscriptNestedProperty]
        public ColumnSeparatorProperties Separator { get; }

        /// <summary>
        /// Marked PresentationProperty rather than ManuscriptProperty, and null until a context is
        /// assigned.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get
            {
                return m_expressionContext;
            }
            set
            {
                UpdateProperty(ref m_expressionContext, value);
            }
        }

        private ColumnType m_columnType;
        private bool m_addNewSeriesAutomatically;
        private UnusedSeriesNestedProperties m_unusedSeries;
        /// <summary>
        /// The field initializers here (cell text, width 100, proportion 1) match the attributes'
        /// Default values; the other fields start at their type defaults.
        /// </summary>
        private string m_defaultCellText = "{s .Label}";
        private bool m_useCustomCellText;
        private bool m_useCustomCellTextAlignment;
        private TextAlignment m_defaultCellTextAlignment;
        private bool m_useCustomSymbolHorizontalAlignment;
        private HorizontalAlignment m_symbolHorizontalAlignment;

        private AxisProperties m_axis;
        private CellsProperties m_cells;
        private bool m_useCustomWidth;
        private double m_width = 100;
        private bool m_useProportion;
        private double m_proportion = 1;

        private bool m_useCustomMargin;
        private double m_marginRight;
        private double m_marginLeft;

        private IExpressionContext m_expressionContext;
    }
}

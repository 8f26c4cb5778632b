/*
 * Holds every setting of one bar chart column: its graph group type, header, footer, cell font,
 * default cell text, margins, width or proportion, axis, separator and the ordered collection of
 * graph groups it shows. The public constructor builds fresh nested objects and gives the header a
 * ShowScaling default of true and the footer false; the protected one lets subclasses pass their
 * own. The get-only nested objects stay the same instances for the column's life. Axis, Cells and
 * UnusedSeries are replaceable and start as null because no constructor assigns them. Scalar
 * settings are stored through UpdateProperty.
 */
using System.Collections.ObjectModel;
using System.Windows;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class ColumnProperties : OrderedChannelPropertiesBase
	{
		#region Constructors

		/// <summary>
		/// The header and footer differ only in the ShowScaling default passed in: true for the
		/// header and false for the footer.
		/// </summary>
		public ColumnProperties()
			: this(
				new FontProperties(),
				new ColumnSeparatorProperties(),
				new ColumnHeaderProperties(true),
				new ColumnHeaderProperties(false))
		{
		}

		protected ColumnProperties(
			FontProperties cellFont,
			ColumnSeparatorProperties separator,
			ColumnHeaderProperties header,
			ColumnHeaderProperties footer)
		{
			CellFont = cellFont;
			Separator = separator;
			Header = header;
			Footer = footer;
			// Channels starts empty in every instance. Its setter is protected, so only subclasses
			// can swap the collection itself, while other code adds or removes graph groups in
			// place.
			Channels = new ObservableCollection<GraphGroupProperties>();
		}

		#endregion

		#region ColumnType

		private ColumnType m_columnType;

		[ManuscriptProperty("Graph group type")]
		public ColumnType ColumnType
		{
			get { return m_columnType; }
			set { UpdateProperty(ref m_columnType, value); }
		}

		/// <summary>
		/// Computed on every read from the current ColumnType, so it always matches the type with
		/// no cached state to refresh.
		/// </summary>
		public ColumnInformation ColumnInformation => ColumnInformation.ColumnInformationFromType(ColumnType);

		#endregion

		#region AddNewSeriesAutomatically

		private bool m_addNewSeriesAutomatically;

		[ManuscriptProperty("Add new series automatically", Default = false)]
		public bool AddNewSeriesAutomatically
		{
			get { return m_addNewSeriesAutomatically; }
			set { UpdateProperty(ref m_addNewSeriesAutomatically, value); }
		}

		#endregion

		#region UnusedSeries

		private UnusedSeriesNestedProperties m_unusedSeries;

		[ManuscriptNestedProperty]
		public UnusedSeriesNestedProperties UnusedSeries
		{
			get { return m_unusedSeries; }
			set { UpdateProperty(ref m_unusedSeries, value); }
		}

		#endregion

		#region Header

		[ManuscriptNestedProperty, ActualProperty]
		public ColumnHeaderProperties Header { get; }

		#endregion

		#region Footer

		[ManuscriptNestedProperty, ActualProperty]
		public ColumnHeaderProperties Footer { get; }

		#endregion

		#region CellFont

		[ManuscriptNestedProperty, ActualProperty]
		public FontProperties CellFont { get; }

		#endregion

		#region UseCustomMargin

		private bool m_useCustomMargin;

		[ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
		public bool UseCustomMargin
		{
			get { return m_useCustomMargin; }
			set { UpdateProperty(ref m_useCustomMargin, value); }
		}

		#endregion

		#region MarginLeft
		private double m_marginLeft;

		[ManuscriptProperty("Margin left", Default = 0d)]
		public double MarginLeft
		{
			get { return m_marginLeft; }
			// Doubles are passed to UpdateProperty with DoubleExtension.IsEqualValue as the
			// comparison that decides whether the value changed, rather than plain equality.
			set { UpdateProperty(ref m_marginLeft, value, DoubleExtension.IsEqualValue); }
		}

		#endregion

		#region MarginRight
		private double m_marginRight;

		[ManuscriptProperty("Margin right", Default = 0d)]
		public double MarginRight
		{
			get { return m_marginRight; }
			set { UpdateProperty(ref m_marginRight, value, DoubleExtension.IsEqualValue); }
		}

		#endregion

		#region Axis

		private AxisProperties<GridLineProperties> m_axis;

		[ManuscriptNestedProperty, ActualProperty]
		public AxisProperties<GridLineProperties> Axis
		{
			get { return m_axis; }
			set { UpdateProperty(ref m_axis, value); }
		}

		#endregion

		#region DefaultCellText

		/// <summary>
		/// The field initialiser equals the attribute default, so a new column holds that same
		/// template string before any manuscript value is applied.
		/// </summary>
		private string m_defaultCellText = "{s .Label}";

		[ManuscriptProperty("Default cell text", Default = "{s .Label}")]
		public string DefaultCellText
		{
			get { return m_defaultCellText; }
			set { UpdateProperty(ref m_defaultCellText, value); }
		}

		#endregion

		#region DefaultCellTextAlignment

		private TextAlignment m_defaultCellTextAlignment;

		[ManuscriptProperty("Default cell text alignment", Default = TextAlignment.Left)]
		public TextAlignment DefaultCellTextAlignment
		{
			get { return m_defaultCellTextAlignment; }
			set { UpdateProperty(ref m_defaultCellTextAlignment, value); }
		}

		#endregion

		#region Channels

		[ManuscriptChannelsProperty]
		public ObservableCollection<GraphGroupProperties> Channels { get; protected set; }

		#endregion

		#region Cells

		private CellsProperties m_cells;

		[ManuscriptNestedProperty]
		public CellsProperties Cells
		{
			get { return m_cells; }
			set { UpdateProperty(ref m_cells, value); }
		}

		#endregion

		#region UseCustomWidth

		private bool m_useCustomWidth;

		[ManuscriptProperty("Use custom width", Default = false)]
		public bool UseCustomWidth
		{
			get { return m_useCustomWidth; }
			set { UpdateProperty(ref m_useCustomWidth, value); }
		}

		#endregion

		#region Width

		/// <summary>
		/// Initialised to 100 to match the attribute default.
		/// </summary>
		private double m_width = 100.0;

		[ManuscriptProperty("Column width", Default = 100.0)]
		public double Width
		{
			get { return m_width; }
			set { UpdateProperty(ref m_width, value, DoubleExtension.IsEqualValue); }
		}

		#endregion

		#region UseProportion

		private bool m_useProportion;

		[ManuscriptProperty("Use proportion", Default = false)]
		public bool UseProportion
		{
			get { return m_useProportion; }
			set { UpdateProperty(ref m_useProportion, value); }
		}

		#endregion

		#region Proportion

		/// <summary>
		/// Starts at 1.0, and the setter below keeps it a finite number above zero.
		/// </summary>
		private double m_proportion = 1.0;

		[ManuscriptProperty("Column proportion", Default = 1.0)]
		public double Proportion
		{
			get { return m_proportion; }
			set
			{
				// Zero, negative, NaN and infinite values are dropped without notice. Setting -2
				// or double.PositiveInfinity leaves the previous proportion, for example 1.0, in
				// place.
				if (value <= 0.0 || double.IsNaN(value) || double.IsInfinity(value)) return;

				UpdateProperty(ref m_proportion, value, DoubleExtension.IsEqualValue);
			}
		}

		#endregion

		#region Separator

		[ManuscriptNestedProperty]
		public ColumnSeparatorProperties Separator { get; }

		#endregion

		#region ExpressionContext

		private IExpressionContext m_expressionContext;

		/// <summary>
		/// Marked PresentationProperty instead of the ManuscriptProperty attribute carried by the
		/// column's stored settings above.
		/// </summary>
		[PresentationProperty]
		public IExpressionContext ExpressionContext
		{
			get { return m_expressionContext; }
			set { UpdateProperty(ref m_expressionContext, value); }
		}

		#endregion
	}
}

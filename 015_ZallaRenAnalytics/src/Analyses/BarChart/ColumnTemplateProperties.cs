/*
 * Holds the template-level settings shared by columns: header, footer, axis and cell font objects,
 * plus scalar graph sizes and margins. The two type parameters let a subclass pick its axis
 * template class, and the new() constraint lets the public constructor build one. Header, footer,
 * axis and cell font are get-only and fixed by the constructor. Most scalars go through
 * UpdateProperty, but the two column margins round to whole numbers in their own setters and raise
 * OnPropertyChanged themselves.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class ColumnTemplateProperties<TAxisProperties, TGridLineProperties> : PropertyChangedBase
		where TAxisProperties : AxisTemplateProperties<TGridLineProperties>, new()
		where TGridLineProperties : GridLineTemplateProperties
	{
		#region Constructors

		/// <summary>
		/// The header and footer get separate ColumnHeaderTemplateProperties instances, so changing
		/// one never alters the other.
		/// </summary>
		public ColumnTemplateProperties()
			: this(
				new TAxisProperties(),
				new ColumnHeaderTemplateProperties(),
				new ColumnHeaderTemplateProperties(),
				new FontProperties())
		{
		}

		protected ColumnTemplateProperties(
			TAxisProperties axisTemplate,
			ColumnHeaderTemplateProperties header,
			ColumnHeaderTemplateProperties footer,
			FontProperties cellFont)
		{
			Header = header;
			Footer = footer;
			m_cellFont = cellFont;
			Axis = axisTemplate;
		}

		#endregion

		#region Header

		[ManuscriptNestedProperty]
		public ColumnHeaderTemplateProperties Header { get; }

		#endregion

		#region Footer

		[ManuscriptNestedProperty]
		public ColumnHeaderTemplateProperties Footer { get; }

		#endregion

		#region Axis

		[ManuscriptNestedProperty]
		public TAxisProperties Axis { get; }

		#endregion

		#region CellFont

		private readonly FontProperties m_cellFont;

		/// <summary>
		/// Exposed as the base FontTemplateProperties type even though the stored object is a
		/// FontProperties, so its font flags are reachable only by casting. The property is
		/// read-only.
		/// </summary>
		[ManuscriptNestedProperty]
		public FontTemplateProperties CellFont
		{
			get { return m_cellFont; }
		}

		#endregion

		#region ColumnMarginLeft

		/// <summary>
		/// Backs ColumnMarginRight; the field for ColumnMarginLeft is declared in the next region.
		/// </summary>
		private double m_columnMarginRight;

		[ManuscriptProperty("Column left margin", Default = 0)]
		public double ColumnMarginLeft
		{
			get { return m_columnMarginLeft; }
			set
			{
				// The incoming value is compared before rounding, and then Math.Round of it is
				// stored. Setting 3.6 stores 4. Setting 4.2 next differs from 4, so it stores 4
				// again and still raises ColumnMarginLeft. Math.Round rounds halves to even, so
				// 2.5 becomes 2.
				if (m_columnMarginLeft != value)
				{
					m_columnMarginLeft = System.Math.Round(value);
					OnPropertyChanged(nameof(ColumnMarginLeft));
				}
			}
		}

		#endregion

		#region ColumnMarginRight

		/// <summary>
		/// Backs ColumnMarginLeft, although it is declared in this region.
		/// </summary>
		private double m_columnMarginLeft;

		[ManuscriptProperty("Column right margin", Default = 0)]
		public double ColumnMarginRight
		{
			get { return m_columnMarginRight; }
			set
			{
				// Follows the same compare-then-round rule: setting 0.4 differs from 0, so it
				// stores 0 and raises ColumnMarginRight.
				if (m_columnMarginRight != value)
				{
					m_columnMarginRight = System.Math.Round(value);
					OnPropertyChanged(nameof(ColumnMarginRight));
				}
			}
		}

		#endregion

		#region GraphHeight

		private double m_graphHeight;

		[ManuscriptProperty("Graph height", Default = 10.0)]
		public double GraphHeight
		{
			get { return m_graphHeight; }
			set { UpdateProperty(ref m_graphHeight, value, DoubleExtension.IsEqualValue); }
		}

		#endregion

		#region BubbleSize

		private double m_bubbleSize = 25.0;

		[ManuscriptProperty("Graph bubble size", Default = 25.0)]
		public double BubbleSize
		{
			get { return m_bubbleSize; }
			set { UpdateProperty(ref m_bubbleSize, value, DoubleExtension.IsEqualValue); }
		}

		#endregion

		#region GlyphOverhang

		private double m_glyphOverhang;

		[ManuscriptProperty("Glyph overhang", Default = 0.0)]
		public double GlyphOverhang
		{
			get { return m_glyphOverhang; }
			set { UpdateProperty(ref m_glyphOverhang, value, DoubleExtension.IsEqualValue); }
		}

		#endregion

		#region RelativeValue

		/// <summary>
		/// Starts at NaN and NaN is also the declared default. Because NaN == NaN is false in C#,
		/// whether assigning NaN again counts as a change rests on DoubleExtension.IsEqualValue.
		/// </summary>
		private double m_relativeValue = double.NaN;

		[ManuscriptProperty("Relative value", Default = double.NaN)]
		public double RelativeValue
		{
			get { return m_relativeValue; }
			set { UpdateProperty(ref m_relativeValue, value, DoubleExtension.IsEqualValue); }
		}

		#endregion

		#region IncludeNegativeValues

		private bool m_includeNegativeValues;

		[ManuscriptProperty("Show negative bubbles", Default = false)]
		public bool IncludeNegativeValues
		{
			get { return m_includeNegativeValues; }
			set { UpdateProperty(ref m_includeNegativeValues, value); }
		}

		#endregion

		#region GraphMargin

		private double m_graphMargin;

		[ManuscriptProperty("Graph margin", Default = 2d)]
		public double GraphMargin
		{
			get { return m_graphMargin; }
			// GraphMargin and GroupMargin use UpdateProperty's default comparison, not
			// DoubleExtension.IsEqualValue.
			set { UpdateProperty(ref m_graphMargin, value); }
		}

		#endregion

		#region GroupMargin

		private double m_groupMargin;

		[ManuscriptProperty("Group margin", Default = 0.0)]
		public double GroupMargin
		{
			get { return m_groupMargin; }
			set { UpdateProperty(ref m_groupMargin, value); }
		}

		#endregion
	}
}

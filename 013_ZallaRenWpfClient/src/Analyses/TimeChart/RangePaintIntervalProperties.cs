/*
 * Describes one painted interval of a chart: its start and end points in time, a fill color, a
 * custom-style switch and a sort order. Each of these five values has a Source string whose
 * attribute names it in VariableTargets. Every setter goes through UpdateProperty; ChannelId alone
 * is a plain auto-property.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Windows.Media;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	[ManuscriptGenerator]
	public class RangePaintIntervalProperties : PropertyChangedBase
	{
		/// <summary>
		/// Start and End begin as PointInTime.Empty, and their attributes give an empty string as
		/// the default; Color starts as White and UseCustomStyle as true, matching their
		/// attributes.
		/// </summary>
		private PointInTime m_start = PointInTime.Empty;
		private PointInTime m_end = PointInTime.Empty;
		private Color m_color = Colors.White;
		private bool m_useCustomStyle = true;
		/// <summary>
		/// With no initializer the sort order starts at 0, and its attribute declares no Default.
		/// </summary>
		private int m_sortOrder;

		private string m_sortOrderSource;
		private string m_startSource;
		private string m_endSource;
		private string m_colorSource;
		private string m_useCustomStyleSource;

		/// <summary>
		/// Set directly, bypassing UpdateProperty.
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string ChannelId { get; set; }

		[ManuscriptProperty("Range paint sort order")]
		public int SortOrder
		{
			get { return m_sortOrder; }
			set { UpdateProperty(ref m_sortOrder, value); }
		}

		[ManuscriptProperty("Range paint interval start", Default = "")]
		public PointInTime Start
		{
			get { return m_start; }
			set { UpdateProperty(ref m_start, value); }
		}

		[ManuscriptProperty("Range paint interval end", Default = "")]
		public PointInTime End
		{
			get { return m_end; }
			set { UpdateProperty(ref m_end, value); }
		}

		[ManuscriptProperty("Range paint interval color", Default = "White")]
		public Color Color
		{
			get { return m_color; }
			set { UpdateProperty(ref m_color, value); }
		}

		[ManuscriptProperty("Range paint is custom", Default = true)]
		public bool UseCustomStyle
		{
			get { return m_useCustomStyle; }
			set { UpdateProperty(ref m_useCustomStyle, value); }
		}

		/// <summary>
		/// The target names are string literals, so renaming SortOrder, Start, End, Color or
		/// UseCustomStyle means editing these literals as well.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "SortOrder" })]
		public string SortOrderSource
		{
			get { return m_sortOrderSource; }
			set { UpdateProperty(ref m_sortOrderSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Start" })]
		public string StartSource
		{
			get { return m_startSource; }
			set { UpdateProperty(ref m_startSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "End" })]
		public string EndSource
		{
			get { return m_endSource; }
			set { UpdateProperty(ref m_endSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Color" })]
		public string ColorSource
		{
			get { return m_colorSource; }
			set { UpdateProperty(ref m_colorSource, value); }
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomStyle" })]
		public string UseCustomStyleSource
		{
			get { return m_useCustomStyleSource; }
			set { UpdateProperty(ref m_useCustomStyleSource, value); }
		}
	}
}

/*
 * Holds the settings of one painted time range on a time chart, one record per channel, matched
 * through ChannelId when the collection loads. Each value property (sort order, start, end, color,
 * custom-style flag) has a paired string source property whose VariableTargets names it. When a
 * source starts with Variable\ and names a known document variable, ApplyVariablesGenerated
 * converts that variable's value and stores it in the store under the target property's name.
 * Value properties write through UpdateProperty, while source properties write through
 * SetProperty.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Class RangePaintIntervalProperties.
	/// </summary>
	[CLSCompliant(false)]
	[ManuscriptGenerator()]
	public partial class RangePaintIntervalProperties : ChannelIdPropertiesBase, IRangePaintTemplate
	{
		

		#region SortOrder

		/// <summary>
		/// If the store holds no value and no default provider exists, loading sets this to the
		/// Int32 instance that the converter creates.
		/// </summary>
		private int m_sortOrder;

		[ManuscriptProperty("Range paint sort order")]
		public int SortOrder
		{
			get { return this.m_sortOrder; }
			set { UpdateProperty(ref m_sortOrder, value); }
		}
		#endregion
		#region Start

		/// <summary>
		/// Empty matches the attribute Default of an empty string; if nothing is stored and no
		/// default provider exists, loading converts "" to a PointInTime instead.
		/// </summary>
		private PointInTime m_start = PointInTime.Empty;

		[ManuscriptProperty("Range paint interval start", Default = "")]
		public PointInTime Start
		{
			get { return this.m_start; }
			set { UpdateProperty(ref m_start, value); }
		}
		#endregion
		#region End

		private PointInTime m_end = PointInTime.Empty;

		[ManuscriptProperty("Range paint interval end", Default = "")]
		public PointInTime End
		{
			get { return this.m_end; }
			set { UpdateProperty(ref m_end, value); }
		}
		#endregion
		#region Color

		/// <summary>
		/// If nothing is stored and no default provider exists, loading converts the string White
		/// through the converter, which matches this initializer.
		/// </summary>
		private Color m_color = Colors.White;

		[ManuscriptProperty("Range paint interval color", Default = "White")]
		public Color Color
		{
			get { return this.m_color; }
			set { UpdateProperty(ref m_color, value); }
		}
		#endregion
		#region UseCustomStyle

		/// <summary>
		/// In the same case, loading falls back to true.
		/// </summary>
		private bool m_useCustomStyle = true;

		[ManuscriptProperty("Range paint is custom", Default = true)]
		public bool UseCustomStyle
		{
			get { return this.m_useCustomStyle; }
			set { UpdateProperty(ref m_useCustomStyle, value); }
		}
		#endregion
		#region SortOrderSource

		/// <summary>
		/// Only values that start with Variable\ are looked up among the document variables; an
		/// unknown key resets the stored source to null and leaves SortOrder as it was.
		/// </summary>
		private string m_sortOrderSource;

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "SortOrder" })]
		public string SortOrderSource
		{
			get { return this.m_sortOrderSource; }
			set { SetProperty(ref m_sortOrderSource, value); }
		}
		#endregion
		#region StartSource

		private string m_startSource;

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Start" })]
		public string StartSource
		{
			get { return this.m_startSource; }
			set { SetProperty(ref m_startSource, value); }
		}
		#endregion
		#region EndSource

		private string m_endSource;

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "End" })]
		public string EndSource
		{
			get { return this.m_endSource; }
			set { SetProperty(ref m_endSource, value); }
		}
		#endregion
		#region ColorSource

		private string m_colorSource;

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Color" })]
		public string ColorSource
		{
			get { return this.m_colorSource; }
			set { SetProperty(ref m_colorSource, value); }
		}
		#endregion
		#region UseCustomStyleSource

		private string m_useCustomStyleSource;

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "UseCustomStyle" })]
		public string UseCustomStyleSource
		{
			get { return this.m_useCustomStyleSource; }
			set { SetProperty(ref m_useCustomStyleSource, value); }
		}
		#endregion
	}
}

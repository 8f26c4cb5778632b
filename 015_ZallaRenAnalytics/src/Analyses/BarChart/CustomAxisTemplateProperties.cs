/*
 * Extends the axis template with five boolean flags, each false by default and marked IsPinning.
 * They are named after axis location, grid lines, minor tick marks, tick mark colour and tick
 * mode. Each flag is stored through UpdateProperty independently of the others. The protected
 * constructor forwards a font to AxisTemplateProperties so subclasses can supply their own.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class CustomAxisTemplateProperties : AxisTemplateProperties<GridLineTemplateProperties>
	{
		#region Constructors

		/// <summary>
		/// This is the overload the public constructor of CustomColumnTemplateProperties uses to
		/// create its axis.
		/// </summary>
		public CustomAxisTemplateProperties()
		{
		}

		/// <summary>
		/// The font passed here is a FontProperties, the font class that carries its own custom
		/// text flags.
		/// </summary>
		protected CustomAxisTemplateProperties(FontProperties font)
			: base(font)
		{
		}

		#endregion

		#region UseCustomAxisLocation

		private bool m_useCustomAxisLocation;

		[ManuscriptProperty("Use custom axis location", Default = false, IsPinning = true)]
		public bool UseCustomAxisLocation
		{
			get { return m_useCustomAxisLocation; }
			set { UpdateProperty(ref m_useCustomAxisLocation, value); }
		}

		#endregion

		#region UseCustomGridLines

		private bool m_useCustomGridLines;

		[ManuscriptProperty("Use custom grid lines", Default = false, IsPinning = true)]
		public bool UseCustomGridLines
		{
			get { return m_useCustomGridLines; }
			set { UpdateProperty(ref m_useCustomGridLines, value); }
		}

		#endregion

		#region UseCustomMinorTickMarks
		private bool m_useCustomMinorTickMarks;

		[ManuscriptProperty("Use custom minor tick marks", Default = false, IsPinning = true)]
		public bool UseCustomMinorTickMarks
		{
			get { return m_useCustomMinorTickMarks; }
			set { UpdateProperty(ref m_useCustomMinorTickMarks, value); }
		}

		#endregion

		#region UseCustomTickMarkColor
		private bool m_useCustomTickMarkColor;

		[ManuscriptProperty("Use custom tick mark color", Default = false, IsPinning = true)]
		public bool UseCustomTickMarkColor
		{
			get { return m_useCustomTickMarkColor; }
			set { UpdateProperty(ref m_useCustomTickMarkColor, value); }
		}

		#endregion

		#region UseCustomTickMode
		private bool m_useCustomTickMode;

		[ManuscriptProperty("Use custom tick mode", Default = false, IsPinning = true)]
		public bool UseCustomTickMode
		{
			get { return m_useCustomTickMode; }
			set { UpdateProperty(ref m_useCustomTickMode, value); }
		}

		#endregion
	}
}

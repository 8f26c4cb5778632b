/*
 * Extends the border template settings with five boolean flags, one per border setting by name:
 * background color, border color, margin, border width and rounding. Each flag is marked as
 * pinning, defaults to false and is stored through the base class's UpdateProperty helper, and the
 * class itself never reads them.
 */
using ZallaRen.Analytics.Analyses.ChartElements;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses
{
	[ManuscriptGenerator]
	public class BorderProperties : BorderTemplateProperties
	{
		public BorderProperties()
			: base()
		{
		}

		/// <summary>
		/// All five fields start false, which agrees with the Default = false declared on each
		/// property attribute.
		/// </summary>
		private bool m_useCustomBackgroundColor;
		private bool m_useCustomBorderColor;
		private bool m_useCustomMargin;
		private bool m_useCustomBorderWidth;
		private bool m_useCustomBorderRounding;

		[ManuscriptProperty("Use custom background color", IsPinning = true, Default = false)]
		public bool UseCustomBackgroundColor
		{
			get { return m_useCustomBackgroundColor; }
			set { UpdateProperty(ref m_useCustomBackgroundColor, value); }
		}

		[ManuscriptProperty("Use custom border color", IsPinning = true, Default = false)]
		public bool UseCustomBorderColor
		{
			get { return m_useCustomBorderColor; }
			set { UpdateProperty(ref m_useCustomBorderColor, value); }
		}

		[ManuscriptProperty("Use custom margin", IsPinning = true, Default = false)]
		public bool UseCustomMargin
		{
			get { return m_useCustomMargin; }
			set { UpdateProperty(ref m_useCustomMargin, value); }
		}

		[ManuscriptProperty("Use custom border width", IsPinning = true, Default = false)]
		public bool UseCustomBorderWidth
		{
			get { return m_useCustomBorderWidth; }
			set { UpdateProperty(ref m_useCustomBorderWidth, value); }
		}

		[ManuscriptProperty("Use custom border rounding", IsPinning = true, Default = false)]
		public bool UseCustomBorderRounding
		{
			get { return m_useCustomBorderRounding; }
			set { UpdateProperty(ref m_useCustomBorderRounding, value); }
		}
	}
}

/*
 * Specialises the column template to use CustomAxisTemplateProperties and
 * CustomColumnHeaderTemplateProperties. It adds eight boolean flags, each false by default and
 * marked IsPinning, named after the margin, graph height, bubble size, glyph overhang, relative
 * value, negative bubbles, group margin and graph margin settings. The public constructor builds
 * the custom axis, a separate header and footer and a fresh cell font. It then hands them to the
 * base, which fixes them for the object's life.
 */
#region Using Directives

using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;

#endregion Using Directives

namespace ZallaRen.Analytics.Analyses.BarChart
{
	#region CustomColumnTemplateProperties Class

	public class CustomColumnTemplateProperties
		: ColumnTemplateProperties<CustomAxisTemplateProperties, GridLineTemplateProperties>
	{
		#region Constructors

		public CustomColumnTemplateProperties() :
			this(
				new CustomAxisTemplateProperties(),
				new CustomColumnHeaderTemplateProperties(),
				new CustomColumnHeaderTemplateProperties(),
				new FontProperties())
		{
		}

		/// <summary>
		/// The parameters are typed to the custom subclasses, so a subclass must pass custom
		/// headers and a custom axis. The base stores them under its more general property types.
		/// </summary>
		protected CustomColumnTemplateProperties(
			CustomAxisTemplateProperties axisTemplate,
			CustomColumnHeaderTemplateProperties header,
			CustomColumnHeaderTemplateProperties footer,
			FontProperties cellFont)
			: base(axisTemplate, header, footer, cellFont)
		{
		}

		#endregion

		#region UseCustomMargin

		private bool m_useCustomMargin;

		/// <summary>
		/// A template-level flag, separate from the property of the same name on ColumnProperties.
		/// </summary>
		[ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
		public bool UseCustomMargin
		{
			get { return m_useCustomMargin; }
			set { UpdateProperty(ref m_useCustomMargin, value); }
		}

		#endregion

		#region UseCustomGraphHeight
		private bool m_useCustomGraphHeight;

		[ManuscriptProperty("Use custom graph height", Default = false, IsPinning = true)]
		public bool UseCustomGraphHeight
		{
			get { return m_useCustomGraphHeight; }
			set { UpdateProperty(ref m_useCustomGraphHeight, value); }
		}

		#endregion

		#region UseCustomBubbleSize
		private bool m_useCustomBubbleSize;

		[ManuscriptProperty("Use custom bubble size", Default = false, IsPinning = true)]
		public bool UseCustomBubbleSize
		{
			get { return m_useCustomBubbleSize; }
			set { UpdateProperty(ref m_useCustomBubbleSize, value); }
		}

		#endregion

		#region UseCustomGlyphOverhang
		private bool m_useCustomGlyphOverhang;

		[ManuscriptProperty("Use custom glyph overhang", Default = false, IsPinning = true)]
		public bool UseCustomGlyphOverhang
		{
			get { return m_useCustomGlyphOverhang; }
			set { UpdateProperty(ref m_useCustomGlyphOverhang, value); }
		}

		#endregion

		#region UseCustomRelativeValue

		private bool m_useCustomRelativeValue;

		[ManuscriptProperty("Use custom relative value", Default = false, IsPinning = true)]
		public bool UseCustomRelativeValue
		{
			get { return m_useCustomRelativeValue; }
			set { UpdateProperty(ref m_useCustomRelativeValue, value); }
		}

		#endregion

		#region UseCustomIncludeNegativeValues

		/// <summary>
		/// Holds the UseCustomIncludeNegativeValues flag. This private field is separate from the
		/// base class field of the same name that holds IncludeNegativeValues, so the two values
		/// never share storage.
		/// </summary>
		private bool m_includeNegativeValues;

		[ManuscriptProperty("Use custom show negative bubbles", Default = false, IsPinning = true)]
		public bool UseCustomIncludeNegativeValues
		{
			get { return m_includeNegativeValues; }
			set { UpdateProperty(ref m_includeNegativeValues, value); }
		}

		#endregion

		#region UseCustomGroupMargin
		private bool m_useCustomGroupMargin;

		[ManuscriptProperty("Use custom group margin", Default = false, IsPinning = true)]
		public bool UseCustomGroupMargin
		{
			get { return m_useCustomGroupMargin; }
			set { UpdateProperty(ref m_useCustomGroupMargin, value); }
		}

		#endregion

		#region UseCustomGraphMargin
		private bool m_useCustomGraphMargin;

		[ManuscriptProperty("Use custom graph margin", Default = false, IsPinning = true)]
		public bool UseCustomGraphMargin
		{
			get { return m_useCustomGraphMargin; }
			set { UpdateProperty(ref m_useCustomGraphMargin, value); }
		}

		#endregion
	}
}
#endregion

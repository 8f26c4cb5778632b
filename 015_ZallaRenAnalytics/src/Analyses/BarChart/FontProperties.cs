/*
 * Adds three boolean flags, for text style, text colour and text margin, to the template font
 * settings; each is false by default and marked IsPinning.
 */
using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using Unity;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class FontProperties : FontTemplateProperties
	{
		#region Constructors

		/// <summary>
		/// InjectionConstructor makes Unity build this type through the parameterless overload,
		/// which starts with a regular weight.
		/// </summary>
		[InjectionConstructor]
		public FontProperties()
			: this(FontWeights.Regular)
		{
		}

		/// <summary>
		/// The weight becomes both the starting FontWeight and the value GetDefaultValue reports.
		/// This is how ColumnHeaderProperties gets a bold default, by passing FontWeights.Bold.
		/// </summary>
		public FontProperties(FontWeight defaultFontWeight)
			: base(defaultFontWeight)
		{
		}

		#endregion

		#region UseCustomTextStyle

		private bool m_useCustomTextStyle;

		[ManuscriptProperty("Use custom text style", Default = false, IsPinning = true)]
		public bool UseCustomTextStyle
		{
			get { return m_useCustomTextStyle; }
			set { UpdateProperty(ref m_useCustomTextStyle, value); }
		}

		#endregion

		#region UseCustomTextColor

		private bool m_useCustomTextColor;

		[ManuscriptProperty("Use custom text color", Default = false, IsPinning = true)]
		public bool UseCustomTextColor
		{
			get { return m_useCustomTextColor; }
			set { UpdateProperty(ref m_useCustomTextColor, value); }
		}

		#endregion

		#region UseCustomTextMargin

		private bool m_useCustomTextMargin;

		[ManuscriptProperty("Use custom text margin", Default = false, IsPinning = true)]
		public bool UseCustomTextMargin
		{
			get { return m_useCustomTextMargin; }
			set { UpdateProperty(ref m_useCustomTextMargin, value); }
		}

		#endregion
	}
}

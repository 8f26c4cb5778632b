/*
 * Extends the border template settings with five on/off flags whose names pair with its
 * background, border color, margin, border width and rounding settings. Each flag is a field that
 * starts false, exposed through a property whose attribute also declares false as the default and
 * marks it as pinning, and each setter passes its value and name to UpdateProperty.
 */
using System.Windows;
using System.Xml.Serialization;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
namespace ZallaRen.Analytics.Analyses.BarChart
{
public class BorderProperties : BorderTemplateProperties
		{
		bool m_useCustomBackgroundColor;
		/// <summary>
		/// Default = false here matches the field's own initial value, so a freshly built instance
		/// and the declared default agree.
		/// </summary>
		[ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
		public bool UseCustomBackgroundColor
			{
			get
				{
				return m_useCustomBackgroundColor;
				}
			set
				{
				UpdateProperty(ref m_useCustomBackgroundColor, value, "UseCustomBackgroundColor");
				}
			}
		bool m_useCustomBorderColor;
		[ManuscriptProperty("Use custom border color", Default = false, IsPinning = true)]
		public bool UseCustomBorderColor
			{
			get
				{
				return m_useCustomBorderColor;
				}
			set
				{
				UpdateProperty(ref m_useCustomBorderColor, value, "UseCustomBorderColor");
				}
			}

		bool m_useCustomMargin;
		[ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
		public bool UseCustomMargin
			{
			get
				{
				return m_useCustomMargin;
				}
			set
				{
				UpdateProperty(ref m_useCustomMargin, value, "UseCustomMargin");
				}
			}

		bool m_useCustomBorderWidth;
		[ManuscriptProperty("Use custom border width", Default = false, IsPinning = true)]
		public bool UseCustomBorderWidth
			{
			get
				{
				return m_useCustomBorderWidth;
				}
			set
				{
				UpdateProperty(ref m_useCustomBorderWidth, value, "UseCustomBorderWidth");
				}
			}

		bool m_useCustomBorderRounding;
		[ManuscriptProperty("Use custom border rounding", Default = false, IsPinning = true)]
		public bool UseCustomBorderRounding
			{
			get
				{
				return m_useCustomBorderRounding;
				}
			set
				{
				UpdateProperty(ref m_useCustomBorderRounding, value, "UseCustomBorderRounding");
				}
			}
		}
}

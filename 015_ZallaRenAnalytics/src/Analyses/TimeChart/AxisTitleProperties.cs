/*
 * Font, colour, alignment, location and distance settings for an axis title, each kept in a
 * backing field and set through UpdateProperty. Field initializers give the values the
 * ManuscriptProperty attributes name as Default, such as size 13 and black, centred text.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Windows;
using System.Windows.Media;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
	public class AxisTitleProperties : PropertyChangedBase
	{
		/// <summary>
		/// The FontStyle and FontStretch attributes name no Default, so Normal and Medium here are
		/// simply the starting values.
		/// </summary>
		private double m_fontSize = 13.0;
		private FontStyle m_fontStyle = FontStyles.Normal;
		private FontStretch m_fontStretch = FontStretches.Medium;
		/// <summary>
		/// Starts Light, as the attribute Default says.
		/// </summary>
		private FontWeight m_fontWeight = FontWeights.Light;
		private Color m_textColor = Colors.Black;
		/// <summary>
		/// Center is not TextAlignment's zero value, which is Left, so without this initializer the
		/// title would start left-aligned.
		/// </summary>
		private TextAlignment m_textAlignment = TextAlignment.Center;
		/// <summary>
		/// Starts null, and its attribute names no Default.
		/// </summary>
		private FontFamily m_fontFamily;
		private AxisTitleLocation m_location;
		/// <summary>
		/// Starts at 2.0 to match the attribute's Default.
		/// </summary>
		private double m_distance = 2.0;

		[ManuscriptProperty("Title font family")]
		public FontFamily FontFamily { get { return m_fontFamily; } set { UpdateProperty(ref m_fontFamily, value); } }

		[ManuscriptProperty("Title font size", Default = "13")]
		public double FontSize { get { return m_fontSize; } set { UpdateProperty(ref m_fontSize, value); } }

		[ManuscriptProperty("Title font style")]
		public FontStyle FontStyle { get { return m_fontStyle; } set { UpdateProperty(ref m_fontStyle, value); } }

		[ManuscriptProperty("Title font weight", Default = "Light")]
		public FontWeight FontWeight { get { return m_fontWeight; } set { UpdateProperty(ref m_fontWeight, value); } }

		[ManuscriptProperty("Title font strech")]
		public FontStretch FontStretch { get { return m_fontStretch; } set { UpdateProperty(ref m_fontStretch, value); } }

		[ManuscriptProperty("Title text color", Default = "Black")]
		public Color TextColor { get { return m_textColor; } set { UpdateProperty(ref m_textColor, value); } }

		[ManuscriptProperty("Title text alignment", Default = TextAlignment.Center)]
		public TextAlignment TextAlignment { get { return m_textAlignment; } set { UpdateProperty(ref m_textAlignment, value); } }

		[ManuscriptProperty("Title location", Default = AxisTitleLocation.Outside)]
		public AxisTitleLocation Location { get { return m_location; } set { UpdateProperty(ref m_location, value); } }

		[ManuscriptProperty("Title distance", Default = 2.0)]
		public double Distance { get { return m_distance; } set { UpdateProperty(ref m_distance, value); } }
	}
}

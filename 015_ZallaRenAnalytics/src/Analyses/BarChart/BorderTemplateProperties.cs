/*
 * Holds a chart border's look: a gradient background, a legacy single background color, the border
 * color, width and rounding, and a margin stored as a Thickness. Margin2 owns the stored margin,
 * and the double-valued Margin is derived from it on each read.
 */
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.AnalyticsProperties.Analyses;
namespace ZallaRen.Analytics.Analyses.BarChart
{
public class BorderTemplateProperties : PropertyChangedBase
		{
		bool m_uniformMargin = true;
		Color m_borderColor;
		double m_borderWidth;
		bool m_borderRounding;
		/// <summary>
		/// Starts at 1 on all four sides, matching the Margin2 default of "1".
		/// </summary>
		Thickness m_margin = new Thickness(1d);
		GradientColor m_background = GradientColor.Default;
		/// <summary>
		/// White here agrees with the default declared on BackgroundColor.
		/// </summary>
		Color m_backgroundColor = Colors.White;

		[ManuscriptNestedProperty(TreatAsValueType=true)]
		[ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack="ApplyLegacy")]
		public GradientColor Background
			{
			get
				{
				return m_background;
				}
			set
				{
				UpdateProperty(ref m_background, value, "Background");
				}
			}

		// Backwards compatability
		[ManuscriptProperty("Background color", Default = "White", ReadOnly = true)]
		public Color BackgroundColor
			{
			get
				{
				return m_backgroundColor;
				}
			set
				{
				UpdateProperty(ref m_backgroundColor, value, "BackgroundColor");
				}
			}
		[ManuscriptProperty("Border color", Default = "#FF7F7F7F")]
		public Color BorderColor
			{
			get
				{
				return m_borderColor;
				}
			set
				{
				UpdateProperty(ref m_borderColor, value, "BorderColor");
				}
			}
		[ManuscriptProperty("Uniform margin", Default = true)]
		public bool UniformMargin
			{
			get
				{
				return m_uniformMargin;
				}
			set
				{
				UpdateProperty(ref m_uniformMargin, value, "UniformMargin");
				}
			}
		[ManuscriptProperty("Margin", Default = 1d)]
		public double Margin
			{
			// Reads the left side only when margins are uniform and otherwise falls back to 1. For
			// example, Margin2 = (4,2,4,2) reads as 4 with UniformMargin true and as 1 with it
			// false. Values assigned to Margin are not stored.
			get
				{
				if (!UniformMargin)
					return 1d;
				return m_margin.Left;
				}

			set
				{
				}
			}
		[ManuscriptProperty("Margin", Default = "1", DirectsOtherProperties=true)]
		public Thickness Margin2
			{
			get
				{
				return m_margin;
				}
			set
				{
				UpdateProperty(ref m_margin, value, "Margin2");
				}
			}
		[ManuscriptProperty("Border width", Default = 1d)]
		public double BorderWidth
			{
			get
				{
				return m_borderWidth;
				}
			set
				{
				UpdateProperty(ref m_borderWidth, value, "BorderWidth");
				}
			}
		[ManuscriptProperty("Rounded corners", Default = false)]
		public bool BorderRounding
			{
			get
				{
				return m_borderRounding;
				}
			set
				{
				UpdateProperty(ref m_borderRounding, value, "BorderRounding");
				}
			}
		}
}

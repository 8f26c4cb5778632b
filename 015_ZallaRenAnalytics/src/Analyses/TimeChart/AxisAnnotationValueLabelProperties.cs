/*
 * Adds a custom-style switch and an orientation setting to the shared axis value label settings,
 * and sets both through UpdateProperty.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
	public class AxisAnnotationValueLabelProperties : AxisValueLabelPropertiesBase
	{
		/// <summary>
		/// Starts Vertical to match the attribute's Default; Orientation's zero value is
		/// Horizontal, so the initializer is needed.
		/// </summary>
		private Orientation m_horizontalOrientation = Orientation.Vertical;
		private bool m_useCustomStyle;

		[ManuscriptProperty("Use custom style", Default = false)]
		public bool UseCustomStyle { get { return m_useCustomStyle; } set { UpdateProperty(ref m_useCustomStyle, value); } }

		[ManuscriptProperty("Orientation", Default = Orientation.Vertical)]
		public Orientation HorizontalOrientation { get { return m_horizontalOrientation; } set { UpdateProperty(ref m_horizontalOrientation, value); } }
	}
}

/*
 * Adds a style source setting to the shared axis value label settings; the attribute names
 * Automatic as its default, and the setter goes through UpdateProperty.
 */
using ZallaRen.Communication.Entity;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
	public class AxisValueLabelProperties : AxisValueLabelPropertiesBase
	{
		private GraphStyleSource m_styleSource;

		[ManuscriptProperty("Axis value label style source", Default = GraphStyleSource.Automatic)]
		public GraphStyleSource StyleSource {get{return m_styleSource;} set { UpdateProperty(ref m_styleSource, value); } }
	}
}

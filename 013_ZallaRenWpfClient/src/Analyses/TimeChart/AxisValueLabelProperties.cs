/*
 * Axis value label settings that add a single style source choice to the shared base, with a
 * declared Default of GraphStyleSource.Channel.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Services;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	/// <summary>
	/// Unlike the other property classes shown, this class carries no ManuscriptGenerator
	/// attribute.
	/// </summary>
	public class AxisValueLabelProperties : AxisValueLabelPropertiesBase
	{
		/// <summary>
		/// Unlike the Source strings in the other classes, this is an enum choice and not a
		/// variable source; with no initializer, it starts at the enum's zero value.
		/// </summary>
		private GraphStyleSource m_styleSource;

		[ManuscriptProperty("Axis value label style source", Default = GraphStyleSource.Channel, IsStyle = true)]
		public GraphStyleSource StyleSource
		{
			get
			{
				return m_styleSource;
			}
			set
			{
				UpdateProperty(ref m_styleSource, value);
			}
		}
	}
}

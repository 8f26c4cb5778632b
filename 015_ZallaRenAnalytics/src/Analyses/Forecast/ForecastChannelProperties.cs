using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.Forecast
{
	/// <summary>
	/// Forecast channel properties. UI presentation of channels with view defined channel Ids.
	/// </summary>
	public class ForecastChannelProperties : ListChannelBase
	{
		// Default property values.
		private MissingValueMethod m_missingValueMethod = MissingValueMethod.Auto;

		public ForecastChannelProperties()
		{
			// Set in the constructor so every forecast channel starts with its properties not
			// loaded from the list.
			LoadPropertiesFromList = false;
		}

		/// <summary>
		/// Forecast properties.
		/// </summary>
		[ManuscriptNestedProperty]
		public SeriesForecast Forecast { get; } = new SeriesForecast();

		/// <summary>
		/// Gets or sets the method for missing values.
		/// </summary>
		[ManuscriptProperty("Missing value method", Default = MissingValueMethod.Auto)]
		public MissingValueMethod MissingValueMethod
		{
			// Auto is both the field's initial value and the declared stored default.
			get { return m_missingValueMethod; }
			set { UpdateProperty(ref m_missingValueMethod, value); }
		}
	}
}

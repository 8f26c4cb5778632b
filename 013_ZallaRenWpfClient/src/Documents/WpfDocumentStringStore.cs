using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.WpfClient.Documents
{
	public sealed class WpfDocumentStringStore : DocumentStringStore
	{
		protected override bool ConvertProperties(ManuscriptPropertiesBase? properties, bool convertToReferences, string analysisName)
		{
			// The base conversion always runs first, even for the chart kinds handled below, so
			// their own settings are converted as well.
			bool returnValue = base.ConvertProperties(properties, convertToReferences, analysisName);

			switch (analysisName)
			{
				case "TimeChart":
				case "CategoryChart":
				case "ScatterChart":
				case "OrdinalScatterChart":
					this.ConvertTimeChartProperties(properties, convertToReferences);
					return true;
				case "OrdinalBarChart":
				case "OrdinalPieChart":
					this.ConvertBarChart(properties, convertToReferences);
					return true;
			}

			return returnValue;
		}

		private void ConvertTimeChartProperties(ManuscriptPropertiesBase properties, bool convertToReferences)
		{
			if (properties.TryGetNestedProperty("Copyright", out ManuscriptPropertiesBase copyright))
			{
				this.Convert("Svg", copyright, convertToReferences);
				properties.StoreProperty("Copyright", copyright.ManuscriptPropertyStore);
			}
		}

		private void ConvertBarChart(ManuscriptPropertiesBase properties, bool convertToReferences)
		{
			if (properties.TryGetNestedProperty("Template", out ManuscriptPropertiesBase template))
			{
				if (template.TryGetNestedProperty("Copyright", out ManuscriptPropertiesBase copyright))
				{
					this.Convert("Svg", copyright, convertToReferences);
					template.StoreProperty("Copyright", copyright.ManuscriptPropertyStore);
					properties.StoreProperty("Template", template.ManuscriptPropertyStore);
				}
			}

			if (properties.TryGetNestedProperty("Copyright", out ManuscriptPropertiesBase copyright2))
			{
				this.Convert("Svg", copyright2, convertToReferences);
				properties.StoreProperty("Copyright", copyright2.ManuscriptPropertyStore);
			}
		}
	}
}

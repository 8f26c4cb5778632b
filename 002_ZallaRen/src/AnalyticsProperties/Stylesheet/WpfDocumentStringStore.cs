using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Analytics.Document;
using System;

namespace ZallaRen.AnalyticsProperties.Stylesheet
{
    public sealed class WpfDocumentStringStore : DocumentStringStore
    {
        protected override bool ConvertProperties(ManuscriptPropertiesBase properties, bool convertToReferences, string analysisName)
        {
            var converted = base.ConvertProperties(properties, convertToReferences, analysisName);

            switch (analysisName)
            {
                case "TimeChart":
                case "CategoryChart":
                case "ScatterChart":
                case "OrdinalScatterChart":
                    ConvertTimeChartProperties(properties, convertToReferences);
                    return true;
                case "OrdinalBarChart":
                case "OrdinalPieChart":
                    ConvertBarChart(properties, convertToReferences);
                    return true;
            }

            return converted;
        }

        private void ConvertTimeChartProperties(ManuscriptPropertiesBase properties, bool convertToReferences)
        {
            if (properties.TryGetNestedProperty("Copyright", out var copyright))
            {
                Convert("Svg", copyright, convertToReferences);

                properties.StoreProperty("Copyright", copyright.ManuscriptPropertyStore);
            }
        }

        private void ConvertBarChart(ManuscriptPropertiesBase properties, bool convertToReferences)
        {
            if (properties.TryGetNestedProperty("Template", out var template) &&
                template.TryGetNestedProperty("Copyright", out var copyright))
            {
                Convert("Svg", copyright, convertToReferences);

                template.StoreProperty("Copyright", copyright.ManuscriptPropertyStore);
                properties.StoreProperty("Template", template.ManuscriptPropertyStore);
            }

            if (properties.TryGetNestedProperty("Copyright", out copyright))
            {
                Convert("Svg", copyright, convertToReferences);

                properties.StoreProperty("Copyright", copyright.ManuscriptPropertyStore);
            }
        }
    }
}

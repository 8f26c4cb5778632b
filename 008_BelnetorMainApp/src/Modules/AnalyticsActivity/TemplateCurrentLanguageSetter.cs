/*
 * Copies the current database language into a manuscript's properties for certain chart analyses.
 * SetLanguage reads the "Analysis" property as a string. For the six chart names listed, it stores
 * dbLanguage.Language under "DataLanguage". Any other name, including null, leaves the properties
 * unchanged.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Translations;
using ZallaRen.Unity;


namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public sealed class TemplateCurrentLanguageSetter : ITemplateCurrentLanguageSetter
    {
        private IConverter converter;
        private IDbLanguageAccessor dbLanguage;
        public TemplateCurrentLanguageSetter(IConverter converter, IDbLanguageAccessor dbLanguage)
        {
            this.converter = converter;
            this.dbLanguage = dbLanguage;
        }

        public void SetLanguage(ManuscriptPropertiesBase properties)
        {
            // The converter turns the stored value into a string, which the switch then compares
            // ordinally and case-sensitively, so "timechart" matches no case.
            string analysisName = properties.GetProperty<string>("Analysis", converter);

            switch (analysisName)
            {
                // Charts
                case "TimeChart":
                case "CategoryChart":
                case "ScatterChart":
                case "OrdinalScatterChart":
                    properties.StoreProperty("DataLanguage", dbLanguage.Language);
                    break;
                case "OrdinalBarChart":
                case "OrdinalPieChart":
                    properties.StoreProperty("DataLanguage", dbLanguage.Language);
                    break;
            }
        }
    }
}

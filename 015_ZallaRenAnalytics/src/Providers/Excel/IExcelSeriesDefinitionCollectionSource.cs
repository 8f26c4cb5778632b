/*
 * Holds the series definition collection, saves or removes single definitions with a bool result
 * and a forceOverwrite flag, and updates the configuration path.
 */
namespace ZallaRen.Analytics.Providers.Excel
{
    public interface IExcelSeriesDefinitionCollectionSource
    {
        ExcelSeriesDefinitionCollection SeriesDefinitionCollection { get; }

        bool SaveDefinition(ExcelSeriesDefinition definition, bool forceOverwrite);
        bool RemoveDefinition(string localName, bool forceOverwrite);
        void UpdateConfigurationPath(string newPath);
    }
}

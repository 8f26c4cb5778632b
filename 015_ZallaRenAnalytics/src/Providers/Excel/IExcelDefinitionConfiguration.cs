/*
 * Exposes only the location of the definition file, read-only.
 */
namespace ZallaRen.Analytics.Providers.Excel
{
    public interface IExcelDefinitionConfiguration
    {
        string DefinitionFileLocation { get; }
    }
}

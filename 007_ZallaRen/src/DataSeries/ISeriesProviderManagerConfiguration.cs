/*
 * Supplies the configuration path for the provider manager.
 */
namespace ZallaRen.DataSeries
{
    public interface ISeriesProviderManagerConfiguration
    {
        string ConfigPath { get; }
    }
}

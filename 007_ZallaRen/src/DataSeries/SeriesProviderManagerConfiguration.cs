using System.IO;
using ZallaRen.Utilities;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Where the provider manager keeps the providers that the user has set up: a file beside the
    /// program's other local data.
    /// </summary>
    public sealed class SeriesProviderManagerConfiguration : ISeriesProviderManagerConfiguration
    {
        public string ConfigPath { get; } =
            Path.Combine(PathUtilities.ExpandSpecialFolders("${LocalApplicationData}")!, "Quanovel Financial", "SeriesProviders.config");
    }
}

using ZallaRen.Settings2;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.AnalysisCache
{
    /// <summary>
    /// This is the configuration to specify the behaviour of the analysis cache.
    /// </summary>
    public sealed class AnalysisCacheConfiguration : SettingsBase, IAnalysisCacheConfiguration
    {
        /// <inheritdoc />
        [Setting(100000000)]
        public int MaxCacheSize
        {
            // The default is 100000000. The unit is fixed by whatever reads this value.
            get => GetValue<int>();
            set => SetValue(value);
        }

        /// <inheritdoc />
        [Setting(@"${LocalApplicationData}\Quanovel Financial\AnalysisCache")]
        public string BaseDirectory => PathUtilities.ExpandSpecialFolders((string)GetValue())!;

        /// <inheritdoc />
        [Setting(true)]
        public bool IsEnabled => GetValue<bool>();
    }
}

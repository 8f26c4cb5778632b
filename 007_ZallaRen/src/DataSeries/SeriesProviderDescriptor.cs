namespace ZallaRen.DataSeries
{
    /// <summary>
    /// A series provider as the provider manager registers it: the name it is resolved by, the
    /// prefix of the series names it serves, its description, whether it is built in, and where
    /// its configuration is stored, if anywhere.
    /// </summary>
    public sealed class SeriesProviderDescriptor
    {
        public SeriesProviderDescriptor(string providerName, string prefix, string description, bool isBuiltIn, string? configurationPath = null)
        {
            ProviderName = providerName;
            Prefix = prefix;
            Description = description;
            IsBuiltIn = isBuiltIn;
            ConfigurationPath = configurationPath;
        }

        public string ProviderName { get; }

        public string Prefix { get; }

        public string Description { get; }

        public bool IsBuiltIn { get; }

        public string? ConfigurationPath { get; }
    }
}

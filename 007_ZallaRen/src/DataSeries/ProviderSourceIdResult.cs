namespace ZallaRen.DataSeries
{
    /// <summary>
    /// The id under which a series provider stores a named item (an in-house series or list),
    /// or <see cref="NotFound"/> when no provider holds it.
    /// </summary>
    public sealed class ProviderSourceIdResult
    {
        public static readonly ProviderSourceIdResult NotFound = new ProviderSourceIdResult(null, null, false);

        public ProviderSourceIdResult(string name, string sourceId)
            : this(name, sourceId, true)
        {
        }

        private ProviderSourceIdResult(string? name, string? sourceId, bool providerFound)
        {
            Name = name;
            SourceId = sourceId;
            ProviderFound = providerFound;
        }

        public string? Name { get; }

        public string? SourceId { get; }

        public bool ProviderFound { get; }
    }
}

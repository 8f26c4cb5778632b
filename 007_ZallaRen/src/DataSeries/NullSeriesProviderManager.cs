using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Browse.TreeModel;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// The provider manager of a program without series providers (the published asset factory):
    /// it has no descriptors and finds no provider, so every name goes to the server.
    /// </summary>
    public sealed class NullSeriesProviderManager : ISeriesProviderManager
    {
        public ICollection<SeriesProviderDescriptor> GetDescriptors(bool includeDisabled = false) => Array.Empty<SeriesProviderDescriptor>();

        public void Update(ICollection<SeriesProviderDescriptor> descriptors) =>
            throw new NotSupportedException("This program has no series providers to set up.");

        public bool TryGetSeriesProvider(string providerPrefix, [NotNullWhen(true)] out ISeriesProvider? provider)
        {
            provider = null;
            return false;
        }

        public bool TryGetBrowseProvider(string providerPrefix, [NotNullWhen(true)] out IBrowseProvider? provider)
        {
            provider = null;
            return false;
        }

        public ICollection<IBrowseProvider> GetAllBrowseProviders() => Array.Empty<IBrowseProvider>();

        public ICollection<IStorageLocation> GetAllStorageLocationProviders() => Array.Empty<IStorageLocation>();
    }
}

/*
 * Manages provider descriptors and looks up series and browse providers by prefix, besides listing
 * all browse and storage location providers.
 */
using System.Collections.Generic;
using ZallaRen.Browse.TreeModel;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// Manages instances of ISeriesProvider
    /// </summary>
    public interface ISeriesProviderManager
    {
        ICollection<SeriesProviderDescriptor> GetDescriptors(bool includeDisabled = false);

        void Update(ICollection<SeriesProviderDescriptor> descriptors);

        /// <summary>
        /// NotNullWhen(true) tells the compiler that provider is non-null only when this returns
        /// true, so check the result first.
        /// </summary>
        bool TryGetSeriesProvider(string providerPrefix, [NotNullWhen(true)] out ISeriesProvider? provider);

        bool TryGetBrowseProvider(string providerPrefix, [NotNullWhen(true)] out IBrowseProvider? provider);

        ICollection<IBrowseProvider> GetAllBrowseProviders();

        ICollection<IStorageLocation> GetAllStorageLocationProviders();
    }
}

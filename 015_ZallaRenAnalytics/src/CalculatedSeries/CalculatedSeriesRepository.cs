using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Unity;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;

namespace ZallaRen.Analytics.CalculatedSeries
{
    /// <summary>
    /// The calculated series documents (.mbndcalc) in the storage repository: saved as the data
    /// model writes them, its series named "ih:mb:storage:document:" after the directory of the
    /// configuration that holds the path, and loaded into a data model through its load data.
    /// </summary>
    public sealed class CalculatedSeriesRepository : ICalculatedSeriesRepository
    {
        private readonly IStorageRepository m_storage;
        private readonly IProviderConfigurationSource m_providerConfigurationSource;
        private readonly IUnityContainer m_container;

        public CalculatedSeriesRepository(IStorageRepository storage, IProviderConfigurationSource providerConfigurationSource, IUnityContainer container)
        {
            m_storage = storage;
            m_providerConfigurationSource = providerConfigurationSource;
            m_container = container;
        }

        public async Task Save(Mri path, ICalculatedSeriesDataModel calculatedSeries, CancellationToken cancellationToken)
        {
            var definition = (await m_providerConfigurationSource.LoadConfiguration().ConfigureAwait(false)).DefinitionFromPath(path)
                ?? throw new InvalidOperationException("No storage holds " + path);
            var document = await calculatedSeries.SaveToXmlDocument("ih:mb:" + definition.SeriesPrefix + ":" + path.FileNameWithoutExtension.ToLowerInvariant() + ":").ConfigureAwait(false);
            using var stream = new MemoryStream();
            document.Save(stream, SaveOptions.DisableFormatting);
            await m_storage.WriteFile(path, stream.GetBuffer(), (int)stream.Length, new FileMetadata(), true, cancellationToken).ConfigureAwait(false);
        }

        public Task Delete(Mri path, CancellationToken cancellationToken) => m_storage.Delete(path, cancellationToken);

        /// <summary>
        /// The document holds the series' latest values; the revision is the one they are asked at.
        /// </summary>
        public async Task<ICalculatedSeriesDataModel> Load(Mri path, Revision? revision, Func<ICalculatedSeriesDataModel> createDataModel, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var dataModel = createDataModel();
            await Load(path, dataModel, cachePreference, cancellationToken).ConfigureAwait(false);
            return dataModel;
        }

        /// <summary>
        /// Read anew, since the model is filled to be changed and saved again.
        /// </summary>
        public Task Load(Mri path, ICalculatedSeriesDataModel dataModel, CancellationToken cancellationToken) =>
            Load(path, dataModel, CachePreference.AvoidCache, cancellationToken);

        private async Task Load(Mri path, ICalculatedSeriesDataModel dataModel, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            using var file = await m_storage.ReadFile(path, cachePreference, cancellationToken).ConfigureAwait(false);
            var data = m_container.Resolve<CalculatedSeriesDataModel.ManuscriptLoadData>();
            data.LoadFromXml(XDocument.Load(file.Data).Root!);
            dataModel.LoadFromData(data, path.FileNameWithoutExtension);
        }

        public Task<bool> Exists(Mri path, CancellationToken cancellationToken) => m_storage.Exists(path, cancellationToken);
    }
}

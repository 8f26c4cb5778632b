/*
 * Loads a manuscript from the storage repository, either as deserialized load data or as raw XML,
 * and builds a ManuscriptDataModel from XML. Both reads accept a cached copy unless it has
 * expired, and neither can be cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;

namespace Belnetor.Excel.Modules.Document
{
    public sealed class ManuscriptDataLoader : IManuscriptDataLoader
    {
        private readonly IStorageRepository m_storageRepository;
        private readonly IResolver m_resolver;

        public ManuscriptDataLoader(IStorageRepository storageRepository, IResolver resolver)
        {
            m_storageRepository = storageRepository;
            m_resolver = resolver;
        }

        async Task<ManuscriptDataModel.ManuscriptLoadData> IManuscriptDataLoader.LoadDocument(Mri path)
        {
            ArgumentNullExceptionEx.ThrowIfNull(path, nameof(path));

            var downloadAsync = m_storageRepository.ReadFile<ManuscriptDataModel.ManuscriptLoadData>(
                path,
                CachePreference.DownloadIfExpired,
                CancellationToken.None).ConfigureAwait(false);

            // ConfigureAwait(false) lets the rest of the method run off the caller's
            // synchronization context.
            var data = await downloadAsync;
            return data.Data;
        }

        async Task<XDocument> IManuscriptDataLoader.LoadDocumentXml(Mri path)
        {
            ArgumentNullExceptionEx.ThrowIfNull(path, nameof(path));

            var xmlStream = m_storageRepository.ReadFile(path, CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(false);

            var data = await xmlStream;
            using XmlReader reader = XmlReader.Create(data.Data);
            return XDocument.Load(reader);
        }

        async Task<ManuscriptDataModel> IManuscriptDataLoader.LoadFromXml(XDocument document)
        {
            //When loading from XML we need to "push" the load to a new thread.
            //The reason is that calling AnalysisViewModel.ChannelsLoaded causes a RaiseError
            //to IErrorSink service and this will fail since Errorsink service is not yet registered
            await TaskScheduler.Default;

            var dataModel = m_resolver.Resolve<ManuscriptDataModel>();
            var data = m_resolver.Resolve<ManuscriptDataModel.ManuscriptLoadData>();
            // The null-forgiving operator assumes the document has a root element; an empty
            // XDocument would fail here.
            data.LoadFromXml(document.Root!);
            dataModel.LoadFromData(data);
            // Marks the freshly loaded model as unmodified.
            dataModel.IsManuscriptDirty = false;
            return dataModel;
        }
    }
}

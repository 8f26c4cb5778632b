/*
 * Uploads one converted series to the central database and returns a reference string for it, or
 * null when the upload is abandoned or fails. Upload first converts the incoming id, values and
 * attributes. If required metadata is missing, it resolves a fresh dialog view model, initializes
 * it and shows it modally so the user can supply the rest, and the series is then built from the
 * dialog. The series goes through the communicator, and failures are reported to the error sink by
 * kind. On success the browse provider's cache is cleared so the new series can appear.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Belnetor.EViews.Infrastructure;
using Belnetor.EViews.Modules.SeriesUploader.View;
using Belnetor.EViews.Modules.SeriesUploader.ViewModel;
using ZallaRen;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.CentralDatabaseProvider;

namespace Belnetor.EViews.Modules.SeriesUploader
{
    public sealed class SeriesUploaderController : ISeriesUploaderController
    {
        /// <summary>
        /// Used only after a successful upload, to clear the cache when the provider is also a
        /// browse provider.
        /// </summary>
        private readonly ISeriesProvider m_seriesProvider;
        private readonly IModalDialogHost m_dialogHost;
        private readonly IResolver m_resolver;
        private readonly IEViewsSeriesDataToSeriesConverter m_seriesDataConverter;
        private readonly ICentralDatabaseCommunicator m_communicator;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly IErrorSink m_errorSink;

        public SeriesUploaderController(
            IErrorSink errorSink,
            ISeriesProvider seriesProvider,
            IResolver resolver,
            IEViewsSeriesDataToSeriesConverter seriesDataConverter,
            IModalDialogHost dialogHost,
            ICentralDatabaseCommunicator communicator,
            IProgressTrackerController progressTracker
        )
        {
            m_resolver = resolver;
            m_seriesProvider = seriesProvider;
            m_seriesDataConverter = seriesDataConverter;
            m_dialogHost = dialogHost;
            m_communicator = communicator;
            m_progressTracker = progressTracker;
            m_errorSink = errorSink;
        }

        string ISeriesUploaderController.Upload(string objectId, object attributes, object values, EViewsEdx.WriteType overwriteMode)
        {
            ISeriesConversionResult partialSeriesconversion = m_seriesDataConverter.Convert(objectId, values, attributes);

            Series series;
            // A false HasRequiredMeta means the converted series lacks metadata the server needs,
            // so the user is asked for it before uploading.
            if(partialSeriesconversion.HasRequiredMeta is false)
            {
                // Resolved on each call, so every upload that needs input gets its own dialog
                // model.
                AdditionalDataRequiredViewModel model = m_resolver.Resolve<AdditionalDataRequiredViewModel>();
                var initializationTask = model.Initialize(partialSeriesconversion, objectId);
                // Only a failure raised before Initialize's first await shows up here. A task that
                // is still running is passed on to the progress tracker instead.
                if (initializationTask.IsFaulted)
                {
                    m_errorSink.ReportError(initializationTask.Exception, "Failed to initialize dialog");
                    return null;
                }

                m_progressTracker.ShowProgressTracker(initializationTask, null, "Preparing dialog");
                bool? isPositiveButtonClicked = m_dialogHost.ShowDialog<IAdditionalDataRequiredView, IWindowPositionConfiguration>(model);
                // GetValueOrDefault treats a null dialog result as false, so closing and
                // cancelling both abandon the upload.
                if (isPositiveButtonClicked.GetValueOrDefault() is false)
                {
                    return null;
                }

                series = model.CreateSeries();
            }
            else
            {
                series = partialSeriesconversion.Series;
            }

            // UpdateEntities yields one task per entity. With a single series only the first is
            // taken, and .Result blocks the calling thread until the server replies.
            DownloadResult<CentralDatabaseResponse> uploadResult = m_communicator
                .UpdateEntities(new Series[] { series }, CancellationToken.None)
                .First().Result;

            // Null Data marks a transport-level failure, and the helper decides how its error is
            // reported.
            if (uploadResult.Data is null)
            {
                CentralDatabaseErrorSinkHelper.SinkErrorAppropriately(
                    m_errorSink,
                    uploadResult.DownloadError
                );
                return null;
            }

            CentralDatabaseResponse serverResponse = uploadResult.Data;
            // User errors and server errors both abort with null but go to different error-sink
            // methods, so the user sees the appropriate kind of message.
            if(serverResponse.ResponseType == CentralDatabaseResponseType.UserError)
            {
                m_errorSink.ReportUserError(serverResponse.ServerMessage);
                return null;
            }
            else if(serverResponse.ResponseType == CentralDatabaseResponseType.ServerError)
            {
                m_errorSink.ReportError(serverResponse.ServerMessage);
                return null;
            }

            RefreshIfPossible();
            // The reference is built from the PrimaryName the server returns rather than the local
            // name: for example "abc:gdp" yields "ih:mb:abc:gdp".
            return string.Format(CultureInfo.InvariantCulture, "ih:mb:{0}", uploadResult.Data.PrimaryName);
        }

        /// <summary>
        /// Does nothing unless the injected provider is also a browse provider that allows manual
        /// refresh.
        /// </summary>
        private void RefreshIfPossible()
        {
            if (m_seriesProvider is IBrowseProvider browseProvider && browseProvider.AllowManualRefresh)
            {
                //We must clear the cache, since we've just added a series to the backend
                //but we must not blow away all outstanding frames, or folders which failed
                //to download before our dealings. Hence we don't call Invalidate, which is 
                //about clear-all, but rather ClearCache about clearing the true cache (as 
                //opposed to performing a forget of all outstanding references)
                browseProvider.ClearCache();
            }
        }
    }
}

using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.PublishDocument;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels
{

    /// <summary>
    /// The view model for <see cref="Views.PublishedDocumentDetailsView"/>.
    /// </summary>
    public sealed class PublishedDocumentDetailsViewModel : ViewModelBase
    {
        #region fields

        /// <summary>
        /// The same message is shown when resolving fails during loading and when opening finds no
        /// resolved path.
        /// </summary>
        private const string ResolveErrorMessage = "Source file is not available";

        /// <summary> Used for logging </summary>
        private readonly IErrorSink m_errorSink;

        /// <summary> Used for logging </summary>
        private readonly ILogger m_logger;

        private readonly IPublishDocumentCommunicator m_communicator;

        private readonly IActivityManager m_activityManager;

        private readonly IShareData m_shareData;

        private readonly ZallaRen.FileStorage.IStorageRepository m_storageRepository;
        private readonly ZallaRen.UsageStatistics.IUsageCounter m_usageCounter;

        /// <summary>
        /// A cancellation token source for the current operation. A new source is created each time we fetch data, and if a new request arrives before we're
        /// finished, the old one is canceled.
        /// </summary>
        private CancellationTokenSource m_cts;

        /// <summary> Field for <see cref="Details"/>. </summary>
        private PublishDocumentResponse m_details;

        /// <summary> Field for <see cref="ImageSource"/>. </summary>
        private BitmapImage m_imageSource;

        /// <summary>
        /// Field for <see cref="Name"/>.
        /// </summary>
        private string m_name;

        /// <summary>
        /// Field for <see cref="DocumentPresentationName"/>.
        /// </summary>
        private string m_documentPresentationName;

        /// <summary>
        /// A cache of images by uri.
        /// </summary>
        private readonly Dictionary<Uri, BitmapImage> m_cachedImages = new Dictionary<Uri, BitmapImage>();

        /// <summary> Field for <see cref="ErrorMessage"/> </summary>
        private string m_errorMessage = "Select a publication";

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PublishedDocumentDetailsViewModel(ZallaRen.Common.Logging.ILogger logger, IErrorSink errorSink, IPublishDocumentCommunicator communicator, IActivityManager activityManager, IShareData shareData,
            ZallaRen.FileStorage.IStorageRepository storageRepository, ZallaRen.UsageStatistics.IUsageCounter usageCounter)
        {
            m_logger = logger;
            m_errorSink = errorSink;
            m_communicator = communicator;
            m_activityManager = activityManager;
            m_shareData = shareData;
            m_storageRepository = storageRepository;
            m_usageCounter = usageCounter;

            CopyUrlCommand = new DelegateCommand<object>(ExecuteCopyUrl);
            ShareCommand = new DelegateCommand<object>(ExecuteShare, CanExecuteShare);
            // Opening is enabled only once a load has succeeded. ObservesProperty re-evaluates
            // this whenever either property changes.
            OpenDocumentCommand = new DelegateCommand<object>(ExecuteOpenDocument, _ => m_details != null && ErrorMessage == null).ObservesProperty(() => ErrorMessage).ObservesProperty(() => Details);
        }

        public DelegateCommand<object> OpenDocumentCommand { get; }

        private void ExecuteOpenDocument(object obj)
        {
            m_usageCounter.Increment("MainApp.PublishWeb.OpenDocument");

            var path = Details.ResolvedPath;
            if (path != null)
            {
                m_activityManager.Open(new[] { path }, @"document");
            }
            else
            {
                m_errorSink.ReportUserError(ResolveErrorMessage);
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it; every failure is handled inside, and a
        /// newer call supersedes this one.
        /// </summary>
        public async void Initialize(PublishedDocumentDefinitionViewModel document, bool hasMultipleSelection)
        {
            TaskUtilities.VerifyAccess();

            // The previous load is canceled before the early returns, so a load still in flight
            // cannot overwrite the message for a multiple or empty selection.
            m_cts?.Cancel();

            if (hasMultipleSelection)
            {
                ErrorMessage = "Multiple publications selected";
                return;
            }

            if (document == null)
            {
                ErrorMessage = "Select a publication";
                return;
            }

            m_logger.LogDebug($"Loading details for id={document.PublishId} ({document.FileName})");

            // The local copy keeps this call's source for the checks below, even after a newer
            // call has replaced m_cts with its own.
            var cts = m_cts = new CancellationTokenSource();

            try
            {
                // Clearing ErrorMessage and Details before the first await disables
                // OpenDocumentCommand while this load is pending.
                ErrorMessage = null;
                Details = null;
                // The title is shown immediately and stays visible if the load later fails.
                Name = document.Title;

                // The token is not passed to the request, so a superseded request still runs to
                // completion; only its result is discarded. ConfigureAwait(true) resumes on the UI
                // thread, where the property setters and VerifyAccess expect to run.
                var result = (await m_communicator.GetPublishedDocumentDetails(document.PublishId).ConfigureAwait(true)).Result();

                if (result.ErrorMessage != null)
                {
                    if (!cts.IsCancellationRequested)
                    {
                        ErrorMessage = result.ErrorMessage;
                    }
                    return;
                }

                var resolvedPath = await m_storageRepository.ResolveAbsoluteRemotePath(result.Path).ConfigureAwait(true);

                if (resolvedPath is null)
                {
                    if (!cts.IsCancellationRequested)
                    {
                        ErrorMessage = ResolveErrorMessage;
                    }

                    return;
                }

                // ExecuteOpenDocument reads ResolvedPath from Details, so it must be set before
                // Details is assigned.
                result.ResolvedPath = resolvedPath;

                // FormatPaths takes a sequence, so the single path is wrapped and its one
                // formatted result is taken.
                var path = (await m_storageRepository.FormatPaths(EnumerableExtensions.Yield(resolvedPath)).ConfigureAwait(true)).First();
                string typeName;
                switch (result.Type)
                {
                    case PublishDocumentType.Snapshot:
                        typeName = "This is a static image of ";
                        break;
                    case PublishDocumentType.Live:
                        typeName = "This is a dynamic image of ";
                        break;
                    default:
                        // This exception is caught below and reported like any other failure,
                        // unless this load has already been superseded.
                        throw new System.InvalidOperationException(
                            FormattableString.Invariant($"Unknown type of publication: {result.Type}"));
                }

                // This is the last check after every await and before any property is written, so
                // the result of a superseded load is never shown over a newer one.
                if (cts.IsCancellationRequested)
                {
                    return;
                }

                Details = result;
                DocumentPresentationName = typeName + path;
                ImageSource = GetImageFromUri(Details.PresentationUri);
                // ShowAnimationSettings is computed from Details and has no setter of its own, so
                // its change is raised here.
                OnPropertyChanged(nameof(ShowAnimationSettings));
            }
            catch (Exception e)
            {
                // Failures from a superseded load are dropped silently, because the newer load
                // owns the displayed state.
                if (cts.IsCancellationRequested)
                {
                    return;
                }
                m_errorSink.ReportError(e, "Failed to initialize published document details.");
            }
        }

        /// <summary>
        /// The name of the source document
        /// </summary>
        public string Name
        {
            get => m_name;
            set => UpdateProperty(ref m_name, value);
        }

        /// <summary>
        /// The error message, or null if there is no error
        /// </summary>
        public string ErrorMessage
        {
            get => m_errorMessage;
            private set => UpdateProperty(ref m_errorMessage, value);
        }

        /// <summary>
        /// The name of the docuent attached to the publication
        /// </summary>
        public string DocumentPresentationName
        {
            get => m_documentPresentationName;
            private set => UpdateProperty(ref m_documentPresentationName, value);
        }

        /// <summary>
        /// The details about the published document
        /// </summary>
        public PublishDocumentResponse Details
        {
            get => m_details;
            private set => UpdateProperty(ref m_details, value);
        }

        /// <summary>Flag for whether to show the animation Settings group box.
        /// </summary>
        /// <value>
        /// <c>true</c> if to show the animation Settings.</value>
        public bool ShowAnimationSettings => Details?.ImageFormat == PublishDocumentImageFormat.Svg;

        /// <summary>
        /// An image source for <see cref="Details"/>
        /// </summary>
        public BitmapImage ImageSource
        {
            get => m_imageSource;
            private set => UpdateProperty(ref m_imageSource, value);
        }

        /// <summary>
        /// Clear the image cache.
        /// </summary>
        public void ClearCache()
        {
            m_cachedImages.Clear();
        }

        /// <summary>
        /// Helper method for getting an image
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private BitmapImage GetImageFromUri(Uri uri)
        {
            try
            {
                // A null uri makes the dictionary throw ArgumentNullException, which is reported
                // below and yields no image.
                if (m_cachedImages.TryGetValue(uri, out var image))
                {
                    return image;
                }

                image = new BitmapImage();
                image.BeginInit();
                image.UriSource = uri;
                image.EndInit();
                // A purge is scheduled only for a newly created entry, so each image is dropped
                // five minutes after it was cached, however often it is reused. If ClearCache runs
                // first, the later Remove finds no key and does nothing.
                SchedulePurge(uri);
                return m_cachedImages[uri] = image;
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, @"Failed to load image from URI: {0}", uri);
                return null;
            }
        }

        /// <summary>
        /// Scheduled a removal of the item from the cache.
        /// </summary>
        private async void SchedulePurge(Uri uri)
        {
            TaskUtilities.VerifyAccess();

            // Resuming on the UI thread keeps every access to m_cachedImages on one thread, since
            // Dictionary is not thread-safe.
            await Task.Delay(TimeSpan.FromMinutes(5d)).ConfigureAwait(true);

            m_cachedImages.Remove(uri);
        }

        #region Clipboard commands

        /// <summary>
        /// Command to copy the URLs to the clipboard
        /// </summary>
        public ICommand CopyUrlCommand { get; }


        /// <summary>Execute the <see cref="CopyUrlCommand" /> command.</summary>
        /// <param name="args">The arguments.</param>
        private void ExecuteCopyUrl(object args)
        {
            // Any argument that is not a ClipboardLinkType is ignored.
            if (!(args is ClipboardLinkType linkType))
            {
                return;
            }
            if (m_details == null)
            {
                // Shouldn't happen, but it's OK since we won't have data to put into the clipboard
                return;
            }

            // The shared copy routine takes a list, so the single publication is wrapped in one.
            PublishedDocumentsViewModel.CopyUrl(linkType, m_errorSink, new List<IPublishableDocument>(1) { m_details });
        }


        /// <summary>
        /// Command to share the details
        /// </summary>
        public ICommand ShareCommand { get; }

        /// <summary>
        /// Can instance execute share command?
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>
        ///   <see langword="true" /> if this instance can execute share command; otherwise, <see langword="false" />.
        /// </returns>
        private bool CanExecuteShare(object args)
        {
            return m_shareData.CanShareData;
        }

        /// <summary>Execute the <see cref="ShareCommand" /> command.</summary>
        /// <param name="args">The arguments for the command. Unused.</param>
        private void ExecuteShare(object args)
        {
            // This is re-checked because the command's can-execute state may be stale by the time
            // it runs.
            if (!m_shareData.CanShareData || m_details == null)
            {
                return;
            }
            var dataToShare = new DataToShare(m_details.Title, m_details.Comment)
            {
                WebLink = m_details.PublishingUri, Html = PublishedDocumentsViewModel.GetHtml(m_details)
            };

            m_shareData.Share(dataToShare);
            m_usageCounter.Increment("MainApp.PublishWeb.Share");
        }

        #endregion
    }
}

/*
 * Loads the publications from the communicator and groups them by source file name into a
 * two-level tree, keeping the selection and the details panel in step with it. The commands start
 * the async publish, refresh and delete work without awaiting it, and errors are reported through
 * the error sink. A publish or delete that the server accepts counts the use and then reloads the
 * list without the cache. Each reload clears the details cache and the selection. A publish
 * confirmed elsewhere arrives through the event aggregator on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.PublishDocument;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Prism.Events;

namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels
{
    /// <summary>
    /// The user's publications, a node per source document with its publications below, and the
    /// details of the one selected; publishes a document that the user picks, or that the user
    /// confirmed in the publish dialog of a chart (<see cref="PublishDocumentEvent"/>).
    /// </summary>
    public sealed class PublishedDocumentsViewModel : ViewModelBase
    {
        private readonly IPublishDocumentCommunicator m_communicator;
        private readonly IPublishDocumentController m_publishController;
        private readonly IFileStoreController m_fileStoreController;
        private readonly IErrorSink m_errorSink;
        private readonly IUsageCounter m_usageCounter;

        public PublishedDocumentsViewModel(IPublishDocumentCommunicator communicator, IPublishDocumentController publishController,
            IFileStoreController fileStoreController, PublishedDocumentDetailsViewModel details, IErrorSink errorSink, IUsageCounter usageCounter,
            IEventAggregator eventAggregator)
        {
            m_communicator = communicator;
            m_publishController = publishController;
            m_fileStoreController = fileStoreController;
            m_errorSink = errorSink;
            m_usageCounter = usageCounter;
            Details = details;

            PublishDocumentCommand = new DelegateCommand<object>(_ => Publish().IgnoreExceptions());
            RefreshCommand = new DelegateCommand(() => Refresh(CachePreference.AvoidCache).IgnoreExceptions());
            DeleteCommand = new DelegateCommand(() => Delete().IgnoreExceptions());
            CopyUrlCommand = new DelegateCommand<object>(args =>
            {
                // Copying needs a ClipboardLinkType argument and at least one selected
                // publication; otherwise the command does nothing.
                if (args is ClipboardLinkType linkType && SelectedDocuments.Count > 0)
                    CopyUrl(linkType, m_errorSink, SelectedDocuments.Cast<IPublishableDocument>().ToList());
            });
            // The third argument keeps a strong reference to the subscriber, so the subscription
            // keeps this view model reachable for as long as the event exists.
            eventAggregator.GetEvent<PublishDocumentEvent>().Subscribe(payload => Publish(payload.Document).IgnoreExceptions(), ThreadOption.UIThread, true);
            // The first load may use a cached list that has not expired; the reloads after
            // publish, delete or the refresh command avoid the cache.
            Refresh(CachePreference.DownloadIfExpired).IgnoreExceptions();
        }

        public ObservableCollection<PublishedDocumentTreeListViewItem> Items { get; } = new();

        public PublishedDocumentDetailsViewModel Details { get; }

        public IReadOnlyList<PublishedDocumentDefinitionViewModel> SelectedDocuments { get; private set; } = Array.Empty<PublishedDocumentDefinitionViewModel>();

        public ICommand PublishDocumentCommand { get; }

        public ICommand RefreshCommand { get; }

        public ICommand DeleteCommand { get; }

        public ICommand CopyUrlCommand { get; }

        /// <summary>
        /// The view hands in the selected items; the details show the one publication selected.
        /// </summary>
        public void SetSelection(IEnumerable<PublishedDocumentTreeListViewItem> selected)
        {
            // Only items whose HasDocument is true enter the selection, so picking only file nodes
            // leaves it empty.
            SelectedDocuments = selected.Where(i => i.HasDocument).Select(i => i.Document!).ToList();
            OnPropertyChanged(nameof(SelectedDocuments));
            // With one publication picked, the details get it and false; with two or more, null
            // and true; with none, null and false.
            Details.Initialize(SelectedDocuments.Count == 1 ? SelectedDocuments[0] : null, SelectedDocuments.Count > 1);
        }

        public async Task Refresh(CachePreference cachePreference)
        {
            var result = await m_communicator.ListPublished(cachePreference).ConfigureAwait(true);
            // On a download error the current tree is left as it was.
            if (result.DownloadError != null)
            {
                m_errorSink.ReportError(result.DownloadError, "Failed to list the published documents.");
                return;
            }

            Items.Clear();
            // Publications with a null file name are grouped under the empty key. Groups are
            // sorted by name without regard to case in the current culture, so "alpha" comes
            // before "Beta".
            foreach (var group in result.Data.GroupBy(d => d.FileName ?? string.Empty).OrderBy(g => g.Key, StringComparer.CurrentCultureIgnoreCase))
            {
                var node = new PublishedDocumentTreeListViewItem(null, group.Key);
                foreach (var stub in group)
                    node.Children.Add(new PublishedDocumentTreeListViewItem(node, new PublishedDocumentDefinitionViewModel(stub)));
                Items.Add(node);
            }
            // The rebuilt nodes are new objects, so the old selection no longer applies and is
            // reset to empty.
            Details.ClearCache();
            SetSelection(Array.Empty<PublishedDocumentTreeListViewItem>());
        }

        private async Task Publish()
        {
            // The file dialog is given the .mbnd extension; a null path means nothing was chosen.
            var path = m_fileStoreController.ShowSelectFileToPublishDialog(".mbnd");
            if (path == null)
                return;
            var document = m_publishController.ShowDialog(path);
            if (document != null)
                await Publish(document).ConfigureAwait(true);
        }

        private async Task Publish(IPublishableDocument document)
        {
            var response = await m_communicator.Publish(document).ConfigureAwait(true);
            // The message uses the transport error if there is one, otherwise the server's error
            // text.
            if (response.DownloadError != null || response.Data.ErrorMessage != null)
            {
                m_errorSink.ReportUserError("Failed to publish the document: {0}", response.DownloadError?.Message ?? response.Data.ErrorMessage);
                return;
            }
            m_usageCounter.Increment("MainApp.PublishWeb.Published");
            await Refresh(CachePreference.AvoidCache).ConfigureAwait(true);
        }

        private async Task Delete()
        {
            // The ids come from the current selection; with nothing selected, no request is made.
            var ids = SelectedDocuments.Select(d => d.PublishId).ToList();
            if (ids.Count == 0)
                return;
            var response = await m_communicator.Delete(ids).ConfigureAwait(true);
            if (response.DownloadError != null || response.Data.ErrorMessage != null)
            {
                m_errorSink.ReportUserError("Failed to delete the publications: {0}", response.DownloadError?.Message ?? response.Data.ErrorMessage);
                return;
            }
            m_usageCounter.Increment("MainApp.PublishWeb.Delete");
            await Refresh(CachePreference.AvoidCache).ConfigureAwait(true);
        }

        /// <summary>
        /// Puts the web addresses of the publications on the clipboard, one a line: as links, or as
        /// the HTML that shows each (<see cref="GetHtml"/>).
        /// </summary>
        public static void CopyUrl(ClipboardLinkType linkType, IErrorSink errorSink, List<IPublishableDocument> documents)
        {
            try
            {
                // Html mode writes one anchor-wrapped image per publication; link mode writes each
                // address, or an empty line for a publication without an address.
                var lines = documents.Select(d => linkType == ClipboardLinkType.Html ? GetHtml(d) : d.PublishingUri?.ToString() ?? string.Empty);
                // Clipboard.SetText can throw when the clipboard is held elsewhere; the catch
                // reports this instead of letting it escape.
                Clipboard.SetText(string.Join(Environment.NewLine, lines));
            }
            catch (Exception ex)
            {
                errorSink.ReportError(ex, "Failed to copy the links to the clipboard.");
            }
        }

        /// <summary>
        /// The HTML that shows the publication on a web page: its image, titled, linking to it.
        /// </summary>
        public static string GetHtml(IPublishableDocument document)
        {
            // The address and the title are HTML-encoded, so a title such as A & B becomes A &amp;
            // B and quotes cannot end an attribute early. A missing value becomes an empty string,
            // and the same address is used for both the link and the image source.
            var uri = WebUtility.HtmlEncode(document.PublishingUri?.ToString() ?? string.Empty);
            var title = WebUtility.HtmlEncode(document.Title ?? string.Empty);
            return $"<a href=\"{uri}\"><img src=\"{uri}\" alt=\"{title}\" title=\"{title}\" /></a>";
        }
    }
}

/*
 * Sends a file name and search text as one request through an injected download controller and
 * shows the returned data or error message in the dialog. FileName, SearchText and Result are
 * dependency properties holding the input and output. DoSearch, a routed event handler, reads the
 * first two, downloads one item and writes Result.
 */
using System.Linq;
using System.Windows;

using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.WpfClient.Controls;

using Optional = System.Nullable<System.DateTime>;

namespace Belnetor.MainApp.DebugToys
{
    public sealed partial class SearchClientFilesDebugDialog : Dialog
    {
        private readonly IDownloadController<System.Xml.Linq.XDocument, UploadAndDownloadItemInformation> m_downloadController;

        public SearchClientFilesDebugDialog(IDownloadController<System.Xml.Linq.XDocument, UploadAndDownloadItemInformation> downloadController)
        {
            m_downloadController = downloadController;

            InitializeComponent();
        }

        /// <summary>
        /// FileName starts as "bookmarks.config" until the user or a binding changes it.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(SearchClientFilesDebugDialog), new FrameworkPropertyMetadata("bookmarks.config"));
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        public static readonly DependencyProperty SearchTextProperty= DependencyProperty.Register("SearchText", typeof(string), typeof(SearchClientFilesDebugDialog), new FrameworkPropertyMetadata(string.Empty));
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register("Result", typeof(string), typeof(SearchClientFilesDebugDialog), new FrameworkPropertyMetadata(string.Empty));
        public string Result
        {
            get { return (string)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        private void DoSearch(object sender, RoutedEventArgs e)
        {
            // EscapeDataString keeps characters like "&" or "=" in the inputs from splitting the
            // query; "a&b" becomes "a%26b". The null passed as the nullable DateTime leaves that
            // item value empty.
            var items = new System.Collections.Generic.List<UploadAndDownloadItemInformation>
            {
                new UploadAndDownloadItemInformation("ClientsFileSearcher?filename=" + System.Uri.EscapeDataString(FileName) + "&txt=" + System.Uri.EscapeDataString(SearchText), "file.remotefilesearch", (Optional)null)
            };
            var results = m_downloadController.Download(items, CachePreference.DownloadIfExpired);
            // Single throws unless the controller returns exactly one result, which matches the
            // one item requested.
            var result = results.Single();
            // The data's string form wins; if there is no data, the error message is used, and if
            // both are null, Result becomes null.
            var text = result.Data?.ToString() ?? result.DownloadError?.Message;
            Result = text;
        }
    }
}

/*
 * Downloads an entity's Excel file after two user choices, writes it to disk and may hand it on to
 * be opened. DownloadFile asks for the action and then the target file on the calling thread,
 * returning quietly when either is cancelled, and passes DownloadAndHandle to the progress tracker
 * with the token source of that download. DownloadAndHandle fetches the bytes, writes them and,
 * for SaveAndOpen only, passes the file to the handler; a cancellation ends it silently and any
 * other failure goes to the error sink, so no exception escapes the tracked task.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Modules.EntityFiles
{
    /// <summary>
    /// Downloads an entity's Excel file: asks what to do with it, where to put it, saves it there
    /// and, when the choice was to open it, hands it to the downloaded-file handler.
    /// </summary>
    public sealed class DownloadExcelEntityFileController : IDownloadExcelEntityFileController
    {
        private readonly IFileLoader m_fileLoader;
        private readonly IExcelFileActionProvider m_actionProvider;
        private readonly IExcelLocalFileNameProvider m_localFileNameProvider;
        private readonly IDownloadedExcelFileHandler m_fileHandler;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly IErrorSink m_errorSink;

        public DownloadExcelEntityFileController(IFileLoader fileLoader, IExcelFileActionProvider actionProvider, IExcelLocalFileNameProvider localFileNameProvider,
            IDownloadedExcelFileHandler fileHandler, IProgressTrackerController progressTracker, IErrorSink errorSink)
        {
            m_fileLoader = fileLoader;
            m_actionProvider = actionProvider;
            m_localFileNameProvider = localFileNameProvider;
            m_fileHandler = fileHandler;
            m_progressTracker = progressTracker;
            m_errorSink = errorSink;
        }

        public void DownloadFile(string fileId, string expectedMimeType)
        {
            // The action is asked first, so cancelling that question shows no save dialog.
            var action = m_actionProvider.GetAction();
            if (action == ExcelFileAction.Cancel)
            {
                return;
            }

            // No local file: the user cancelled the choice of where to save it.
            var localFile = m_localFileNameProvider.GetLocalFileName(fileId);
            if (localFile == null)
            {
                return;
            }

            var cts = new CancellationTokenSource();
            m_progressTracker.ShowProgressTracker(DownloadAndHandle(fileId, expectedMimeType, localFile, action, cts.Token), cts, "Downloading file");
        }

        private async Task DownloadAndHandle(string fileId, string expectedMimeType, FileInfo localFile, ExcelFileAction action, CancellationToken cancellationToken)
        {
            // A cancellation, raised by the token during an await or by the check below, is
            // swallowed so a cancelled download reports nothing; any other exception is reported
            // with the file id.
            try
            {
                // ConfigureAwait(true) keeps each continuation on the calling context, so the file
                // handler also runs there.
                var download = await m_fileLoader.DownloadBinaryFileAsync(fileId, expectedMimeType, CachePreference.DownloadIfExpired, "config.general", cancellationToken).ConfigureAwait(true);
                var data = download.Result("Failed to download " + fileId + ".");
                // Checked again after the download so a cancellation that comes late still skips
                // writing the file.
                cancellationToken.ThrowIfCancellationRequested();

                // WriteAllBytesAsync replaces a file already at that path.
                await File.WriteAllBytesAsync(localFile.FullName, data, cancellationToken).ConfigureAwait(true);

                if (action == ExcelFileAction.SaveAndOpen)
                {
                    m_fileHandler.HandleFile(localFile);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "Failed to get the Excel file {0}", fileId);
            }
        }
    }
}

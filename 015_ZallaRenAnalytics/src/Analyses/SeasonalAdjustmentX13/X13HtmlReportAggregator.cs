/*
 * Builds one HTML index page that links the X-13 reports for each series, inside a temporary
 * directory owned by this object. GenerateIndex starts the work once on a worker thread and
 * returns that same task on later calls. The worker picks the directory, lets every partial report
 * rewrite its own files against the index path in parallel, and only then writes the index itself.
 * Dispose, or the finalizer as a fallback, deletes that directory with its contents once an index
 * path has been chosen.
 */
using System.IO;
using System.Text;

using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public sealed class X13HtmlReportAggregator : IDisposable
    {
        private readonly IFileAccessor m_fileAccessor;
        private readonly ITemporaryFileManager m_temporaryFileManager;
        private readonly IReadOnlyList<IPartialHtmlReport> m_results;
        /// <summary>
        /// Set inside the background task; while it is set, the index counts as generated and
        /// Dispose knows which directory to delete.
        /// </summary>
        private string? m_indexDirectory;
        /// <summary>
        /// Cached generation task, so that repeated callers share one run and get the same index
        /// path.
        /// </summary>
        private Task<string>? m_index;

        public X13HtmlReportAggregator(IFileAccessor fileAccessor,
                                       ITemporaryFileManager temporaryFileManager,
                                       IReadOnlyList<IPartialHtmlReport> results)
        {
            m_fileAccessor = fileAccessor;
            m_temporaryFileManager = temporaryFileManager;
            m_results = results;
        }

        /// <summary>
        /// Fallback cleanup if Dispose was never called; exceptions are swallowed so that a failed
        /// delete cannot escape the finalizer.
        /// </summary>
        ~X13HtmlReportAggregator()
        {
            try
            {
                Dispose();
            }
            catch
            {
                // ignored
            }
        }

        public void Dispose()
        {
            // There is nothing to delete before InternalGenerateIndex has chosen a directory; the
            // delete is recursive.
            if (m_indexDirectory != null)
            {
                m_fileAccessor.DeleteDirectory(m_indexDirectory, true);
            }

            GC.SuppressFinalize(this);
        }

        public Task<string> GenerateIndex()
        {
            // The ??= assignment makes the first call start generation and every later call return
            // that same task, including its result or fault.
            return m_index ??= InternalGenerateIndex();
        }

        private Task<string> InternalGenerateIndex()
        {
            TaskUtilities.VerifyAccess();

            return Task.Run(() =>
            {
                // Guards against a second generation run reusing this object's directory.
                if (m_indexDirectory != null)
                {
                    throw new InvalidOperationException("Index is already generated");
                }

                m_indexDirectory = m_temporaryFileManager.GenerateTemporaryDirectoryPath();

                var index = Path.Combine(m_indexDirectory, "index.html");

                // Each partial report is configured concurrently with the index path so that its
                // pages can link back to it; the index is written only after all of them have
                // returned.
                var result = Parallel.For(0, m_results.Count, i => m_results[i].Configure(index));

                if (!result.IsCompleted)
                {
                    throw new InvalidOperationException("Could not process individual report items");
                }

                WriteIndex(index);

                return index;
            });
        }

        private void WriteIndex(string path)
        {
            using var fileStream = m_fileAccessor.Create(path, false, false);
            // Reports with a Path become links to their main page, and reports without one, such
            // as error-only results, show just the title; titles and error messages are
            // HTML-encoded.
            var links = m_results.Select(r => r.Path != null
                                                  ? $"<p><a href=\"{r.Path}\"> {System.Net.WebUtility.HtmlEncode(r.Title)} </a></p><p class=\"error\">{System.Net.WebUtility.HtmlEncode(r.ErrorMessage)}</p>"
                                                  : $"<p>{System.Net.WebUtility.HtmlEncode(r.Title)}</p> <p class=\"error\">{System.Net.WebUtility.HtmlEncode(r.ErrorMessage)}</p>");
            // Entries are separated by a newline plus <br>, so three reports give two <br> breaks.
            var linksHtml = string.Join(Environment.NewLine + "<br>", links);
            // The page is written as UTF-16 (Encoding.Unicode), the same encoding the partial
            // reports use when they rewrite their pages.
            using var file = new StreamWriter(fileStream, Encoding.Unicode);
            var sb = new StringBuilder("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\">\r\n"
                                     + "<html lang=\"en\">\r\n"
                                     + "<head>\r\n"
                                     + "<style type=\"text/css\">\r\n"
                                     + "    body { \r\n"
                                     + "        font-family:Segoe UI,Tahoma,sans-serif;\r\n"
                                     + "        font-size: 9pt;\r\n"
                                     + "    }\r\n"
                                     + "    h1\r\n"
                                     + "    {\r\n"
                                     + "        font-weight: bold;\r\n"
                                     + "        font-size: 1.166666em;\r\n"
                                     + "        margin: 0;\r\n"
                                     + "        padding: 0;\r\n"
                                     + "    }\r\n"
                                     + "    p.error {\r\n"
                                     + "        text-indent:1.5em;\r\n"
                                     + "        color:red;\r\n"
                                     + "    }\r\n"
                                     + "    a {\r\n"
                                     + "        text-decoration:none;\r\n"
                                     + "    }\r\n"
                                     + "</style>\r\n"
                                     + "</head>\r\n"
                                     + "<title> Reports.html </title>\r\n"
                                     + "<body>\r\n"
                                     + "<h1>Report");
            // Pluralises the heading: a count of 0 or 1 gives "Report", and 2 or more gives
            // "Reports".
            if (m_results.Count > 1)
            {
                sb.Append('s');
            }

            sb.Append(" generated by X-13ARIMA-SEATS</h1>\r\n"
                    + "<br>\r\n"
                    + "<div>");
            sb.AppendLine(linksHtml);
            sb.AppendLine("</div></body>");
            file.Write(sb.ToString());
        }
    }
}

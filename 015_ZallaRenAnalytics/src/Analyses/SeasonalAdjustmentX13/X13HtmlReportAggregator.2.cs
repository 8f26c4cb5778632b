/*
 * Builds one HTML index page that lists a set of partial X-13 reports, linking those that have an
 * output file and showing each error message beneath its entry. GenerateIndex caches the task from
 * InternalGenerateIndex, so later calls get the same task. That task reserves a temporary
 * directory path, has every partial report rewrite its own files against the index path, and then
 * writes the index there. m_indexDirectory is set inside the background task and read by Dispose,
 * which deletes that directory recursively; the finalizer runs Dispose if the caller never did.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public sealed class X13HtmlReportAggregator : IDisposable
    {
        private readonly IFileAccessor m_fileAccessor;
        private readonly ITemporaryFileManager m_temporaryFileManager;
        private readonly IReadOnlyList<IPartialHtmlReport> m_results;
        private string m_indexDirectory;
        /// <summary>
        /// Cached generation task; a faulted task is also kept and returned again rather than
        /// retried.
        /// </summary>
        private Task<string> m_index;

        public X13HtmlReportAggregator(
            IFileAccessor fileAccessor,
            ITemporaryFileManager temporaryFileManager,
            IReadOnlyList<IPartialHtmlReport> results)
        {
            m_fileAccessor = fileAccessor;
            m_temporaryFileManager = temporaryFileManager;
            m_results = results;
        }

        /// <summary>
        /// Exceptions are swallowed because one escaping a finalizer would terminate the process.
        /// </summary>
        ~X13HtmlReportAggregator()
        {
            try
            {
                Dispose();
            }
            catch
            {
                // swallow
            }
        }

        public void Dispose()
        {
            // Null while no generation has reached directory assignment, so there is nothing to
            // delete.
            if (m_indexDirectory != null)
            {
                m_fileAccessor.DeleteDirectory(m_indexDirectory, true);
            }

            // Prevents the finalizer from repeating the directory deletion.
            GC.SuppressFinalize(this);
        }

        public Task<string> GenerateIndex()
        {
            return m_index ?? (m_index = InternalGenerateIndex());
        }

        private Task<string> InternalGenerateIndex()
        {
            // Checked on the calling thread before work is queued, so a failure throws directly
            // from GenerateIndex and leaves m_index unset.
            TaskUtilities.VerifyAccess();

            return Task.Run(
                () =>
                {
                    if (m_indexDirectory != null)
                    {
                        throw new InvalidOperationException(
                            "Index is already generated");
                    }

                    m_indexDirectory =
                        m_temporaryFileManager.GenerateTemporaryDirectoryPath();

                    // Each partial report gets this same path as the target of its Back link.
                    var path = Path.Combine(m_indexDirectory, "index.html");

                    // Blocks until every Configure call has returned; an exception from any of
                    // them faults the returned task.
                    var parallelTask = Parallel.For(
                        0,
                        m_results.Count,
                        i => { m_results[i].Configure(path); });

                    if (!parallelTask.IsCompleted)
                    {
                        throw new InvalidOperationException(
                            "Could not process individual report items");
                    }

                    WriteIndex(path);

                    return path;
                });
        }

        private void WriteIndex([NotNull] string path)
        {
            using (var stream = m_fileAccessor.Create(path, false, false))
            {
                // A report with a Path becomes a link, otherwise plain text, and both get a red
                // error paragraph. Every value is HTML-encoded, so Title "A&B" is shown as
                // "A&amp;B", and a null ErrorMessage leaves that paragraph empty.
                var paths = m_results.Select(
                    r =>
                        r.Path != null
                            ? "<p>" + "<a href=\"" + WebUtility.HtmlEncode(r.Path) + "\"> "
                                    + WebUtility.HtmlEncode(r.Title) + " </a></p><p class=\"error\">"
                                    + WebUtility.HtmlEncode(r.ErrorMessage) + "</p>"
                            : "<p>" + WebUtility.HtmlEncode(r.Title) + "</p> <p class=\"error\">"
                                    + WebUtility.HtmlEncode(r.ErrorMessage) + "</p>");

                // Entries are separated by a newline plus <br>, so three reports get two
                // separators.
                var indexes =
                    string.Join(
                        Environment.NewLine + "<br>",
                        paths);

                // Written as UTF-16 with a byte-order mark.
                using (var writer = new StreamWriter(
                    stream,
                    Encoding.Unicode))
                {
                    var result = new StringBuilder(
                        @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Strict//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd"">
<html lang=""en"">
<head>
<style type=""text/css"">
    body { 
        font-family:Segoe UI,Tahoma,sans-serif;
        font-size: 9pt;
    }
    h1
    {
        font-weight: bold;
        font-size: 1.166666em;
        margin: 0;
        padding: 0;
    }
    p.error {
        text-indent:1.5em;
        color:red;
    }
    a {
        text-decoration:none;
    }
</style>
</head>
<title> Reports.html </title>
<body>
<h1>Report");
                    // The heading reads "Report" for zero or one result and "Reports" for two or
                    // more.
                    if (m_results.Count > 1)
                    {
                        result.Append('s');
                    }

                    result.Append(
                        @" generated by X-13ARIMA-SEATS</h1>
<br>
<div>");
                    result.AppendLine(indexes);
                    result.AppendLine(@"</div></body>");
                    writer.Write(result.ToString());
                }
            }
        }
    }
}

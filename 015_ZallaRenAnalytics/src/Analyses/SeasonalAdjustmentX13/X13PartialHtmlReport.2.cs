/*
 * Represents the X-13 HTML output for one series, either as an error-only placeholder with no
 * folder or as a folder holding x13.html, x13_err.html and x13_log.html. Configure rewrites those
 * three files in place to add Back links, drop lines naming the spec file, normalise the log link
 * and put the series title in place of the placeholder name. The folder's files can be copied into
 * an X13ReportCacheData byte cache, and disposal deletes the folder recursively.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Utilities;
using JetBrains.Annotations;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public sealed class X13PartialHtmlReport : IPartialHtmlReport, IDisposable
    {
        private readonly string m_folderPath;
        private readonly Encoding m_encoding;
        private readonly IFileAccessor m_fileAccessor;

        /// <summary>
        /// Error-only form: Path, folder and file accessor stay null, so the index shows the title
        /// without a link and Configure, SerializeReportToCache and DisposeCore do nothing.
        /// </summary>
        public X13PartialHtmlReport(
            [DisallowNull] string title,
            [DisallowNull] string errorMessage)
        {
            Title = title;
            ErrorMessage = errorMessage;
            HasErrors = true;
        }

        /// <summary>
        /// Path always points at x13.html inside the given folder.
        /// </summary>
        public X13PartialHtmlReport(
            [DisallowNull] string path,
            [DisallowNull] Encoding encoding,
            [DisallowNull] IFileAccessor fileAccessor,
            [DisallowNull] string title)
        {
            m_fileAccessor = fileAccessor;
            Title = title;
            m_folderPath = path;
            m_encoding = encoding;
            Path = System.IO.Path.Combine(m_folderPath, "x13.html");
            HasErrors = false;
        }

        ~X13PartialHtmlReport()
        {
            try
            {
                DisposeCore();
            }
            catch
            {
                // swallow
            }
        }

        public string Title { get; }

        public string Path { get; }

        public bool HasErrors { get; set; }

        public string ErrorMessage { get; set; }

        public void Configure(string indexFile)
        {
            if (m_folderPath == null)
            {
                return;
            }

            var report = System.IO.Path.Combine(m_folderPath, "x13.html");
            var error = System.IO.Path.Combine(m_folderPath, "x13_err.html");
            var log = System.IO.Path.Combine(m_folderPath, "x13_log.html");

            // Encoded once and shared by all three rewrites.
            var htmlTitle = WebUtility.HtmlEncode(Title);

            // The three files are rewritten concurrently. ReadFile runs eagerly while the
            // arguments are evaluated, so each file is fully read and closed before WriteFile
            // recreates it; the lazy transforms run only while writing. The main report links back
            // to the index, and the error and log pages link back to the main report.
            Parallel.Invoke(
                () =>
                    WriteFile(
                        report,
                        SubstituteTitle(
                            FixLogLink(
                                RemoveFileInfo(
                                    AddBackLink(
                                        ReadFile(report),
                                        indexFile))),
                            htmlTitle)),
                () =>
                    WriteFile(
                        error,
                        SubstituteTitle(
                            RemoveFileInfo(AddBackLink(ReadFile(error), report)),
                            htmlTitle)),
                () =>
                    WriteFile(
                        log,
                        SubstituteTitle(
                            RemoveFileInfo(AddBackLink(ReadFile(log), report)),
                            htmlTitle)));
        }

        /// <summary>
        /// Replaces every "InputSeries" in a line, so "&lt;title&gt;InputSeries&lt;/title&gt;" with
        /// title "A&amp;amp;B" becomes "&lt;title&gt;A&amp;amp;B&lt;/title&gt;".
        /// </summary>
        private static IEnumerable<string> SubstituteTitle(
            IEnumerable<string> lines,
            string title)
        {
            return lines.Select(x => x.Replace("InputSeries", title));
        }

        /// <summary>
        /// Inserts the link only after a line exactly equal to "&lt;body&gt;"; a body tag with
        /// attributes or surrounding spaces gets none, and target is inserted as given.
        /// </summary>
        private static IEnumerable<string> AddBackLink(
            IEnumerable<string> lines,
            string target)
        {
            foreach (var line in lines)
            {
                yield return line;

                if (line == @"<body>")
                {
                    yield return @"<a href=""" + target + @"""> Back </a>";
                }
            }
        }

        /// <summary>
        /// Drops every line containing "x13.spc".
        /// </summary>
        private static IEnumerable<string> RemoveFileInfo(
            IEnumerable<string> lines)
            => lines.Where(line => !line.Contains("x13.spc"));

        /// <summary>
        /// The whole line is replaced, so anything else on a line mentioning x13_log.html is lost.
        /// </summary>
        private static IEnumerable<string> FixLogLink(
            IEnumerable<string> lines)
        {
            foreach (var line in lines)
            {
                if (line.Contains("x13_log.html"))
                {
                    yield return
                        "<li> <a href=\"x13_log.html\"> Log Entry </a> </li>";
                }
                else
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// Returns a fully built list rather than a lazy sequence so that the file is closed before
        /// Configure overwrites it.
        /// </summary>
        private List<string> ReadFile([NotNull] string file)
        {
            using (var stream = m_fileAccessor.Open(file, false, false))
            {
                using (var reader = new StreamReader(stream, m_encoding))
                {
                    var lines = new List<string>();

                    while (reader.ReadLine() is { } line)
                    {
                        lines.Add(line);
                    }

                    return lines;
                }
            }
        }

        /// <summary>
        /// Lines are joined with Environment.NewLine, with no trailing newline, and always written
        /// as UTF-16, whatever m_encoding the input was read with.
        /// </summary>
        private void WriteFile(
            [NotNull] string file,
            [NotNull] IEnumerable<string> lines)
        {
            using (var stream = m_fileAccessor.Create(file, false, false))
            {
                var text = string.Join(Environment.NewLine, lines);

                using (var writer = new StreamWriter(stream, Encoding.Unicode))
                {
                    writer.Write(text);
                }
            }
        }

        public X13ReportCacheData SerializeReportToCache()
            => SerializeReportToCache(m_folderPath, ErrorMessage);

        /// <summary>
        /// Reads through File directly rather than the file accessor; a missing file raises an
        /// exception, and a null folder gives null.
        /// </summary>
        public static X13ReportCacheData SerializeReportToCache(
            string folder,
            string errorMessage)
        {
            if (folder == null)
            {
                return null;
            }

            var mainPath = System.IO.Path.Combine(folder, "x13.html");
            var error = System.IO.Path.Combine(folder, "x13_err.html");
            var log = System.IO.Path.Combine(folder, "x13_log.html");

            return new X13ReportCacheData
            {
                Main = File.ReadAllBytes(mainPath),
                Error = File.ReadAllBytes(error),
                Log = File.ReadAllBytes(log),
                ErrorMessage = errorMessage
            };
        }

        public void Dispose()
        {
            DisposeCore();
            GC.SuppressFinalize(this);
        }

        private void DisposeCore()
        {
            if (m_folderPath == null)
            {
                return;
            }

            // The accessor is null-checked because only the folder constructor sets it.
            m_fileAccessor?.DeleteDirectory(m_folderPath, true);
        }
    }

    /// <summary>
    /// Raw bytes of the three report files plus the error message, in the form
    /// SerializeReportToCache returns them.
    /// </summary>
    public class X13ReportCacheData
    {
        public byte[] Main { get; set; }
        public byte[] Log { get; set; }
        public byte[] Error { get; set; }
        public string ErrorMessage { get; set; }
    }
}

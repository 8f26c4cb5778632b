/*
 * Represents the X-13 HTML output for one series: either a folder holding x13.html, x13_err.html
 * and x13_log.html, or, for a failed run, just a title and an error message. Configure rewrites
 * the three pages in place so that they carry the series title, drop lines mentioning the spec
 * file and link back, the main page to the given index and the other two to the main page.
 * SerializeReportToCache captures the raw bytes of those pages, and Dispose or the finalizer
 * deletes the folder recursively.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Text;

using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public sealed class X13PartialHtmlReport : IPartialHtmlReport, IDisposable
    {
        private readonly string? m_folderPath;
        private readonly Encoding? m_encoding;
        private readonly IFileAccessor? m_fileAccessor;

        /// <summary>
        /// Error-only variant: with no folder or file accessor, Path stays null, Configure and the
        /// cache serializer do nothing, and Dispose deletes nothing.
        /// </summary>
        public X13PartialHtmlReport([DisallowNull] string title, [DisallowNull] string errorMessage)
        {
            Title = title;
            ErrorMessage = errorMessage;
            HasErrors = true;
        }

        public X13PartialHtmlReport([DisallowNull] string path, [DisallowNull] Encoding encoding,
                                    [DisallowNull] IFileAccessor fileAccessor, [DisallowNull] string title)
        {
            m_fileAccessor = fileAccessor;
            Title = title;
            m_folderPath = path;
            m_encoding = encoding;
            // Path points at the main page, which is what the index links to.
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
                // ignored
            }
        }

        public string Title { get; }
        public string? Path { get; }
        public bool HasErrors { get; set; }
        public string? ErrorMessage { get; set; }

        public void Configure(string indexFile)
        {
            // Error-only reports have no files to rewrite.
            if (m_folderPath is null)
            {
                return;
            }

            var report = System.IO.Path.Combine(m_folderPath, "x13.html");
            var error = System.IO.Path.Combine(m_folderPath, "x13_err.html");
            var log = System.IO.Path.Combine(m_folderPath, "x13_log.html");
            var htmlTitle = WebUtility.HtmlEncode(Title);
            // The three pages are processed concurrently, and each task reads and writes only its
            // own file. ReadFile returns a fully loaded list, so each file is closed before
            // WriteFile recreates it at the same path, and the lazy transforms then run over that
            // list.
            Parallel.Invoke(
                            () => WriteFile(report,
                                            SubstituteTitle(FixLogLink(RemoveFileInfo(AddBackLink(ReadFile(report), indexFile))),
                                                            htmlTitle)),
                            () => WriteFile(error, SubstituteTitle(RemoveFileInfo(AddBackLink(ReadFile(error), report)), htmlTitle)),
                            () => WriteFile(log, SubstituteTitle(RemoveFileInfo(AddBackLink(ReadFile(log), report)), htmlTitle))
                           );
        }

        /// <summary>
        /// Replaces every occurrence of the placeholder InputSeries with the title, which the
        /// caller has already HTML-encoded.
        /// </summary>
        private static IEnumerable<string> SubstituteTitle(IEnumerable<string> lines, string title)
        {
            return lines.Select(x => x.Replace("InputSeries", title));
        }

        private static IEnumerable<string> AddBackLink(IEnumerable<string> lines, string target)
        {
            foreach (var line in lines)
            {
                yield return line;
                // Matches only a line that is exactly <body>; a body tag with attributes or
                // surrounding spaces gets no back link.
                if (line == "<body>")
                {
                    yield return $"<a href=\"{target}\"> Back </a>";
                }
            }
        }

        private static IEnumerable<string> RemoveFileInfo(IEnumerable<string> lines)
        {
            // Drops every whole line that mentions x13.spc.
            return lines.Where(l => !l.Contains("x13.spc"));
        }

        private static IEnumerable<string> FixLogLink(IEnumerable<string> lines)
        {
            foreach (var line in lines)
            {
                // Any line mentioning x13_log.html is replaced entirely by a fixed relative
                // list-item link.
                if (line.Contains("x13_log.html"))
                {
                    yield return "<li> <a href=\"x13_log.html\"> Log Entry </a> </li>";
                }
                else
                {
                    yield return line;
                }
            }
        }

        private List<string> ReadFile(string file)
        {
            using var fs = m_fileAccessor!.Open(file, temporary: false, lockFile: false);
            using var file1 = new StreamReader(fs, m_encoding!);
            var lines = new List<string>();
            while (file1.ReadLine() is { } line)
            {
                lines.Add(line);
            }

            return lines;
        }

        private void WriteFile(string file, IEnumerable<string> lines)
        {
            using var fileStream = m_fileAccessor!.Create(file, temporary: false, lockFile: false);
            var result = string.Join(Environment.NewLine, lines);
            // The output is UTF-16 whatever encoding the input was read with.
            using var file1 = new StreamWriter(fileStream, Encoding.Unicode);
            file1.Write(result);
        }

        public X13ReportCacheData? SerializeReportToCache()
        {
            return SerializeReportToCache(m_folderPath, ErrorMessage);
        }

        /// <summary>
        /// Returns null when there is no folder; otherwise it reads the three pages' bytes straight
        /// from disk with File.ReadAllBytes, not through the file accessor.
        /// </summary>
        public static X13ReportCacheData? SerializeReportToCache(string? folder, string? errorMessage)
        {
            if (folder is null)
            {
                return null;
            }

            var report = System.IO.Path.Combine(folder, "x13.html");
            var error = System.IO.Path.Combine(folder, "x13_err.html");
            var log = System.IO.Path.Combine(folder, "x13_log.html");
            return new X13ReportCacheData
            {
                Main = File.ReadAllBytes(report),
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
            if (m_folderPath is null)
            {
                return;
            }

            m_fileAccessor?.DeleteDirectory(m_folderPath, true);
        }
    }
}

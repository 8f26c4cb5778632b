/*
 * Presents an HTML report part that can be restored from cached report data instead of being
 * regenerated. The constructor copies the cached error state onto an inner report. Configure
 * writes the cached pages into the temp folder once and then configures the inner report.
 * SerializeReportToCache returns the held cache data for this type; for any other report it
 * serializes from the directory of that report's path.
 */
namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13 {
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;
    using System.Threading.Tasks;

    using JetBrains.Annotations;
    using NotNull = JetBrains.Annotations.NotNullAttribute;

    using Report;

    using Utilities;

    public sealed class CachedX13PartialHtmlReport : IPartialHtmlReport {
        private readonly X13PartialHtmlReport m_report;
        private readonly X13ReportCacheData m_reportData;
        private readonly string m_tempFolder;

        private bool m_isConfigured;

        /// <summary>
        /// reportData may be null, in which case the inner report starts with no error message and
        /// HasErrors false.
        /// </summary>
        public CachedX13PartialHtmlReport([NotNull]string title, [NotNull]IFileAccessor fileAccessor, [CanBeNull]X13ReportCacheData reportData, [NotNull]string tempFolder) {
            m_reportData = reportData;
            m_report = new X13PartialHtmlReport(tempFolder, Encoding.ASCII, fileAccessor, title) {
                ErrorMessage = reportData?.ErrorMessage,
                HasErrors = reportData?.ErrorMessage != null
            };
            m_tempFolder = tempFolder;
        }

        public string Path => m_report.Path;
        public string Title => m_report.Title;

		public bool HasErrors {
			get => m_report.HasErrors;
			set => m_report.HasErrors = value;
		}

		public string ErrorMessage {
			get => m_report.ErrorMessage;
			set => m_report.ErrorMessage = value;
		}

        /// <summary>
        /// Runs at most once. The flag is set even when there is no cached data, so later calls
        /// write nothing. If a write throws, the flag stays false.
        /// </summary>
        public void Configure(string indexFile) {
            if (m_isConfigured)
                return;

            if (m_reportData != null) {
                // The three pages go to separate files, so the writes run in parallel. A failure
                // in any of them surfaces as an AggregateException from Parallel.Invoke.
                Parallel.Invoke(
                    () => File.WriteAllBytes(System.IO.Path.Combine(m_tempFolder, "x13.html"), m_reportData.Main),
                    () => File.WriteAllBytes(System.IO.Path.Combine(m_tempFolder, "x13_log.html"), m_reportData.Log),
                    () => File.WriteAllBytes(System.IO.Path.Combine(m_tempFolder, "x13_err.html"), m_reportData.Error)
                    );

                m_report.Configure(indexFile);
            }

            m_isConfigured = true;
        }

        public static X13ReportCacheData SerializeReportToCache(IPartialHtmlReport htmlReportPart) {
            // Reports of other types are serialized from the directory that contains their Path,
            // together with their error message.
            if (htmlReportPart is not CachedX13PartialHtmlReport x13PartialHtmlReport)
                return X13PartialHtmlReport.SerializeReportToCache(System.IO.Path.GetDirectoryName(htmlReportPart.Path), htmlReportPart.ErrorMessage);

            return x13PartialHtmlReport.m_reportData;
        }

        /// <summary>
        /// Disposal is delegated to the inner report; the files written to the temp folder are not
        /// removed here.
        /// </summary>
        public void Dispose()
            => m_report.Dispose();
    }
}

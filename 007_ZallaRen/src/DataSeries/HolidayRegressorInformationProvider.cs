/*
 * Holds the holiday regressor list behind a lazily started download. The first read of
 * `HolidayRegressors` triggers the download through `LazyTask`. When a reset manager is attached,
 * clearing cached data swaps in a fresh lazy task, and completed initialization forces the
 * download early. Download failures are reported to the error sink and rethrown to whoever awaits
 * the task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using Unity;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    public class HolidayRegressorInformationProvider : IHolidayRegressorInformationProvider
    {
        private readonly IHolidayRegressorInformationDownloader m_downloader;
        private readonly IErrorSink m_errorSink;
        /// <summary>
        /// Replaced as a whole on each reset, so callers that already took the old task keep it.
        /// </summary>
        private LazyTask<IReadOnlyCollection<HolidayRegressorInformation>> m_holidayRegressors;
        private IResetManager? m_resetManager;

        public HolidayRegressorInformationProvider(
            IHolidayRegressorInformationDownloader downloader,
            IErrorSink errorSink)
        {
            m_downloader = downloader;
            m_errorSink = errorSink;
            // Called here so the field is set before any read of `HolidayRegressors`.
            Reset();
        }

        [OptionalDependency]
        public IResetManager? ResetManager
        {
            get => m_resetManager;
            set
            {
                // Handlers are detached from the previous manager first, so reassigning never
                // leaves this object subscribed to two managers; assigning null only detaches.
                if (m_resetManager != null)
                {
                    m_resetManager.ClearCachedData -= Reset;
                    m_resetManager.InitializationCompleted -= BeginPreload;
                }

                m_resetManager = value;

                if (m_resetManager == null)
                {
                    return;
                }

                m_resetManager.ClearCachedData += Reset;
                m_resetManager.InitializationCompleted += BeginPreload;
            }
        }

        public Task<IReadOnlyCollection<HolidayRegressorInformation>> HolidayRegressors => m_holidayRegressors.Value;

        private void Reset(object? sender, EventArgs e)
        {
            Reset();
        }

        private void Reset()
        {
            m_holidayRegressors = LazyTask.Create(Download);
        }

        private void BeginPreload(object? sender, EventArgs e)
        {
            // Starts the current lazy task without awaiting it; a later `Reset` replaces it with a
            // new one.
            LazyTask.Force(m_holidayRegressors);
        }

        private async Task<IReadOnlyCollection<HolidayRegressorInformation>> Download()
        {
            try
            {
                // `CancellationToken.None` means this download cannot be cancelled from here.
                return await m_downloader.DownloadHolidayRegressors(CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to download holiday regressor list.");
                throw;
            }
        }
    }
}

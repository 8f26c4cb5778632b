/*
 * Lists and reads time-range files from storage and saves them back as XML. The directory listing
 * is started lazily and cached as one task. The cache is dropped on construction and whenever an
 * attached reset manager raises ReloadConfiguration, so the next GetDirectories call lists the
 * storage again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Unity;

using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using System.Xml.Linq;
using System.Xml;

namespace ZallaRen.Analytics.TimeRange
{
    public sealed class TimeRangeRepository : ITimeRangeRepository
    {
        private readonly IStorageRepository m_storageRepository;
        /// <summary>
        /// Holds the listing task itself, not its result. Callers share one task until Reset
        /// replaces the Lazy, and a failed listing stays cached until then.
        /// </summary>
        private Lazy<Task<IEnumerable<IDirectoryItem>>> m_directories;
        private IResetManager m_resetManager;

        public TimeRangeRepository(IStorageRepository storageRepository)
        {
            m_storageRepository = storageRepository;
            // Must run in the constructor so that m_directories is never null before the first
            // GetDirectories call.
            Reset();
        }

        [OptionalDependency]
        public IResetManager ResetManager
        {
            get => m_resetManager;
            set
            {
                // Unsubscribing from the old manager before switching stops a replaced manager
                // from still resetting this repository.
                if (m_resetManager is not null)
                {
                    m_resetManager.ReloadConfiguration -= Reset;
                }

                m_resetManager = value;

                if (m_resetManager is not null)
                {
                    m_resetManager.ReloadConfiguration += Reset;
                }
            }
        }

        private void Reset(object sender, EventArgs e) => Reset();

        private void Reset() => m_directories =
            new Lazy<Task<IEnumerable<IDirectoryItem>>>(LoadDirectories);

        private Task<IEnumerable<IDirectoryItem>> LoadDirectories() =>
            m_storageRepository.ListDirectories(StorageGroup.TimeRange, CachePreference.DownloadIfExpired);

        Task<IEnumerable<IDirectoryItem>> ITimeRangeRepository.GetDirectories() => m_directories.Value;

        async Task<TimeRangeCollection> ITimeRangeRepository.LoadTimeRange(Mri path, CancellationToken cancellationToken)
        {
            var file = await m_storageRepository.ReadFile<TimeRangeCollection>(
                path,
                CachePreference.DownloadIfExpired,
                cancellationToken).ConfigureAwait(false);
            return file.Data;
        }

        async Task ITimeRangeRepository.Save(Mri path, TimeRangeCollection timeRange, CancellationToken cancellationToken)
        {
            // The XML document is built on the thread pool. Passing CancellationToken.None means
            // building is not cancelled, and the token is only honoured by the write.
            XDocument document = await Task.Factory.StartNew(
                timeRange.SaveToXmlDocument,
                CancellationToken.None,
                TaskCreationOptions.None,
                TaskScheduler.Default).ConfigureAwait(false);

            MemoryStream outputStream = new MemoryStream();
            try
            {
                using (var xmlWriter = XmlWriter.Create(outputStream))
                {
                    document.Save(xmlWriter);
                }

                // GetBuffer returns the stream's internal buffer without copying it. That buffer
                // may be longer than the written data, so Length gives the real byte count.
                await m_storageRepository.WriteFile(
                    path,
                    outputStream.GetBuffer(),
                    (int)outputStream.Length,
                    null,
                    false,
                    cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                outputStream.Dispose();
            }
        }
    }
}

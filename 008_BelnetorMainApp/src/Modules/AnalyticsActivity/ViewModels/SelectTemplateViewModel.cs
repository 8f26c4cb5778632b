/*
 * Loads template files from storage and exposes them, grouped, for a picker. Setting IsOpen to
 * true or calling Refresh triggers Load. Load lists every template directory, then every file in
 * each, and replaces Templates with groups built from the files' template metadata. Refresh
 * switches the cache preference to DownloadIfOlder for that load and all later ones; before the
 * first Refresh the preference is DownloadIfExpired.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public partial class SelectTemplateViewModel : PropertyChangedBase
    {
        private readonly IStorageRepository m_storageRepository;
        private readonly IErrorSink m_errorSink;
        public ObservableCollection<TemplateGroup> Templates { get; } = new ObservableCollection<TemplateGroup>();

        private CachePreference m_cachePreference = CachePreference.DownloadIfExpired;

        public SelectTemplateViewModel(IStorageRepository storageRepository, IErrorSink errorSink)
        {
            m_storageRepository = storageRepository;
            m_errorSink = errorSink;
        }

        public void Refresh()
        {
            m_cachePreference = CachePreference.DownloadIfOlder;
            Load();
        }

        [ObservableProperty]
        private bool _IsOpen;

        private async void Load()
        {
            TaskUtilities.VerifyAccess();

            try
            {
                var files = new List<IFileItem>();
                foreach (var dir in await m_storageRepository.ListDirectories(StorageGroup.Templates, m_cachePreference).ConfigureAwait(true))
                {
                    files.AddRange(await dir.ListFiles(m_cachePreference, CancellationToken.None).ConfigureAwait(true));
                }
                // Clearing waits until all listing has finished, so a failure while listing leaves
                // the previous groups in place.
                Templates.Clear();
                // Grouping ignores case, so "Sales" and "sales" share one group. Files with no
                // group metadata get the name "Group". Files are ordered by name without
                // extension, and groups by name.
                Templates.AddRange(files.GroupBy(f => f.Metadata.TemplateFileMeta?.Group, StringComparer.OrdinalIgnoreCase)
                    .Select(g => new TemplateGroup(g.Key ?? "Group", g.OrderBy(a => a.Path.FileNameWithoutExtension).ToList()))
                    .OrderBy(g => g.Name));
            }
            catch (Exception e)
            {
                m_errorSink.ReportError(e, "Failed to load templates");
            }
        }

        /// <summary>
        /// Only opening triggers a load; closing leaves Templates as they are.
        /// </summary>
        partial void OnIsOpenChanged(bool value)
        {
            if (value == true)
            {
                Load();
            }
        }
    }
}

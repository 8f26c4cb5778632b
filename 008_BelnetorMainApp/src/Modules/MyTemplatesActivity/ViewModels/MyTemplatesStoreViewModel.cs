/*
 * Drives the template store view. It lists template directories from storage, lets the user pick
 * folders through a multi-select provider, and shows the template files in the picked folders. A
 * load fills the directories, rebuilds the folder items, selects the first directory and restores
 * the saved repository selection; an in-progress flag mutes the selection handler while items are
 * set. Selection changes relist the files and write the chosen root directories back to settings.
 * A save-template event triggers a full reload, and delete asks for confirmation before removing
 * the file from storage and from the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Prism.Events;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels
{
    public sealed partial class MyTemplatesStoreViewModel : ViewModel2<MyTemplatesStoreViewModel>
    {
        private readonly MyTemplatesActivitySettings m_state;

        private readonly IStorageRepository m_storageRepository;

        private readonly IErrorSink m_errorSink;

        private readonly IMessageBoxFacade m_messageBoxFacade;

        public MultipleSelectionComboBoxItemsProvider<IDirectoryItem> Folders { get; } = new MultipleSelectionComboBoxItemsProvider<IDirectoryItem>();

        public ObservableCollection<IDirectoryItem> Directories { get; } = new ObservableCollection<IDirectoryItem>();

        public ObservableCollection<TemplateFile> Templates { get; } = new ObservableCollection<TemplateFile>();

        /// <summary>
        /// Claimed during bulk updates of the folder items, so SelectedItemsChanged ignores them
        /// and does not overwrite the saved selection while it is being restored.
        /// </summary>
        private readonly InProgressFlag m_isLoadingState = new InProgressFlag();

        [ObservableProperty]
        private IDirectoryItem m_selectedDirectory = default(IDirectoryItem);

        public MyTemplatesStoreViewModel(
            IView<MyTemplatesStoreViewModel> view,
            MyTemplatesActivitySettings state,
            IStorageRepository storageRepository,
            IMessageBoxFacade messageBoxFacade,
            IErrorSink errorSink,
            IEventAggregator eventAggregator)
            : base(view)
        {
            m_state = state;
            m_storageRepository = storageRepository;
            m_errorSink = errorSink;
            m_messageBoxFacade = messageBoxFacade;
            // Load is async void and returns at its first await, so the rest of it can run after
            // the handler below is attached; the loading flag covers that case.
            Load();
            PropertyChangedEventManager.AddHandler(Folders, SelectedItemsChanged, "SelectedItems");
            // Events are delivered on the UI thread, which matches the thread-access check at the
            // start of Load.
            eventAggregator.GetEvent<SaveTemplateEvent>().Subscribe(OnReload, ThreadOption.UIThread);
        }

        /// <summary>
        /// Generated hook for SelectedDirectory. ListFiles reads the folder selection, not this
        /// value, and its result and exceptions are discarded.
        /// </summary>
        partial void OnSelectedDirectoryChanged(IDirectoryItem value)
        {
            ListFiles().IgnoreExceptionsAndResult();
        }

        [RelayCommand]
        private void RefreshTemplates()
        {
            Load();
        }

        private static bool CanDelete(TemplateFile? file)
        {
            return file is not null;
        }

        /// <summary>
        /// The command is enabled only for a non-null file; the null check inside repeats this for
        /// direct calls.
        /// </summary>
        [RelayCommand(CanExecute = nameof(CanDelete))]
        private async Task Delete(TemplateFile? file)
        {
            TaskUtilities.VerifyAccess();

            if (file == null)
            {
                return;
            }

            var resu = m_messageBoxFacade.ShowDialog(
                string.Format(CultureInfo.CurrentCulture, "Are you sure that you want to delete '{0}'?", file.Title),
                "Delete template",
                System.Windows.MessageBoxButton.YesNo,
                System.Windows.MessageBoxImage.Question);
            if (resu != System.Windows.MessageBoxResult.Yes)
            {
                return;
            }

            try
            {


                // The list entry is removed only after the storage delete completes; on failure it
                // stays and the error is reported.
                await m_storageRepository.Delete(file.Path, CancellationToken.None).ConfigureAwait(true);
                Templates.Remove(file);
            }
            catch(Exception exception)
            {
                m_errorSink.ReportError(exception, "Failed to delete templates");
            }
        }

        private void SelectedItemsChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (m_isLoadingState.IsClaimed)
            {
                return;
            }

            ListFiles().IgnoreExceptions();
            // Settings are written right away while the relist is still running, because ListFiles
            // is not awaited.
            m_state.SelectedRepositories = Folders.SelectedItems.Select(x => x.Value.RootDirectory).ToArray();
        }

        private async void Load()
        {
            TaskUtilities.VerifyAccess();
            try
            {
                // Directories is cleared before the await, so the list stays empty while storage
                // is queried.
                Directories.Clear();
                Directories.AddRange(await m_storageRepository.ListDirectories(StorageGroup.Templates, CachePreference.DownloadIfOlder).ConfigureAwait(true));
                using (m_isLoadingState.Claim())
                {
                    Folders.UpdateItems(Directories.Select(d => new SelectableItemViewModel<IDirectoryItem>(d, d.Description)).ToList());
                }
                // First throws on an empty directory list; the catch below reports it, so the
                // saved selection is not restored and no files are listed.
                SelectedDirectory = Directories.First();

                using (m_isLoadingState.Claim())
                {
                    // A folder is included when its root directory is in the saved array; for
                    // example, saved {"A"} with folders A and B includes only A. Under the claim
                    // these changes neither relist nor save, and the single ListFiles below does
                    // the listing.
                    Folders.Items.Where(x => m_state.SelectedRepositories.Contains(x.Value.RootDirectory)).ForEach(x => x.IsIncluded = true);
                }

                await ListFiles().ConfigureAwait(true);
            }
            catch (Exception exception)
            {
                m_errorSink.ReportError(exception, "Failed to load templates");
            }
        }

        private void OnReload(IFileDocument document)
        {
            Load();
        }

        private async Task ListFiles()
        {
            TaskUtilities.VerifyAccess();

            try
            {
                // All selected folders are queried at the same time; if any listing fails, WhenAll
                // throws before Templates is cleared, so the old list stays.
                var tasks = Folders.SelectedItems.Select(f => f.Value).Select(d => d.ListFiles(CachePreference.DownloadIfOlder));
                var items = await Task.WhenAll(tasks).ConfigureAwait(true);
                Templates.Clear();
                // Results are flattened in folder order, and each file carries its title, path and
                // template group.
                Templates.AddRange(items.SelectMany(t => t).Select(t => new TemplateFile(t.Title, t.Path, t.Metadata.TemplateFileMeta.Group)));
            }
            catch (Exception exception)
            {
                m_errorSink.ReportError(exception, "Failed to list templates");
            }
        }
    }
}

/*
 * Backs the shell's four clearing actions: deleting the whole settings registry tree, deleting
 * only the application-state subtree, deleting the on-disk cache and local database file, and
 * deleting the auto-recovery folder. Each command shows a success box, or on any exception an
 * error box with the exception message, and does not propagate the exception. The two registry
 * commands stay enabled unless opening their key returns null, and they refresh that status after
 * running. StartupCommand runs the two registry deletions from the command line with no prompt and
 * no message.
 */
namespace ClearSettingsWizard
{
    using System;
    using System.IO;
    using System.Windows;

    using ZallaRen.Communication.Cache;
    using ZallaRen.Communication.Entity;
    using ZallaRen.Settings2;
    using ZallaRen.Utilities;
    using ZallaRen.WpfClient;
    using ZallaRen.WpfClient.Utilities;
    using ZallaRen.WpfClient.ViewModels;

    using Prism.Commands;

    public sealed class ShellViewModel : ViewModel<IView<ShellViewModel>>
    {
        /// <summary>
        /// Accessor bound to the root key; its subtree contains the state key, so deleting through
        /// it removes application state as well.
        /// </summary>
        private readonly IRegistryAccessor m_quanovelRootRegistryAccessor;
        private readonly IRegistryAccessor m_quanovelStateRegistryAccessor;
        private readonly IMessageBoxFacade m_messageBoxFacade;
        private readonly IFileAccessor m_fileAccessor;
        private readonly ISettingsRepository m_settingsRepository;

        public ShellViewModel(IView<ShellViewModel> view,
                              IRegistryAccessor quanovelRootRegistryAccessor,
                              IRegistryAccessor quanovelStateRegistryAccessor,
                              IMessageBoxFacade messageBoxFacade,
                              IFileAccessor fileAccessor,
                              ISettingsRepository settingsRepository)
            : base(view)
        {
            this.m_quanovelRootRegistryAccessor = quanovelRootRegistryAccessor;
            this.m_quanovelStateRegistryAccessor = quanovelStateRegistryAccessor;
            this.m_messageBoxFacade = messageBoxFacade;
            this.m_fileAccessor = fileAccessor;
            this.m_settingsRepository = settingsRepository;
            // Enablement is only re-evaluated when RaiseCanExecuteChanged is called, which the
            // execute methods do after a deletion.
            this.ClearApplicationStateCommand = new DelegateCommand<object>(
                this.ExecuteClearApplicationState,
                a => KeyExists(this.m_quanovelStateRegistryAccessor));
            this.ClearAllSettingsCommand = new DelegateCommand<object>(
                this.ExecuteClearAllSettings,
                a => KeyExists(this.m_quanovelRootRegistryAccessor));
            // The cache and auto-restore commands have no enablement check, so they are always
            // available.
            this.ClearCacheCommand = new DelegateCommand<object>(this.ExecuteClearCache);
            this.ClearAutoRestoreStateCommand = new DelegateCommand<object>(this.ExecuteClearAutoRestoreState);
            // Assigning itself to the view sets the Shell's DataContext, so the Shell's Model
            // property returns this instance.
            view.Model = this;
        }

        public DelegateCommand<object> ClearAllSettingsCommand { get; }

        /// <summary>
        /// Exact, case-sensitive matches of -state or -settings delete the matching registry tree
        /// at once, with no confirmation, and return true so the caller closes the window. Any
        /// other argument returns false and leaves the dialog open; for example, -Settings matches
        /// neither and returns false.
        /// </summary>
        public bool StartupCommand(string arg1)
        {
            if (arg1 == "-state")
            {
                this.m_quanovelStateRegistryAccessor.DeleteSubkeyTree(string.Empty);
                return true;
            }

            if (arg1 == "-settings")
            {
                this.m_quanovelRootRegistryAccessor.DeleteSubkeyTree(string.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The key counts as present if it opens and absent if the open returns null. If opening
        /// throws, it also counts as present, so the command stays enabled and the user sees the
        /// error when trying it.
        /// </summary>
        private static bool KeyExists(IRegistryAccessor accessor)
        {
            try
            {
                return accessor.OpenSubkey(string.Empty) != null;
            }
            catch (Exception)
            {
                return true;
            }
        }

        private void ExecuteClearAllSettings(object obj)
        {
            try
            {
                if (this.m_messageBoxFacade.ShowDialog(
                        "This will clear your user credentials and you will have to enter your\n user name and password when you start the Quanovel application.\n\nDo you want to continue?",
                        "Please confirm",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    this.m_quanovelRootRegistryAccessor.DeleteSubkeyTree(string.Empty);
                    this.m_messageBoxFacade.ShowDialog(
                        "All settings have been removed from the Registry.",
                        "All settings removed.",
                        MessageBoxButton.OK,
                        MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                this.m_messageBoxFacade.ShowDialog(
                    ex.Message,
                    "Unable to clear all settings",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            // Both commands are refreshed because deleting the root also removes the nested state
            // key; this runs after success, refusal or failure.
            this.ClearApplicationStateCommand.RaiseCanExecuteChanged();
            this.ClearAllSettingsCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand<object> ClearApplicationStateCommand { get; }

        private void ExecuteClearApplicationState(object obj)
        {
            try
            {
                this.m_quanovelStateRegistryAccessor.DeleteSubkeyTree(string.Empty);
                this.m_messageBoxFacade.ShowDialog(
                    "Application state has been removed from the Registry.",
                    "Application state removed.",
                    MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                this.m_messageBoxFacade.ShowDialog(
                    ex.Message,
                    "Unable to clear application state",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }

            // Only the state command needs refreshing, because the root key is its parent and
            // stays in place.
            this.ClearApplicationStateCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand<object> ClearCacheCommand { get; }

        private void ExecuteClearCache(object obj)
        {
            try
            {
                // Both locations come from stored settings, loaded by blocking on each task's
                // Result; a failure here skips every deletion and shows the error box.
                var fileCacheConfiguration = this.m_settingsRepository.Load<IOnDiskCacheConfiguration>().Result;
                var localDatabaseConfiguration = this.m_settingsRepository.Load<IDictionaryAttributeCollectionConfiguration>().Result;

                try
                {
                    // A missing cache directory counts as already cleared, so the database file
                    // deletion still runs; any other error jumps to the outer handler and skips
                    // it.
                    this.m_fileAccessor.DeleteDirectory(fileCacheConfiguration.BaseDirectory, true);
                }
                catch (DirectoryNotFoundException)
                {
                    // ignore
                }

                this.m_fileAccessor.DeleteFile(localDatabaseConfiguration.DatabaseFilePath);

                this.m_messageBoxFacade.ShowDialog(
                    "The application cache has been cleared.",
                    "Application cache cleared.",
                    MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                this.m_messageBoxFacade.ShowDialog(
                    ex.Message,
                    "Unable to clear application cache",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        public DelegateCommand<object> ClearAutoRestoreStateCommand { get; }

        private void ExecuteClearAutoRestoreState(object obj)
        {
            try
            {
                try
                {
                    // PathUtilities replaces the placeholder segment; the result points at an
                    // AutoRecovery folder beneath it.
                    var path = PathUtilities.ExpandSpecialFolders(
                        $"{Path.Combine("${LocalApplicationData}", "Quanovel Financial", "AutoRecovery")}");
                    this.m_fileAccessor.DeleteDirectory(path, true);
                }
                catch (DirectoryNotFoundException)
                {
                    // ignore
                }

                // The success box is shown even when the directory did not exist.
                this.m_messageBoxFacade.ShowDialog(
                    "The document auto restore state has been cleared.",
                    "Application auto restore state cleared.",
                    MessageBoxButton.OK,
                    MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                this.m_messageBoxFacade.ShowDialog(
                    ex.Message,
                    "Unable to clear auto restore state",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
    }
}

/*
 * Supplies the main menu for the templates activity and, through a nested service, the list of
 * recently used templates. The service subscribes to change notifications of the centrally stored
 * recent-template collection and queues a first load on the foreground thread. Each load rebuilds
 * the list ordered by stored value and raises a property change. It then starts an asynchronous
 * pass that fills in help text for each entry once reset initialization has completed. Errors in
 * both steps go to the error sink instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.Utilities.ValueDescription;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity.ViewModels
{
    public sealed class MyTemplatesMainMenuViewModel : MainMenuViewModelBase<IView<MyTemplatesMainMenuViewModel>>
    {
        public MyTemplatesMainMenuViewModel(
            IView<MyTemplatesMainMenuViewModel> view,
            IRecentFilesService recentFiles,
            IMainViewProperties mainViewProperties,
            IActivityManager activityManager,
            ISettingsRepository settingsRepository,
            IAccountRoleSource accountRoleSource,
            ProfileProvider profileProvider,
            MostRecentlyUsedTemplatesService recentTemplates,
            IHelpMenus helpMenus)
            : base(view, recentFiles, mainViewProperties, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus)
        {
            MruService = recentTemplates;
            // The view receives this model only after MruService is assigned, so the property is
            // already set when the view gets it.
            view.Model = this;
        }

        public MostRecentlyUsedTemplatesService MruService { get; }

        public sealed class MostRecentlyUsedTemplatesService : ViewModelBase
        {
            private readonly ICentrallyStoredDocumentSettings m_documentSettings;

            private readonly IResetManager m_resetManager;

            private readonly IStorageRepository m_storageRepository;

            private readonly IErrorSink m_errorSink;

            public IReadOnlyCollection<ValueDescription<Mri>> RecentTemplates { get; private set; } = Array.Empty<ValueDescription<Mri>>();
            /// <summary>
            /// Guards LoadTemplates against reentry: while a load holds the claim, further calls
            /// return at once and are not queued.
            /// </summary>
            private readonly InProgressFlag m_flag = new InProgressFlag();

            public MostRecentlyUsedTemplatesService(
                ICentrallyStoredDocumentSettings documentSettings,
                IStorageRepository storageRepository,
                IErrorSink errorSink,
                IResetManager resetManager,
                IForeground foreground)
            {
                m_documentSettings = documentSettings;
                m_storageRepository = storageRepository;
                m_errorSink = errorSink;
                m_resetManager = resetManager;
                // Subscribes only when the collection raises change events; otherwise the list is
                // loaded just once, from the constructor.
                if (documentSettings.RecentlyUsedTemplates is INotifyCollectionChanged collection)
                {
                    collection.CollectionChanged += HandleRemoteCollectionChanged;
                }

                // Loading is deferred to the foreground instead of running inside the constructor,
                // and LoadTemplates begins with a thread-access check.
                foreground.BeginInvoke(LoadTemplates);
            }

            private void HandleRemoteCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                LoadTemplates();
            }

            private void LoadTemplates()
            {
                TaskUtilities.VerifyAccess();

                if (m_flag.IsClaimed)
                {
                    return;
                }

                using (m_flag.Claim())
                {
                    try
                    {
                        var descriptions = new List<ValueDescription<Mri>>();
                        // Entries are sorted ascending by the dictionary value and labelled with
                        // the file name without extension; for example, values 3, 1 and 2 give the
                        // order 1, 2, 3.
                        descriptions.AddRange(
                            m_documentSettings.RecentlyUsedTemplates.OrderBy(kv => kv.Value).Select(kv =>
                                new ValueDescription<Mri>(kv.Key, kv.Key.FileNameWithoutExtension)));

                        // A new read-only list replaces the old one, so bindings receive a fresh
                        // collection along with the property change.
                        RecentTemplates = descriptions.AsReadOnly();
                        OnPropertyChanged(nameof(RecentTemplates));
                        // Not awaited: the async void method returns at its first await and later
                        // updates the descriptions in place, after the in-progress claim has been
                        // released.
                        DownloadTooltips(RecentTemplates);
                    }
                    catch (Exception exception)
                    {
                        m_errorSink.ReportError(exception);
                    }
                }
            }

            private async void DownloadTooltips(IReadOnlyCollection<ValueDescription<Mri>> values)
            {
                TaskUtilities.VerifyAccess();
                
                try
                {
                    // Storage is queried only after reset initialization completes; resuming on
                    // the captured context keeps the description updates on the original thread.
                    await m_resetManager.InitializationAwaitable.ConfigureAwait(true);
                    var helpLinks = m_storageRepository.FormatPaths(values.Select(v => v.Value)).ConfigureAwait(true); 
                    // ZipSafe pairs each formatted path with the value at the same position, so
                    // the pairing relies on FormatPaths returning paths in input order.
                    foreach (var (helpLink, description) in (await helpLinks).ZipSafe(values))
                    {
                        // Each description in the published list is changed in place;
                        // RecentTemplates itself is not replaced here.
                        description.DescriptionWithHelpText = new DescriptionWithHelpText(description.Description, helpLink);
                    }
                }
                catch (Exception exception)
                {
                    m_errorSink.ReportError(exception);
                }
            }
        }
    }
}

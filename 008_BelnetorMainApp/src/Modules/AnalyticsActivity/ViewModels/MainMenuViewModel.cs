/*
 * Backs the analytics main menu: extra style sheet entries, the selectable items of the current
 * chart, the binder list and a search filter menu built from recently used documents. The
 * selectable items are taken from the current document's active presentation at construction and
 * replaced whenever the active presentation changes. The search menu is built lazily and cached
 * until the recent files collection reports a change. The binder list is announced again whenever
 * the current document changes, because its value depends on that document.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZallaRen.AccountSettings;
using ZallaRen.Communication;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Account;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.Binder;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.ChartSize;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Modules.TimeChartCopySpecial;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public class MainMenuViewModel : DocumentMainMenuViewModelBase<IView<MainMenuViewModel>>
    {
        #region Data members

        private readonly IBinderWindowController m_binderController;
        private readonly IDataComplianceConfiguration m_dataComplianceConfiguration;
        private readonly IPinnableMruDocumentManager m_mruDocumentManager;

        /// <summary>
        /// Backing field for SelectableItems; null when the active presentation is not one of the
        /// chart kinds handled.
        /// </summary>
        private ObservableCollection<ISelectableViewModel> m_selectableItems;
        /// <summary>
        /// Cached search menu; null means it is rebuilt on the next read of SearchMenuItems.
        /// </summary>
        private List<UIElement> m_searchMenuItems;

        #endregion
        #region Constructors

        public MainMenuViewModel(IView<MainMenuViewModel> view,
            IRecentFilesService recentFiles,
            IMostRecentlyUsedStyleSheetService styleSheetService,
            IPinnableMruDocumentManager mruDocumentManager,
            IAnalyticsActivity activity,
            IMainViewProperties mainViewProperties,
            IDocumentCollection documentCollection,
            IAnalyticsViewState analyticsViewState,
            IUserAccountConfiguration userAccountConfiguration,
            IChartSizeState chartSizeState,
            IBinderWindowController binderController,
            IActivityManager activityManager,
            ISettingsRepository settingsRepository,
            IAccountRoleSource accountRoleSource, 
            ProfileProvider profileProvider, 
            IHelpMenus helpMenus,
            TimeChartCopySpecialTemplateProvider copySpecialTemplateProvider,
            IDataComplianceConfiguration dataComplianceConfiguration)
            : base(view, recentFiles, styleSheetService, documentCollection, chartSizeState, mainViewProperties, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus, copySpecialTemplateProvider)
        {
            m_binderController = binderController;
            m_dataComplianceConfiguration = dataComplianceConfiguration;
            m_mruDocumentManager = mruDocumentManager;

            Activity = activity;
            ViewState = analyticsViewState;
            UserAccountConfiguration = userAccountConfiguration;
            // Only ChartViewModel and BarChartViewModel are checked here, and the field is set
            // directly. A PieChartViewModel is picked up only when the active presentation changes
            // later.
            if (CurrentDocument is DataDocumentBase dataDocument)
            {
                if (dataDocument.ManuscriptView.ActivePresentationViewModel is ChartViewModel chart)
                {
                    m_selectableItems = chart.SelectableItems;
                } else if (dataDocument.ManuscriptView.ActivePresentationViewModel is BarChartViewModel barChart)
                {
                    m_selectableItems = barChart.SelectableItems;
                }
            }

            m_mruDocumentManager = mruDocumentManager;
            // Without a recent files collection no handler is attached, so the search menu is
            // built once and never refreshed.
            if (m_mruDocumentManager.RecentFiles != null)
            {
                m_mruDocumentManager.RecentFiles.CollectionChanged += HandleRecentFilesChanged;
            }
            // The view receives the model only after every field above is set.
            view.Model = this;
        }

        #endregion

        public IUserAccountConfiguration UserAccountConfiguration { get; }

        protected override ICommand RecentStyleSheetMenuItemCommand => CommonCommands.ApplyStyleSheet;

        /// <summary>
        /// Appended after the base's items: a separator and two entries bound to shared commands.
        /// The underscore marks each header's access key.
        /// </summary>
        protected override void AddAdditionalStyleSheetMenuItems(ICollection<UIElement> menuItems)
        {
            menuItems.Add(new Separator());
            menuItems.Add(new MenuItem { Header = "_Select chart style sheet...", Command = CommonCommands.SelectStyleSheet });
            menuItems.Add(new MenuItem { Header = "_Open in style sheet editor", Command = CommonCommands.OpenAsStyleSheet });
        }

        public IAnalyticsActivity Activity { get; }

        public IAnalyticsViewState ViewState { get; }

        /// <summary>
        /// Read from the configuration on every access; this class raises no change notification
        /// for it.
        /// </summary>
        public bool CanCheckDataCompliance => m_dataComplianceConfiguration.EnableDataComplianceDialog;


        #region Command Handlers

        private void HandleRecentFilesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Dropping the cache and raising the change makes bindings read SearchMenuItems again,
            // which rebuilds the list from the updated recent files.
            m_searchMenuItems = null;
            OnPropertyChanged("SearchMenuItems");
        }

        public IEnumerable<UIElement> SearchMenuItems
        {
            get
            {
                if (m_searchMenuItems == null)
                {
                    // Each recent entry becomes an item whose header is the file name without
                    // extension and whose command parameter is its Mri. It therefore reuses the
                    // load command with a preset target. With no recent files collection, the list
                    // starts empty.
                    List<UIElement> items = m_mruDocumentManager.RecentFiles?
                        .Select(mru =>
                        {
                            var mri = mru.Mri;
                            return new MenuItem
                            {
                                DataContext = mru,
                                Header = mri.FileNameWithoutExtension,
                                CommandParameter = mri,
                                Command = BelnetorCommands.LoadSearchFilterSet
                            };
                        })
                        .Cast<UIElement>()
                        .ToList() ?? new List<UIElement>();
                    // The four fixed entries follow the recent ones: two recent files give six
                    // items.
                    items.Add(new MenuItem { Header = "_Clear", Command = BelnetorCommands.ClearSearchFilterSet });
                    items.Add(new MenuItem { Header = "_Load...", Command = BelnetorCommands.LoadSearchFilterSet });
                    items.Add(new MenuItem { Header = "_Save...", Command = BelnetorCommands.SaveSearchFilterSetAs });
                    items.Add(new MenuItem { Header = "_Generate search code samples...", Command = CommonCommands.GenerateSearchCodeSample });
                    m_searchMenuItems = items;
                }
                return m_searchMenuItems;
            }
        }

        protected override void OnActivePresentationChanged(IAnalysisViewModel analysisViewModel)
        {
            base.OnActivePresentationChanged(analysisViewModel);
            // Any other presentation kind, or null, clears the selectable items.
            SelectableItems = analysisViewModel switch
            {
                ChartViewModel chart => chart.SelectableItems,
                BarChartViewModel barChart => barChart.SelectableItems,
                PieChartViewModel pieChart => pieChart.SelectableItems,
                _ => null
            };
        }

        #endregion

        public ObservableCollection<ISelectableViewModel> SelectableItems
        {
            get { return m_selectableItems; }
            private set { UpdateProperty(ref m_selectableItems, value); }
        }

        /// <summary>
        /// An embedded file document gets null instead of the controller's binder list.
        /// </summary>
        public IReadOnlyCollection<BinderWindowViewModel> Binders =>
            CurrentDocument is IFileDocument currentDocument && currentDocument.IsEmbedded ? null : m_binderController.Binders;

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Binders is computed from CurrentDocument, so a change to that property must also
            // announce Binders for bindings to refresh.
            if (e.PropertyName == "CurrentDocument")
            {
                OnPropertyChanged("Binders");
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ZallaRen.AccountSettings;
using ZallaRen.Common;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ChartSize;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Modules.TimeChartCopySpecial;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;

using Prism.Commands;

namespace Belnetor.MainApp.Modules.BrowseActivity.ViewModels
{
    /// <summary>
    /// The <see cref="MainMenuViewModel"/> manages the main menu of the browse activity.
    /// </summary>
    public class MainMenuViewModel : DocumentMainMenuViewModelBase<IView<MainMenuViewModel>>
    {
        /// <summary>
        /// Kept here as well as passed to the base, so the active document can be checked for the
        /// Open as analytics command.
        /// </summary>
        private readonly IDocumentCollection m_documentCollection;
        private readonly ZallaRen.UsageStatistics.IUsageCounter m_usageCounter;
        private readonly IActivityManager m_activityManager;
        private readonly IErrorSink m_errorSink;

        /// <summary>Initializes a new instance of the <see cref="MainMenuViewModel" /> class.</summary>
        /// <param name="view">The view.</param>
        /// <param name="documentCollection">The documentCollection.</param>
        /// <param name="activity">The activity.</param>
        /// <param name="activityManager">The activity manager.</param>
        /// <param name="settingsRepository">The settings repository.</param>
        /// <param name="accountRoleSource">The account role source.</param>
        /// <param name="profileProvider">The profile provider.</param>
        /// <param name="errorSink">The error sink.</param>
        /// <param name="recentFiles">The most recently used files</param>
        /// <param name="styleSheetService">The style sheet service.</param>
        /// <param name="usageCounter">The usage counter</param>
        /// <param name="mainViewProperties">The main view properties</param>
        /// <param name="chartSizeState">The chart size state.</param>
        /// <param name="helpMenus">The help menus</param>
        /// <param name="copySpecialTemplateProvider">The copy special template provider</param>
        public MainMenuViewModel(
            IView<MainMenuViewModel> view,
            IDocumentCollection documentCollection,
            IActivity activity,
            IActivityManager activityManager,
            ISettingsRepository settingsRepository,
            IAccountRoleSource accountRoleSource,
            ProfileProvider profileProvider,
            IErrorSink errorSink,
            IRecentFilesService recentFiles,
            IMostRecentlyUsedStyleSheetService styleSheetService,
            ZallaRen.UsageStatistics.IUsageCounter usageCounter,
            IMainViewProperties mainViewProperties,
            IChartSizeState chartSizeState,
            IHelpMenus helpMenus,
            TimeChartCopySpecialTemplateProvider copySpecialTemplateProvider)
            : base(view, recentFiles, styleSheetService, documentCollection, chartSizeState, mainViewProperties, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus, copySpecialTemplateProvider)
        {
            m_documentCollection = documentCollection;
            Activity = activity;
            m_activityManager = activityManager;
            m_errorSink = errorSink;
            m_usageCounter = usageCounter;

            // Enabled only while the active document is a BrowseDocument; its state is refreshed
            // from OnActivePresentationChanged.
            OpenAsAnalyticsCommand = new DelegateCommand<object>(ExecuteOpenAsAnalytics, CanExecuteOpenAsAnalytics);

            view.Model = this;
        }

        /// <summary>
        /// This is the only place in this class that refreshes OpenAsAnalyticsCommand, so a change
        /// of active document that does not change the presentation can leave the command state out
        /// of date.
        /// </summary>
        protected override void OnActivePresentationChanged(IAnalysisViewModel analysisViewModel)
        {
            base.OnActivePresentationChanged(analysisViewModel);

            // The base handler runs first, so the base has processed the change before CanExecute
            // is evaluated again.
            OpenAsAnalyticsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The main command invoked when the user selects a style sheet from the style sheet recent menu list item.
        /// </summary>
        protected override ICommand? RecentStyleSheetMenuItemCommand => CommonCommands.ApplyStyleSheet;

        /// <summary>
        /// Allows derived classes to add to the menu items store in the <see cref="MenuItemsSource"/> property.
        /// </summary>
        /// <param name="menuItems">A collection of <see cref="UIElement"/> objects.</param>
        protected override void AddAdditionalStyleSheetMenuItems(ICollection<UIElement> menuItems)
        {
            // Add a separator line and the 'Select chart style sheet' command at the end.
            menuItems.Add(new Separator());
            // This item stays last in the style sheet menu, after the recent style sheet entries
            // and a separator.
            menuItems.Add(new MenuItem
            {
                Header = "_Select chart style sheet...",
                Command = CommonCommands.SelectStyleSheet,
            });
        }

        public DelegateCommand<object> OpenAsAnalyticsCommand { get; }

        /// <summary>Gets the activity.</summary>
        public IActivity Activity { get; }

        /// <summary>
        /// The argument is ignored; only the type of the active document matters.
        /// </summary>
        private bool CanExecuteOpenAsAnalytics(object? arg)
        {
            return m_documentCollection.ActiveDocument is BrowseDocument;
        }

        private void ExecuteOpenAsAnalytics(object? obj)
        {
            // The type is checked again because the active document can change between CanExecute
            // and Execute.
            if (m_documentCollection.ActiveDocument is BrowseDocument browseDoc)
            {
                try
                {
                    // A failure is reported to the error sink instead of being rethrown, which
                    // keeps the menu command from throwing into WPF.
                    m_activityManager.CreateAnalyticsDocument(browseDoc.ManuscriptData);
                }
                catch (Exception ex)
                {
                    m_errorSink.ReportError(ex, "Open as analytics failed.");
                }

                // The usage count goes up even when creation failed, because the attempt is what
                // gets counted.
                m_usageCounter.Increment("MainApp.BrowseActivity.OpenAsAnalytics");
            }
        }
    }
}

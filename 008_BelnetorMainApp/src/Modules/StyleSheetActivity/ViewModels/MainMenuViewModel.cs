  /*
   * Main menu view model for the style sheet activity. All menu building is in the generic base
   * class, which receives the services passed in. This class binds itself to its view, chooses the
   * open-style-sheet command for recent style sheet entries, and adds no extra style sheet menu
   * items.
   */
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Input;
  using ZallaRen.AccountSettings;
  using ZallaRen.Settings2;
  using ZallaRen.WpfClient;
  using ZallaRen.WpfClient.Activities;
  using ZallaRen.WpfClient.Documents;
  using ZallaRen.WpfClient.Modules.StyleSheet;
  using ZallaRen.WpfClient.Modules.TimeChartCopySpecial;
  using ZallaRen.WpfClient.Settings;
  using Belnetor.MainApp.Activities;

  namespace Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels
  {
    public class MainMenuViewModel : MainMenuWithStyleSheetViewModelBase<IView<MainMenuViewModel>>
    {
      public MainMenuViewModel(
        IView<MainMenuViewModel> view,
        IRecentFilesService recentFiles,
        IMostRecentlyUsedStyleSheetService styleSheetService,
        IMainViewProperties mainViewProperties,
        IDocumentCollection documents,
        IActivityManager activityManager,
        ISettingsRepository settingsRepository,
        IAccountRoleSource accountRoleSource,
        ProfileProvider profileProvider,
        TimeChartCopySpecialTemplateProvider copySpecialTemplateProvider,
        IHelpMenus helpMenus)
        : base(view, recentFiles, styleSheetService, mainViewProperties, documents, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus, copySpecialTemplateProvider)
      {
        // Binds the view to this instance so its menu can reach the base class's items.
        view.Model = this;
      }

      /// <summary>
      /// Selecting a recent style sheet entry runs OpenStyleSheet.
      /// </summary>
      protected override ICommand RecentStyleSheetMenuItemCommand => CommonCommands.OpenStyleSheet;

      /// <summary>
      /// Left empty on purpose, so the style sheet menu holds only the items the base class builds.
      /// </summary>
      protected override void AddAdditionalStyleSheetMenuItems(ICollection<UIElement> menuItems)
      {
      }
    }
  }

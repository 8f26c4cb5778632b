  /*
   * Style sheet activity built on the shared style sheet base, which receives every service it
   * needs. It is never the primary activity, and activation goes through the resolved activity
   * manager. Each menu or toolbar request resolves a new view model and returns its view. The
   * explicit interface members forward CreateNew and ActiveDocument to the base implementations.
   */
  using System.Threading.Tasks;
  using ZallaRen;
  using ZallaRen.AnalyticsProperties.Stylesheet;
  using ZallaRen.Browse.Actions;
  using ZallaRen.Common;
  using ZallaRen.UsageStatistics;
  using ZallaRen.WpfClient.Activities;
  using ZallaRen.WpfClient.Documents;
  using ZallaRen.WpfClient.Infrastructure;
  using ZallaRen.WpfClient.Modules.StyleSheet;
  using ZallaRen.WpfClient.Utilities;
  using Belnetor.MainApp.Activities;
  using Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels;

  namespace Belnetor.MainApp.Modules.StyleSheetActivity
  {
    public sealed class Activity : StyleSheetActivityBase, IStyleSheetActivity
    {
      public Activity(
        IResolver resolver,
        IActionSource actionSource,
        IDocumentCollection documentCollection,
        IShowHelpTopic showHelpTopic,
        IUsageCounter usageCounter,
        IErrorSink errorSink,
        ICommandBarService commandBarService,
        IProgressTrackerController progressTrackerController,
        IStyleSheetState styleSheetState,
        IMostRecentlyUsedStyleSheetService styleSheetMru,
        IStyleSheetController controller)
        : base(resolver, actionSource, documentCollection, showHelpTopic, usageCounter, errorSink, commandBarService, progressTrackerController, styleSheetState, styleSheetMru, controller)
      {
        // Not primary, unlike the start page activity.
        IsPrimary = false;
      }

      /// <summary>
      /// Prefix prepended by the base class to usage counter names, so these counts are grouped
      /// under the main app.
      /// </summary>
      protected override string CounterRoot => "MainApp.";

      /// <summary>
      /// Activation is delegated to the manager so it can track which activity is current, not
      /// switched locally.
      /// </summary>
      protected override void Activate()
      {
        Resolver.Resolve<IActivityManager>().Activate(this);
      }

      public override object CreateMenu()
      {
        return Resolver.Resolve<MainMenuViewModel>().View;
      }

      public override object CreateToolBar()
      {
        return Resolver.Resolve<ToolBarViewModel>().View;
      }

      /// <summary>
      /// Forwards to the inherited CreateNew so callers using only the interface reach the base
      /// behaviour.
      /// </summary>
      Task IStyleSheetActivity.CreateNew(AnalysisStyleSheetSource source)
      {
        return CreateNew(source);
      }

      IDocument IDocumentActivity.ActiveDocument => ActiveDocument;
    }
  }

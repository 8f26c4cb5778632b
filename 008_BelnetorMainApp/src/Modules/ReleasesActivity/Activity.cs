/*
 * Defines the primary "Releases" activity: Help opens the "releasesactivity" topic, the menu is
 * built from the "filtergroupmru" recent-files manager, and the toolbar comes from a resolved view
 * model. Commands are passed on to the releases view model, which the module supplies through
 * Initialize.
 */
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Modules.ReleasesActivity.ViewModels;
using Belnetor.MainApp.Modules.ReleasesActivity.Views;

namespace Belnetor.MainApp.Modules.ReleasesActivity;

public sealed class Activity : ActivityBase
{
    private readonly IPinnableMruDocumentManager m_mruManager;
    private ReleasesActivityViewModel m_releases;

    public Activity(IResolver resolver, IActionSource actionSource, IShowHelpTopic showHelpTopic) : base(resolver, "Releases", actionSource)
    {
        IsPrimary = true;
        AddHandler(ApplicationCommands.Help, _ => showHelpTopic.Show("releasesactivity"));
        // The menu is built on demand in CreateMenu, so the manager is resolved once here and
        // shared by every menu it creates.
        m_mruManager = Resolver.Resolve<IPinnableMruDocumentManager>("filtergroupmru");
    }
    public void Initialize(ReleasesActivityViewModel releases)
    {
        m_releases = releases;
    }
    public override object CreateMenu()
    {
        return Resolver.Resolve<MainMenuViewModel>().Initialize(m_mruManager).View;
    }
    public override object CreateToolBar()
    {
        return Resolver.Resolve<ToolBarViewModel>().View;
    }
    protected override ICommandTarget ChildCommandTarget
    {
        // Stays null until Initialize runs, so no child commands are routed before then.
        get { return m_releases; }
    }
}

/*
 * The MySeries activity: the constructor names it "MySeries", marks it non-primary and binds Help
 * to its help topic. Initialize must then be called to bind New to series creation. The menu and
 * toolbar are built on request from the resolver.
 */
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.WpfClient.Utilities;
using System.Windows.Input;

namespace Belnetor.MainApp.Modules.MySeriesActivity
{
    public sealed class Activity : ZallaRen.WpfClient.Activities.ActivityBase
    {
        public Activity(IResolver resolver, IActionSource actionSource, IShowHelpTopic showHelpTopic) : base(resolver, "MySeries", actionSource)
        {
            IsPrimary = false;

            AddHandler(ApplicationCommands.Help, _ => showHelpTopic.Show("myseriesactivity"));
        }

        public void Initialize(ViewModels.MySeriesActivityViewModel mySeriesActivity)
        {
            // New is forwarded to the provider's create-series command. It only takes effect once
            // Initialize has run, which the module does at start-up.
            AddHandler(ApplicationCommands.New, x => mySeriesActivity.Provider.CreateNewSeriesCommand.Execute(x));
        }

        public override object CreateMenu()
        {
            // Each call resolves a menu view model and returns its view.
            return Resolver.Resolve<ViewModels.MainMenuViewModel>().View;
        }

        public override object CreateToolBar()
        {
            return Resolver.Resolve<ViewModels.ToolBarViewModel>().View;
        }
    }
}

/*
 * Defines the non-primary "Publish web" activity. Help always opens the "webpublishactivity" help
 * topic. New is bound to the publish-document command only once Initialize has been given the
 * activity's view model. The menu and the toolbar are resolved from the resolver each time they
 * are requested.
 */
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Browse.Actions;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Modules.PublishWebActivity.ViewModels;
using Prism.Events;
using Prism.Ioc;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
    public sealed class PublishWebActivity : ActivityBase
    {
        public PublishWebActivity(IResolver resolver, IShowHelpTopic showHelpTopic)
            : base(resolver, "Publish web")
        {
            IsPrimary = false;

            AddHandler(ApplicationCommands.Help, _ => { showHelpTopic.Show("webpublishactivity"); } );
        }

        public void Initialize(PublishWebViewModel viewModel)
        {
            // Until Initialize runs, New has no handler here; the activity module calls Initialize
            // right after resolving the activity.
            AddHandler(ApplicationCommands.New, viewModel.PublishedDocuments.PublishDocumentCommand.Execute);
        }

        public override object CreateMenu()
        {
            // MainMenuViewModel is not registered explicitly, so by Unity's default each call
            // builds a new instance and returns its view.
            return Resolver.Resolve<MainMenuViewModel>().View;
        }

        public override object CreateToolBar()
        {
            return Resolver.Resolve<ToolBarViewModel>().View;
        }
    }
}

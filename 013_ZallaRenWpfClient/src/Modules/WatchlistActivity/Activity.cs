/*
 * Defines the watchlist activity: it is primary and opens the watchlist help topic on the Help
 * command. Its menu and toolbar views are resolved from its container. Initialize connects the
 * Refresh navigation command to the view model's RefreshCommand, and Refresh has no handler until
 * it is called.
 */
using System.Windows.Input;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.WatchlistActivity.ViewModels;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    /// <summary>
    /// The watchlist activity; its main menu and toolbar are the program's, registered as
    /// IMainMenuViewModel and IToolBarViewModel in the activity's container.
    /// </summary>
    public sealed class Activity : ActivityBase
    {
        public Activity(IResolver resolver, IActionSource actionSource, IShowHelpTopic showHelpTopic) : base(resolver, "WatchlistActivity", actionSource)
        {
            IsPrimary = true;
            // The help topic is captured when the handler is added, so Help works before
            // Initialize is called.
            AddHandler(ApplicationCommands.Help, _ => showHelpTopic.Show(WellKnownHelpTopics.WatchlistActivity));
        }

        public void Initialize(WatchlistActivityViewModel watchlist)
        {
            AddHandler(NavigationCommands.Refresh, _ => watchlist.RefreshCommand.Execute(null));
        }

        public override object CreateMenu()
        {
            // The view is resolved on each call, so repeated calls may return different objects
            // depending on how the container registers it.
            return Resolver.Resolve<IMainMenuViewModel>().View;
        }

        public override object CreateToolBar()
        {
            return Resolver.Resolve<IToolBarViewModel>().View;
        }
    }
}

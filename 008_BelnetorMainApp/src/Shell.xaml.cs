/*
 * Main application window, built on a client shell base that receives the logger, event agency and
 * reset manager. Once initialization has finished, each activation resolves a modal dialog host on
 * first use and brings any open dialog forward. Menu command handlers pass their work to the view
 * model, and the debug entry point counts its use before opening the debug menu. The extra debug
 * items open an attribute dialog, show a toast for the first watchlist item found, or hand every
 * watchlist to the actions aggregator.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Common.Logging;
using ZallaRen.Services.Events;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.Watchlist;
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using ZallaRen.WpfClient.Modules.WatchlistActivity;

namespace Belnetor.MainApp
{
    public sealed partial class Shell : ClientShellWindow<ShellViewModel, IShellView>, IShellView
    {
        private readonly IResolver m_resolver;
        /// <summary>
        /// Resolved on the first activation after initialization completes, then reused for later
        /// activations.
        /// </summary>
        private IModalDialogHost m_dialogHost;

        public Shell(ILogger logger, IEventAgency eventAgency, IResetManager resetManager, IResolver resolver)
            : base(logger, eventAgency, resetManager)
        {
            InitializeComponent();
            m_resolver = resolver;
        }

        protected override void OnActivated(EventArgs e)
        {
            // Before initialization completes, the dialog host is not resolved, but the base
            // activation still runs.
            if (ResetManager.IsInitializationCompleted)
            {
                if (m_dialogHost == null)
                {
                    m_dialogHost = Model.Resolver.Resolve<IModalDialogHost>();
                }

                m_dialogHost.ActivateIfAny();
            }

            base.OnActivated(e);
        }

        private void ShowHelpTargetDialog(object sender, ExecutedRoutedEventArgs e)
        {
            // When e is null, the help command runs with a null target.
            IInputElement target = e?.Source as IInputElement;
            ApplicationCommands.Help.Execute(sender, target);
        }

        private void OpenActivity(object sender, ExecutedRoutedEventArgs e)
        {
            // The main menu's activity items give the tab position as their parameter.
            Model.OpenActivityCommand.Execute(e.Parameter);
        }

        private void SpecialDebugAction(object sender, ExecutedRoutedEventArgs e)
        {
            // The use is counted before the menu is shown.
            Model.Resolver.Resolve<IUsageCounter>().Increment("MainApp.DebugMenu");
            ShowDebugMenu();
        }

        protected override void AddDebugMenuItems(Action<string, string, RoutedEventHandler> addAction, Action<string, string, (string header, RoutedEventHandler action)[]> addGroup)
        {
            base.AddDebugMenuItems(addAction, addGroup);
            addAction("Data & series", "Attributes...", (s, a) =>
            {
                var dialog = Model.Resolver.Resolve<MainApp.DebugToys.AttributeDebugDialog>();
                // Setting the owner ties the dialog to this window.
                dialog.Owner = this;
                dialog.ShowDialog();
            });

            addAction("Notifications", "Show watchlist toast", async (s, a) =>
            {
                // Single throws unless exactly one activity has this name.
                var activity = Model.Resolver.Resolve<MainApp.Activities.IActivityManager>().Activities.Single(i => i.Name == "WatchlistActivity");
                var toast = activity.Resolver.Resolve<IShowToastNotification>();
                // ConfigureAwait(true) resumes on the UI thread, which the toast and the message
                // box need.
                var watchlists = await activity.Resolver.Resolve<WatchlistSource>().Items.Value.ConfigureAwait(true);
                // Watchlists are checked in order, and the first non-empty one supplies the toast.
                // The message box appears only if every list is empty.
                foreach (var watchlist in watchlists)
                {
                    var firstWatch = (await watchlist.LoadItems(false).ConfigureAwait(true)).FirstOrDefault();
                    if (firstWatch != null)
                    {
                        toast.Show(new[] { firstWatch });
                        return;
                    }
                }

                MessageBox.Show("No watchlist items found");
            });

            addAction("Notifications", "Trigger watchlist actions", async (s, a) =>
            {
                var activity = Model.Resolver.Resolve<MainApp.Activities.IActivityManager>().Activities.Single(f => f.Name == "WatchlistActivity");
                var actionsAggregator = activity.Resolver.Resolve<WatchlistActionsAggregator>();
                var watchlists = await activity.Resolver.Resolve<WatchlistSource>().Items.Value.ConfigureAwait(true);
                foreach (var watchlist in watchlists)
                {
                    // Each watchlist is passed in as though it had changed.
                    actionsAggregator.HandleListChanged(watchlist);
                }
            });
        }
    }
}

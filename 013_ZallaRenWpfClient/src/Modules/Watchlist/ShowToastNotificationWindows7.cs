/*
 * Shows watchlist notifications as Telerik RadDesktopAlert popups for a single item or a group of
 * items. Both overrides first await the foreground scheduler and only then create and show the
 * alert, so the WPF objects are built on that scheduler's thread. Each alert carries a command
 * that opens the item's link through IProcessStart; a group alert opens the last item in the list.
 * Because the overrides are async void, no caller can observe their failures, so exceptions are
 * caught and written to debug output.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using Telerik.Windows.Controls;

namespace ZallaRen.WpfClient.Modules.Watchlist
{
    public sealed class ShowToastNotificationWindows7 : ShowToastNotificationBase
    {
        private readonly IForeground m_foreground;
        private readonly IProcessStart m_processStart;
        private readonly RadDesktopAlertManager m_desktopAlertManager;

        /// <summary>
        /// Passed as the ShowDuration of every alert created below.
        /// </summary>
        private const int ShowDuration = 5000;

        public ShowToastNotificationWindows7(IForeground foreground, IProcessStart processStart) : base(5)
        {
            m_foreground = foreground;
            m_processStart = processStart;
            m_desktopAlertManager = new RadDesktopAlertManager();
        }

        protected override async void ShowSingle(IWatchlistItem item)
        {
            try
            {
                await m_foreground.TaskScheduler;
                // The alert manager is created in the constructor and shared by every alert shown
                // by this instance.
                m_desktopAlertManager.ShowAlert(CreateToastNotification(BuildContentForSingle(item), item), true);
            }
            catch (Exception e)
            {
                DebugOutput.WriteExceptionInformation(e);
            }
        }

        protected override async void ShowGroup(IReadOnlyList<IWatchlistItem> items)
        {
            try
            {
                await m_foreground.TaskScheduler;
                // An empty list makes items[items.Count - 1] throw ArgumentOutOfRangeException,
                // which the catch below logs and no alert is shown.
                m_desktopAlertManager.ShowAlert(CreateToastNotification(BuildContentForGroup(items), items[items.Count - 1]), true);
            }
            catch (Exception e)
            {
                DebugOutput.WriteExceptionInformation(e);
            }
        }

        private RadDesktopAlert CreateToastNotification(string content, IWatchlistItem item)
        {
            // The lambda captures the item, so clicking the alert opens the item it was created
            // for, not whatever item is current later.
            return CreateToastNotification(content, new DelegateCommand(_ => OpenWatchlistItem(item)));
        }

        private RadDesktopAlert CreateToastNotification(string content, DelegateCommand command)
        {
            return new RadDesktopAlert
            {
                Header = "Quanovel",
                Content = content,
                Command = command,
                ShowDuration = ShowDuration,
                Icon = IconImage.Value,
                IconColumnWidth = 48,
                IconMargin = new Thickness(10, 0, 20, 0),
                Background = new SolidColorBrush(Color.FromArgb(240, 245, 245, 245)), //http://www.everyday-colors.com/colors/whitesmoke
                Foreground = Brushes.Black
            };
        }

        private void OpenWatchlistItem(IWatchlistItem item)
        {
            // The link is built from the item's Id and passed as a string to the process starter,
            // which opens it.
            string link = WatchlistRepositoryService.GetLink(item.Id).ToString();
            m_processStart.Start(link);
        }
    }
}

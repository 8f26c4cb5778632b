/*
 * Shows alerted watchlist items as toast notices, choosing between one notice per item and a
 * single grouped notice by comparing the item count with a limit fixed at construction. Subclasses
 * supply the display through ShowSingle and ShowGroup and can use the two text builders for the
 * notice body.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen.WpfClient.Modules.ToastNotifications;
using ZallaRen.WpfClient.Modules.Watchlist.Service;

namespace ZallaRen.WpfClient.Modules.Watchlist
{
    /// <summary>
    /// Shows the alerted watchlist items: one notice per item up to the given number of items,
    /// one notice for all of them above it.
    /// </summary>
    public abstract class ShowToastNotificationBase : WindowsToastNotificationBase, IShowToastNotification
    {
        private readonly int m_maximumSingleNotifications;

        protected ShowToastNotificationBase(int maximumSingleNotifications)
        {
            m_maximumSingleNotifications = maximumSingleNotifications;
        }

        public void Show(IReadOnlyList<IWatchlistItem> items)
        {
            // The comparison is strict: with a limit of 3, three items give three single notices
            // and four give one group notice. An empty list shows nothing.
            if (items.Count > m_maximumSingleNotifications)
            {
                ShowGroup(items);
                return;
            }

            foreach (var item in items)
            {
                ShowSingle(item);
            }
        }

        protected abstract void ShowSingle(IWatchlistItem item);

        protected abstract void ShowGroup(IReadOnlyList<IWatchlistItem> items);

        /// <summary>
        /// A missing path or update time renders as empty text, giving " has been updated" rather
        /// than throwing.
        /// </summary>
        protected static string BuildContentForSingle(IWatchlistItem item) =>
            $"{item.DocumentPath?.FileNameWithoutExtension} has been updated\nData last updated {item.DataLastUpdated?.LocalDateTime}";

        /// <summary>
        /// Each name goes on its own line under a count header, so five items give six lines.
        /// </summary>
        protected static string BuildContentForGroup(IReadOnlyList<IWatchlistItem> items) =>
            $"{items.Count} watchlist items have been updated:\n" +
            string.Join("\n", items.Select(i => i.DocumentPath?.FileNameWithoutExtension));
    }
}

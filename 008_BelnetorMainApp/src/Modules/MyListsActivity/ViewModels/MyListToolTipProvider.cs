/*
 * Loads the data for a My Lists tooltip. The list document at the given path is opened in the
 * background and registered with the keep-alive so it stays loaded, and the code waits for it to
 * be validated. It then reads the list's view properties and looks up its region description
 * through the searchable attribute source. The result is a MyListTooltip, or null when the source
 * is missing or any step throws. Because every await resumes on the captured context, the whole
 * method runs on the caller's thread.
 */
using System;
using System.Threading.Tasks;

using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Documents;

using Unity;
using ZallaRen.Common;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
    public class MyListToolTipProvider
    {
        private readonly ILogger m_logger;
        private readonly Lazy<Activity> m_activity;
        private readonly DocumentKeepAlive m_documentKeepAlive;
        private readonly SearchableRegionKeySourceViewModel m_regionKeySourceViewModel;

        public MyListToolTipProvider(ILogger logger, Lazy<Activity> activity, DocumentKeepAlive documentKeepAlive,
            SearchableRegionKeySourceViewModel regionKeySourceViewModel)
        {
            m_logger = logger;
            m_activity = activity;
            m_documentKeepAlive = documentKeepAlive;
            m_regionKeySourceViewModel = regionKeySourceViewModel;
        }

        public async Task<MyListToolTip> LoadToolTip(Mri path)
        {
            // Guards the calling thread before any state is touched, since every later
            // continuation returns to this same context through ConfigureAwait(true).
            TaskUtilities.VerifyAccess();

            var source = m_regionKeySourceViewModel.SearchableAttributeSource;
            // With no attribute source the region cannot be resolved, so no tooltip is built and
            // no document is opened.
            if (source == null)
            {
                return null;
            }

            try
            {
                var reference = await Activity.OpenInBackground(path).ConfigureAwait(true);
                // The reference is registered for keep-alive before any further await, so the
                // opened document is held while validation and the region lookup are pending.
                m_documentKeepAlive.KeepAlive(reference);

                await reference.MyListDocument().WaitForValidation().ConfigureAwait(true);

                var list = reference.MyListDocument().MyListViewProperties;

                // A key with no matching item yields a tooltip whose region description is null,
                // through the null-conditional below.
                var region = await source.GetItemFromKey(list.RegionKey).ConfigureAwait(true);

                return new MyListToolTip(list, region?.Description,
                    reference.MyListDocument().Metadata);
            }
            catch (Exception exception)
            {
                // Any failure while opening, validating or looking up is only logged as a warning,
                // and the caller gets null just as when no source exists.
                m_logger.LogWarning(exception, "Failed to load list tooltip");
                return null;
            }
        }
        /// <summary>
        /// Resolved on first use, so the Activity is created only when a tooltip is actually
        /// requested.
        /// </summary>
        private Activity Activity => m_activity.Value;
    }
}

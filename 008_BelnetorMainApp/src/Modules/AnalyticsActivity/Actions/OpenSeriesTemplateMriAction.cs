/*
 * Opens a template for series named in an MRI link: the first unescaped segment holds the series
 * ids and an optional second segment names the template, with "line chart" as the default. The ids
 * become time series identifiers, the template name becomes a template-store MRI, and the activity
 * opens that template with those series. After that the activity is activated, a usage counter
 * goes up and the series are published as the selected entities.
 */
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Actions
{
    public sealed class OpenSeriesTemplateMriAction : IMriAction
    {
        private readonly ILogger m_logger;
        private readonly IUsageCounter m_usageCounter;
        private readonly IActivityManager m_activityManager;
        private readonly IActivity m_activity;
        private readonly IEventAggregator m_eventAggregator;

        public OpenSeriesTemplateMriAction(ILogger logger, IUsageCounter usageCounter, IActivityManager activityManager, IActivity activity, IEventAggregator eventAggregator)
        {
            m_logger = logger;
            m_usageCounter = usageCounter;
            m_activityManager = activityManager;
            m_activity = activity;
            m_eventAggregator = eventAggregator;
        }

        async Task IMriAction.Open(Mri link)
        {
            TaskUtilities.VerifyAccess();

            string seriesString = null;
            var templateName = "line chart";
            int i = 0;
            // Only the first two segments are read and the loop stops at the second: segments "A
            // B" and "bar chart" give seriesString "A B" and templateName "bar chart".
            foreach (var l in link.UnescapeSegmentNames())
            {
                if (i == 0)
                {
                    seriesString = l;
                }
                else if (i == 1)
                {
                    templateName = l;
                    break;
                }

                ++i;
            }

            // A link with no segments does nothing, so nothing is logged, counted or opened.
            if (seriesString == null)
            {
                return;
            }

            m_logger.LogDebug($"Executing browse to location for Mri={link}");

            // Empty pieces between adjacent separators are dropped; an empty first segment gives
            // no ids but still opens the template.
            var seriesIds = seriesString.Split(StringConstants.SpaceSeparator, System.StringSplitOptions.RemoveEmptyEntries);
            var entities = seriesIds.Select(p => EntityIdentifier.TimeSeries(p, null)).ToList();

            var tptMri = new Mri($"quanovel://quanoveltemplatestore/quanovel/templatestore/{templateName}.mbndp");
            // The cast requires the injected activity to be the concrete Activity; any other
            // IActivity throws InvalidCastException here.
            var activity = (Activity)m_activity;

            // Activation, counting and the selection event happen only after the template has been
            // opened.
            await activity.OpenTemplate(tptMri, entities, true);
            
            m_activityManager.Activate(activity);
            m_usageCounter.Increment("MainApp.ActionLink.OpenSeries");
            m_eventAggregator.GetEvent<EntitySelectedEvent>().Publish(new EntitySelectedPayload(entities));
        }
    }
}

/*
 * Handles a link whose first segment lists time-series names separated by spaces and whose
 * optional second segment names a template, defaulting to "line chart". It builds time-series
 * identifiers and a template-store link ending in ".mbndp", and opens that template with the
 * series on the activity. It then activates the activity, counts the use, and publishes those
 * entities as the selection. Continuations stay on the captured context, so the whole sequence
 * runs there.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Browse.Extensions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;
using ZallaRen.UsageStatistics;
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

            string names = null;
            string template = "line chart";

            // Segment 0 becomes the names and segment 1 the template, and the loop stops at
            // segment 2. For example, segments "A B", "bar chart", "x" give names "A B" and
            // template "bar chart", and "x" is never read.
            int named = 0;
            foreach (string s in link.UnescapeSegmentNames())
            {
                if (named == 0)
                {
                    names = s;
                }
                else
                {
                    if (named != 1)
                    {
                        break;
                    }
                    template = s;
                }
                named++;
            }

            // A link with no segments does nothing and is not counted.
            if (names == null)
            {
                return;
            }

            m_logger.LogDebug($"Executing browse to location for Mri={link}");

            // RemoveEmptyEntries means repeated separators add no empty names. A names segment
            // that holds only separators gives an empty list, and the template still opens.
            var split = names.Split(StringConstants.SpaceSeparator, StringSplitOptions.RemoveEmptyEntries);
            var entities = split.Select(p => EntityIdentifier.TimeSeries(p)).ToList<IEntityIdentifier>();

            // The template segment is inserted unescaped into the path with ".mbndp" appended.
            var templateMri = new Mri($"quanovel://quanoveltemplatestore/quanovel/templatestore/{template}.mbndp");

            // This cast throws if the injected activity is not the concrete Activity.
            var activity = ((Activity) m_activity);
            // ConfigureAwait(true) returns to the captured context, so activation and the event
            // publish below run on it.
            await activity.OpenTemplate(templateMri, entities, true)
                .ConfigureAwait(true);
            m_activityManager.Activate(activity);
            m_usageCounter.Increment("MainApp.ActionLink.OpenSeries");

            // The selection event goes out only after the template has opened and the activity is
            // active.
            m_eventAggregator.GetEvent<EntitySelectedEvent>().Publish(new EntitySelectedPayload(entities));
        }
    }
}

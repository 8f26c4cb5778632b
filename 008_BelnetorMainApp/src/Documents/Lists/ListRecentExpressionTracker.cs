/*
 * Each Update takes the distinct expressions of error-free channels and publishes those that were
 * absent in the previous call. It then keeps the new set for comparison next time. The first call
 * only records a baseline and publishes nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Modules.MruBrowser;
using Prism.Events;

namespace Belnetor.MainApp.Documents.Lists
{
    public sealed class ListRecentExpressionTracker
    {
        private readonly IEventAggregator m_eventAggregator;
        private HashSet<string> m_lastExpressions;

        public ListRecentExpressionTracker(IEventAggregator eventAggregator)
        {
            m_eventAggregator = eventAggregator;
        }

        public void Update(ObservableCollection<ListChannelProperties> channels)
        {
            var expressions = channels
                .Where(c => c.ExpressionError == null)
                .Select(c => c.Expression)
                .WhereNotNull()
                .ToHashSet();

            if (m_lastExpressions != null)
            {
                // Expressions that disappeared are not reported, and an empty difference is still
                // published.
                m_eventAggregator.GetEvent<AddRecentExpressionsEvent>().Publish(expressions.Except(m_lastExpressions));
            }

            m_lastExpressions = expressions;
        }
    }
}

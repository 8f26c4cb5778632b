/*
 * Runs one path search through the central database communicator and can narrow the results to a
 * single calendar frequency. Only the first task from PerformPathSearch is used, because exactly
 * one query is passed. Without a filter the results are passed through as they are; with a filter,
 * a continuation builds a new list on the default scheduler.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Search;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
        public sealed class CentralDatabaseSearchResultLoader : ICentralDatabaseSearchResultLoader
        {
        private readonly ILogger m_logger;
        private readonly ICentralDatabaseCommunicator m_communicator;

        public CentralDatabaseSearchResultLoader(ILogger logger, ICentralDatabaseCommunicator communicator)
        {
            m_logger = logger;
            m_communicator = communicator;
        }

        Task<IEnumerable<IEntity>> ICentralDatabaseSearchResultLoader.Search(string query, SeriesCalendarFrequency? frequencyFilter, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            m_logger.LogDebug("Central database search invoked.");

            var queryTask = m_communicator.PerformPathSearch(new[] { new FilteredQuery(query) }, cachePreference, cancellationToken).First();

            if (!frequencyFilter.HasValue)
            {
                // This is only a pass-through, so it runs synchronously on the thread that
                // completes the search.
                return queryTask.IgnoreExceptions().ContinueWith<IEnumerable<IEntity>>(t => t.Result, cancellationToken, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            }

            return queryTask.IgnoreExceptions().ContinueWith<IEnumerable<IEntity>>(t =>
            {
                var list = new List<IEntity>();
                foreach (var item in t.Result)
                {
                    // Only time series are filtered. For example, with filter F, a series whose
                    // Frequency parses to F stays, a series with no Frequency attribute or another
                    // frequency is dropped, and a non-series entity always stays.
                    if (item.EntityType == "TimeSeries")
                    {
                        if (item.MetaAttributes.TryGetFirstValue("Frequency", out string frequencyString))
                        {
                            var tsFrequency = WellKnownAttributeNames.ParseFrequency(frequencyString);
                            if (tsFrequency == frequencyFilter)
                            {
                                list.Add(item);
                            }
                        }
                    }
                    else
                    {
                        list.Add(item);
                    }
                }

                return list;
            }, cancellationToken, TaskContinuationOptions.None, TaskScheduler.Default);
        }
    }
}

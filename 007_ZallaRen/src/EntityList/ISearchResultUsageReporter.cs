/*
 * Reports which entities were used from search results, and holds a server-sorting flag.
 */
using ZallaRen.Common.Entities;
using System.Collections.Generic;

namespace ZallaRen.EntityList
{
    public interface ISearchResultUsageReporter
    {
        void ReportUse(IEnumerable<IEntityIdentifier> entities);
        bool IsSortedByServer { get; set; }
    }
}

/*
 * Reports, by primary name, whether a series is used and, asynchronously, which documents use it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Communication.SeriesDocumentUsage
{
    public interface ISeriesDocumentUsage
    {
        bool IsSeriesUsed(string primaryName);

        Task<IReadOnlyList<UsedInDocument>> WhereIsSeriesUsed(string primaryName);
    }
}

/*
 * Lists directory items, and loads or saves a time range collection at a path; load and save take
 * a cancellation token, while listing takes none.
 */
using ZallaRen.Common;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.FileStorage;

namespace ZallaRen.Analytics.TimeRange;

public interface ITimeRangeRepository
{
    Task<IEnumerable<IDirectoryItem>> GetDirectories();
    Task<TimeRangeCollection> LoadTimeRange(Mri path, CancellationToken cancellationToken);
    Task Save(Mri path, TimeRangeCollection timeRange, CancellationToken cancellationToken);
}

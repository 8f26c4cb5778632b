/*
 * Deletes search filters by path and lists filter directories, optionally including read-only
 * ones.
 */
using ZallaRen.Common;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.EntityList
{
    public interface ISearchFilterRepository
    {
        Task Delete(ZallaRen.Common.Mri path, System.Threading.CancellationToken cancellationToken);

        Task<IEnumerable<ISearchFilterDirectory>> ListDirectories(bool includeReadOnly);
    }
}

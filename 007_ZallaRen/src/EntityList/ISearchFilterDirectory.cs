/*
 * A directory of search filter files at an Mri path. It lists the files, optionally bypassing
 * cache, maps a name to its target Mri and tests whether a path lies under it.
 */
using ZallaRen.Common;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.EntityList
{
    public interface ISearchFilterDirectory
    {
        bool IsReadOnly { get; }
        string Description { get; }

        Task<IReadOnlyCollection<SearchFilterFile>> ListSearchFilters(bool noCache, IEnumerable<string> existingFilters = null);

        Mri GetTargetMri(string name);
        bool IsParentOf(Mri path);
        Mri Path { get; }
    }
}

/*
 * Fetches the default filters asynchronously as pairs of a type string and an Mri.
 */
using ZallaRen.Common;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel
{
    public interface IInitialDefaultFilterRepository
    {
        Task<IReadOnlyCollection<(string type, Mri mri)>> GetDefaultFilters();
    }
}

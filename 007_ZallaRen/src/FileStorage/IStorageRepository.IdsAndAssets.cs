/*
 * Adds repository operations that copy an item from one Mri path to another, map between Mri paths
 * and string ids in both directions, and look up file items matching an asset search query.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Dtos;
using ZallaRen.Communication;

namespace ZallaRen.FileStorage
{
    public partial interface IStorageRepository
    {
        Task Copy(Mri source, Mri target, bool isDirectory, CachePreference cachePreference, System.Threading.CancellationToken token);

        Task<string> GetId(Mri path);

        Task<Mri> GetPath(string id);

        Task<IEnumerable<IFileItem>> GetAssets(AssetSearchQuery searchQuery);

    }
}

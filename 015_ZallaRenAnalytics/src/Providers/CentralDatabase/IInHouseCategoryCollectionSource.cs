/*
 * Downloads in-house category names as a set, so duplicates collapse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.CentralDatabase;

public interface IInHouseCategoryCollectionSource
{
    Task<HashSet<string>> DownloadCategories();
}

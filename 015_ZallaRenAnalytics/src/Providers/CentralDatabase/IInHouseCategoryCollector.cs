/*
 * Adds entries from meta attribute collections; Clear empties what was gathered.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.CentralDatabase;

public interface IInHouseCategoryCollector
{
    void AddFromMeta(MetaAttributeCollection meta);
    void Clear();
}

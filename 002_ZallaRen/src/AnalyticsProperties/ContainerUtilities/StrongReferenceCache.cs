using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;

namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
   /// <summary>
   /// Strong referencing item cache used to avoid engine to re-retrieve items that are already loaded.
   /// </summary>
   public class StrongReferenceCache : IItemCache<DictionaryAttributeDefinition>
   {
      /// <inheritdoc />
      public DictionaryAttributeDefinition LoadFromCache(string name, DateTime? cutoff)
      {
         // A null name is treated as a miss instead of throwing.
         if(name == null)
         {
            return null;
         }
         // Keys are upper-cased with the invariant culture, so lookups ignore case: "abc" and
         // "ABC" hit the same entry. The cutoff is not used.
         m_cache.TryGetValue(name.ToUpperInvariant(), out DictionaryAttributeDefinition value);
         return value;
      }

      /// <summary>
      /// Stores dictionary attribute in cache.
      /// </summary>
      /// <param name="item">Dictionary attribute.</param>
      public void StoreInCache(DictionaryAttributeDefinition item)
      {
         // TryAdd keeps the first definition for an id; storing a newer one with the same id is
         // ignored until it is removed.
         m_cache.TryAdd(item.Id.ToUpperInvariant(), item);
      }

      /// <summary>
      /// Removes item with specified name from the cache.
      /// </summary>
      /// <param name="name">The name of the item to remove.</param>
      public void RemoveFromCache(string name)
      {
         // Unlike LoadFromCache, a null name here throws when ToUpperInvariant is called.
         m_cache.TryRemove(name.ToUpperInvariant(), out DictionaryAttributeDefinition _);
      }

      /// <inheritdoc />
      public void ClearCache()
      {
      }

      /// <inheritdoc />
      public void ScavengeCache()
      {
      }

      /// <inheritdoc />
      public void RemoveAll(Func<string, bool> predicate)
      {
      }

      /// <inheritdoc />
      public IDictionary<string, DictionaryAttributeDefinition> Cache => m_cache;

      private readonly ConcurrentDictionary<string, DictionaryAttributeDefinition> m_cache =
         new ConcurrentDictionary<string, DictionaryAttributeDefinition>();
   }
}

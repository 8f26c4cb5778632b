/*
 * Interns values: GetOrAdd returns an already cached object equal to the given value, or stores
 * and returns the value itself. Entries are grouped by type code and hash code and held through
 * weak references, so cached objects can still be collected. ScavengeCache removes dead references
 * and empty groups.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Communication.Cache;

public sealed class ValueCache
{
    private readonly ConcurrentDictionary<(TypeCode type, int hashCode), List<WeakReference>> m_cache = [];

    [return: NotNullIfNotNull("value")]
    public object? GetOrAdd(TypeCode type, object? value)
    {
        if (value == null)
        {
            return null;
        }
        int hashCode = value.GetHashCode();
        if (m_cache.TryGetValue((type, hashCode), out List<WeakReference>? list))
        {
            lock (list)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Target is read once into item, so a collection between the null check and
                    // Equals cannot change what is compared.
                    object? item = list[i].Target;
                    if (item != null && Equals(item, value))
                    {
                        return item;
                    }
                }
                list.Add(new WeakReference(value));
                return value;
            }
        }
        // If another thread added this key first, TryAdd fails and this value is returned without
        // being cached.
        m_cache.TryAdd((type, hashCode), [new WeakReference(value)]);
        return value;
    }

    public void ScavengeCache()
    {
        foreach (KeyValuePair<(TypeCode type, int hashCode), List<WeakReference>> item in m_cache)
        {
            (TypeCode type, int hashCode) key = item.Key;
            List<WeakReference> value = item.Value;
            bool remove = false;
            lock (value)
            {
                for (int i = value.Count - 1; i >= 0; i--)
                {
                    if (!value[i].IsAlive)
                    {
                        value.RemoveAt(i);
                    }
                }

                remove = value.Count == 0;
            }
            if (remove)
            {
                m_cache.TryRemove(key, out _);
            }
        }
    }
}

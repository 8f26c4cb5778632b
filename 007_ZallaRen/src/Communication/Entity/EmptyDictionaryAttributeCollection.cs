/*
 * Empty attribute dictionary that holds no definitions. Enumeration yields nothing, the
 * try-lookups return false with a null result, and the value lookups complete at once with null
 * results. The indexer throws KeyNotFoundException naming the requested id.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Communication.Entity;

public class EmptyDictionaryAttributeCollection : IDictionaryAttributeCollection
{
    public IEnumerator<DictionaryAttributeDefinition> GetEnumerator() =>
        Enumerable.Empty<DictionaryAttributeDefinition>().GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() =>
        GetEnumerator();

    /// <summary>
    /// Unlike TryGetValue, indexed access throws instead of returning null, because there is never
    /// a definition to return.
    /// </summary>
    public DictionaryAttributeDefinition this[string id]
    {
        get => throw new KeyNotFoundException($"Attribute definition {id} not found in dictionary");
    }

    public bool TryGetValue(string id,
                            [NotNullWhen(true)] out DictionaryAttributeDefinition? attributeDefinition)
    {
        attributeDefinition = null;
        return false;
    }

    /// <summary>
    /// The result is built with the ValueTask constructor, so the call completes synchronously
    /// without allocating a Task.
    /// </summary>
    public ValueTask<DictionaryAttributeValue?> TryGetAttributeValue(string attributeId,
                                                                     object valueId,
                                                                     CancellationToken cancellationToken) =>
        new((DictionaryAttributeValue?)null);

    /// <summary>
    /// Returns one null entry per requested id, so the list keeps the count and order of valueIds.
    /// An empty input gives an empty list.
    /// </summary>
    public ValueTask<IReadOnlyList<DictionaryAttributeValue>> TryGetAttributeValues(string attributeId,
        IEnumerable<object>
            valueIds,
        CancellationToken cancellationToken) =>
        new(valueIds.Select(v => (DictionaryAttributeValue)null)
            .ToList());

    public bool TryGetValueFromServerId(int serverId,
                                        [NotNullWhen(true)] out DictionaryAttributeDefinition? definition)
    {
        definition = null;
        return false;
    }

    public IEnumerable<DictionaryAttributeDefinition> FindRootAttributes() =>
        Enumerable.Empty<DictionaryAttributeDefinition>();

    public IEnumerable<DictionaryAttributeValue> GetAllValues()
    {
        throw new NotImplementedException();
    }

    public IEnumerable<(int ChildValueId, int ParentValueId)> FindParentChildValues()
    {
        throw new NotImplementedException();
    }
}

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Entity
{
/// <summary>
/// Local lookup store for attribute definitions and values, found by string id or by server id.
/// </summary>
public interface IDictionaryAttributeDatabase
{
	/// <summary>
	/// Returns null when no definition has the given server id.
	/// </summary>
	DictionaryAttributeDefinition? FindDictionaryAttributeDefinitionByServerId(int parentServerId);

	/// <summary>
	/// Returns <see langword="null"/> if the value cannot be found against the <paramref name="definition"/>. 
	/// </summary>
	Task<DictionaryAttributeValue?> FindDictionaryAttributeValue(DictionaryAttributeDefinition definition, object value, CancellationToken cancellationToken);

	/// <summary>
	/// Returns <see langword="null"/> if the value cannot be found against the <paramref name="definition"/>. 
	/// </summary>
	DictionaryAttributeValue? FindDictionaryAttributeValueFromServerId(DictionaryAttributeDefinition definition, int serverId);

	/// <summary>
	/// Returns <see langword="null"/> if the value cannot be found against the <paramref name="definition"/>. 
	/// </summary>
	ValueTask<int?> FindDictionaryAttributeValueServerId(DictionaryAttributeDefinition definition, object value, CancellationToken cancellationToken);

	/// <summary>
	/// Returns <see langword="null"/> if the attribute definition cannot be found for the specified <paramref name="id"/>. 
	/// </summary>
	DictionaryAttributeDefinition? FindDictionaryAttributeDefinition(string id);
	/// <summary>
	/// Returns every value of the definition at once. Use FindDictionaryAttributeValueCount when
	/// only the number is needed. The overload below takes specific values and runs asynchronously.
	/// </summary>
	IReadOnlyCollection<DictionaryAttributeValue> FindDictionaryAttributeValues(DictionaryAttributeDefinition definition);

	/// <summary>
	/// Returns the attribute value defined by <paramref name="definition"/> and
	/// <paramref name="values"/> (as the <see cref="TypeCode"/> of the 
	/// <see cref="DictionaryAttributeValue"/>.
	/// </summary>
	Task<IEnumerable<DictionaryAttributeValue>> FindDictionaryAttributeValues(DictionaryAttributeDefinition definition, IReadOnlyCollection<object> values, CancellationToken cancellationToken);

	/// <summary>
	/// Counts the values stored against the definition.
	/// </summary>
	int FindDictionaryAttributeValueCount(DictionaryAttributeDefinition definition);

	/// <summary>
	/// Finds child attribute values for the specified <paramref name="parentValueId"/>. The results are cached for repeat use.
	/// </summary>
	/// <remarks>
	/// The method doesn't do a check on whether the parent has children, in the interest of efficiency. 
	/// This method can return empty results even when there are no children. Call <see cref="HasParentValues"/> 
	/// to do an additional check.
	/// </remarks>
	IDictionary<object, DictionaryAttributeValue> FindDictionaryAttributeChildValues(int parentValueId);

	/// <summary>
	/// Finds parent attribute values for the the specified <paramref name="childValueId"/>. The results are cached for repeat use.
	/// </summary>
	IDictionary<object, DictionaryAttributeValue> FindDictionaryAttributeParentValues(int childValueId,
		Func<int /*definitionServerId*/, DictionaryAttributeDefinition> definitionLoader);

	/// <summary>
	/// This is the extra check named in the remarks on FindDictionaryAttributeChildValues. An empty
	/// result from that method alone does not settle whether children exist.
	/// </summary>
	bool HasParentValues(int childValueId);

	/// <summary>
	/// If an attribute can't be found, a 'Undefined' attribute is returned where
	/// the <see cref="DictionaryAttributeDefinition.ServerId" /> is an artificial negative
	/// value derived from the <see cref="GetHashCode"/>.
	/// </summary>
	DictionaryAttributeDefinition CreateUndefinedDefinition(string id);
}
}

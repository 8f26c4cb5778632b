using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Entity
{
	/// <summary>
	/// Enumerating the collection yields attribute definitions. Lookups go by the string id or by
	/// the numeric server id.
	/// </summary>
	public interface IDictionaryAttributeCollection : IEnumerable<DictionaryAttributeDefinition>
	{
		/// <summary>
		/// Root attributes have either a null or empty parent id.
		/// </summary>
		DictionaryAttributeDefinition this[string id] { get; }

		/// <summary>
		/// When this returns true, attributeDefinition is not null. Check the result before using
		/// the out value.
		/// </summary>
		bool TryGetValue(string id, [NotNullWhen(true)] out DictionaryAttributeDefinition attributeDefinition);

		ValueTask<DictionaryAttributeValue> TryGetAttributeValue(string attributeId, object valueId, CancellationToken cancellationToken);
		ValueTask<IReadOnlyList<DictionaryAttributeValue>> TryGetAttributeValues(string attributeId, IEnumerable<object> valueIds, CancellationToken cancellationToken);

		/// <summary>
		/// Returns the values for all attribute definitions in existence.
		/// </summary>
		IEnumerable<DictionaryAttributeValue> GetAllValues();

		/// <summary>
		/// Returns the root attributes available in the current dictionary collection.
		/// </summary>
		IEnumerable<DictionaryAttributeDefinition> FindRootAttributes();

		/// <summary>
		/// Finds the attribute definition from a server ID and return it - with any definitions for parents.
		/// </summary>
		/// <returns>
		/// False when the attribute definition for this server ID cannot be found.
		/// </returns>
		bool TryGetValueFromServerId(int serverId, [NotNullWhen(true)] out DictionaryAttributeDefinition? definition);

		/// <summary>
		/// Each tuple pairs a child value id with its parent value id. Read the items by name,
		/// since both are ints and swapping them still compiles.
		/// </summary>
		IEnumerable<(int ChildValueId, int ParentValueId)> FindParentChildValues();
	}
}

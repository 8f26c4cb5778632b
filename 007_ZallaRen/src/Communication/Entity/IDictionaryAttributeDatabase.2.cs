using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Entity
{
	/// <summary>
	/// Represents an accessor class for the DictionaryAttributeDefinition and DictionaryAttributeValue Realm objects.
	/// </summary>
	public interface IDictionaryAttributeDatabase
	{
		/// <summary>
		/// Finds a DictionaryAttributeDefinition object for the specified ServerId (the persistent id in the database).
		/// </summary>
		DictionaryAttributeDefinition FindDictionaryAttributeDefinitionByServerId(int parentServerId);

		/// <summary>
		/// Asynchronously finds a DictionaryAttributeValue object for the specified <paramref name="definition"/>, using <paramref name="value"/> for filtering for the result.
		/// <remarks>For example: <code>"PAINTED" - from the "Paint" attribute</code></remarks>
		/// <param name="definition">DictionaryAttributeDefinition object, which describes a definition definition.</param>
		/// <param name="value">Value of the object we are looking for.</param>
		/// </summary>
		Task<DictionaryAttributeValue> FindDictionaryAttributeValue(DictionaryAttributeDefinition definition, object value, CancellationToken cancellationToken);

		/// <summary>
		/// Finds a DictionaryAttributeValue object for the specified <paramref name="definition"/>, using <paramref name="serverId"/> for filtering for the result.
		/// <remarks>For example: <code>7668 - from the "Paint" attribute</code></remarks>
		/// <param name="definition">DictionaryAttributeDefinition object, which describes a definition definition.</param>
		/// <param name="serverId">ServerID of the object we are looking for.</param>
		/// </summary>
		DictionaryAttributeValue FindDictionaryAttributeValueFromServerId(DictionaryAttributeDefinition definition, int serverId);

		/// <summary>
		/// Asynchronously finds a DictionaryAttributeValue object for the specified <paramref name="definition"/>, using <paramref name="value"/> for filtering for the result.
		/// <remarks>For example: <code>"White" - from the "PrimaryColour" attribute</code></remarks>
		/// <param name="value">Value of the object we are looking for.</param>
		/// </summary>
		ValueTask<int?> FindDictionaryAttributeValueServerId(DictionaryAttributeDefinition definition, object value, CancellationToken cancellationToken);

		/// <summary>
		/// Finds a DictionaryAttributeDefinition object for the specified Id.
		/// <remarks>For example: <code>"Paint" - from the Attributes list "MH.Paint"</code></remarks>
		/// <param name="id">The id of the object we need.</param>
		/// </summary>
		DictionaryAttributeDefinition FindDictionaryAttributeDefinition(string id);

		/// <summary>
		/// Finds all DictionaryAttributeValue object for the specified <paramref name="definition"/>, for example all the values of the attribute "PrimaryColour" 
		/// <remarks>Avoid using this! This is for backward compatibility reasons only!</remarks>
		/// <param name="definition">DictionaryAttributeDefinition object, which describes a definition definition.</param>
		/// </summary>
		IReadOnlyCollection<DictionaryAttributeValue> FindDictionaryAttributeValues(DictionaryAttributeDefinition definition);

		/// <summary>
		/// Gets a collection of specific DictionaryAttributeValue objects for the passed <paramref name="definition"/> and <paramref name="values"/>.
		/// </summary>
		/// <param name="definition">Dictionary definition object that refers to the attribute.</param>
		/// <param name="values">Attribute values.</param>
		Task<IEnumerable<DictionaryAttributeValue>> FindDictionaryAttributeValues(DictionaryAttributeDefinition definition, IReadOnlyCollection<object> values, CancellationToken cancellationToken);

		/// <summary>
		/// Finds the count of empty DictionaryAttributeValue objects for the specified <paramref name="definition"/>, for example all the values of the attribute "PrimaryColour" 
		/// that has no data.
		/// <remarks>Avoid using this! This is for backward compatibility reasons only!</remarks>
		/// <param name="definition">DictionaryAttributeDefinition object, which describes a definition definition.</param>
		/// </summary>
		int FindDictionaryAttributeValueCount(DictionaryAttributeDefinition definition);

		/// <summary>
		/// Finds the "Child" dictionary values for the passed <paramref name="parentValueId"/>, where the Server "relates" to each other
		/// <remarks>For example: Region "USA" has its children as States, so in the resulting Dictionary the key will be the State's ID, and the value will be a DictionaryAttributeValue object of the specific State</remarks>
		/// </summary>
		IDictionary<object, DictionaryAttributeValue> FindDictionaryAttributeChildValues(int parentValueId);

		/// <summary>
		/// Finds all the parent "Parent" dictionary values that contain the <paramref name="childValueId"/>.
		/// <remarks>
		/// For example: The parent dictionary could be the "Regions" attribute, which contains USA as a key, and the value that the method could return is "State"
		/// </remarks>
		/// </summary>
		IDictionary<object, DictionaryAttributeValue> FindDictionaryAttributeParentValues(int childValueId, Func<int, DictionaryAttributeDefinition> definitionLoader);

		/// <summary>
		/// Determines whether certain dictionary definition or dictionary value has any parent values.
		/// </summary>
		bool HasParentValues(int childValueId);

		/// <summary>
		/// Creates a placeholder definition for an id that has no definition of its own, so lookups
		/// can still return an object.
		/// </summary>
		DictionaryAttributeDefinition CreateUndefinedDefinition(string id);
	}
}

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Communication.Entity
{
	/// <summary>
	/// Attribute collection for all basic and dictionary attributes defined in the environment.
	/// </summary>
	public interface IDictionaryAttributeCollection : IEnumerable<DictionaryAttributeDefinition>
	{
		/// <summary>
		/// Gets the attribute definition with the specified <paramref name="id"/>, or <c>null</c>
		/// if no corresponding definition was found.
		/// </summary>
		DictionaryAttributeDefinition this[string id] { get; }

		/// <summary>
		/// Gets the attribute definition with the specified <paramref name="id"/>, or <c>null</c> if the attribute was not found.
		/// </summary>
		/// <param name="id">the attribute definition id</param>
		/// <param name="attributeDefinition">the found attribute definition, or null</param>
		/// <returns><c>true</c> if the attribute definition was found; <c>false</c> otherwise.</returns>
		bool TryGetValue(string id, [NotNullWhen(true)] out DictionaryAttributeDefinition attributeDefinition);

		/// <summary>
		/// Gets the dictionary attribute value object identified by the combination of its attribute id and value id.
		/// </summary>
		/// <param name="attributeId">attribute id</param>
		/// <param name="valueId">attribute's value id</param>
		/// <param name="cancellationToken"></param>
		/// <returns><c>null</c> if no corresponding object is found</returns>
		/// <exception cref="ConnectionException.CommunicationException">Communication exception</exception>
		/// <exception cref="System.Threading.Tasks.TaskCanceledException">Method was canceled before it has finished running</exception>
		ValueTask<DictionaryAttributeValue> TryGetAttributeValue(string attributeId, object valueId, CancellationToken cancellationToken);

		/// <summary>
		/// Gets the dictionary attribute value objects identified by the combination of its attribute id and value id for a single attribute.
		/// </summary>
		/// <param name="attributeId">attribute id</param>
		/// <param name="valueIds">one or more attribute values</param>
		/// <param name="cancellationToken"></param>
		/// <returns><c>null</c> if no corresponding object is found</returns>
		/// <exception cref="ConnectionException.CommunicationException">Communication exception</exception>
		/// <exception cref="System.Threading.Tasks.TaskCanceledException">Method was canceled before it has finished running</exception>
		ValueTask<IReadOnlyList<DictionaryAttributeValue>> TryGetAttributeValues(string attributeId, IEnumerable<object> valueIds, CancellationToken cancellationToken);

		/// <summary>
		/// Finds all attribute values.
		/// </summary>
		/// <returns>All available values withoud context.</returns>
		/// <exception cref="ConnectionException.CommunicationException">Communication exception</exception>
		/// <exception cref="System.Threading.Tasks.TaskCanceledException">Method was canceled before it has finished running</exception>
		IEnumerable<DictionaryAttributeValue> GetAllValues();

		/// <summary>
		/// Finds all root attributes ("Regions", "Maturity", "BondType", etc.)
		/// </summary>
		/// <returns>a list of root attribute definitions</returns>
		/// <exception cref="ConnectionException.CommunicationException">Communication exception</exception>
		IEnumerable<DictionaryAttributeDefinition> FindRootAttributes();

		/// <summary>
		/// Gets the attribute definition with the specified <paramref name="serverId"/>.
		/// </summary>
		/// <param name="serverId">the attribute definition server id</param>
		/// <param name="definition">the found attribute definition, or null</param>
		/// <returns><c>true</c> if the attribute definition was found; <c>false</c> otherwise.</returns>
		bool TryGetValueFromServerId(int serverId, [NotNullWhen(true)] out DictionaryAttributeDefinition definition);

		/// <summary>
		/// Finds all parent-child value relations.
		/// </summary>
		/// <returns>pairs of related value ids</returns>
		/// <exception cref="ConnectionException.CommunicationException">Communication exception</exception>
		/// <exception cref="System.Threading.Tasks.TaskCanceledException">Method was canceled before it has finished running</exception>
		IEnumerable<(int parentValueId, int childValueId)> FindParentChildValues();
	}
}

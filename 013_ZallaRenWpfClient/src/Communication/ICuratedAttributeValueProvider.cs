/*
 * Asynchronous attribute-value lookup keyed by a definition id. It returns a sorted view-model
 * list, tests membership, and fetches an in-house value list.
 */
using ZallaRen.WpfClient.Modules.ExcelProvider;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Communication.Entity;

namespace ZallaRen.WpfClient.Communication;

public interface ICuratedAttributeValueProvider
{
	/// <summary>
	/// When only a definition id is passed, includeDefault is true and includeAll is false.
	/// </summary>
	Task<IReadOnlyList<AttributeValueViewModel>> GetSortedValues(string definitionId, bool includeDefault = true, bool includeAll = false);
	Task<bool> ContainsAttributeValue(string definitionId, object attributeValue);
	Task<IEnumerable<DictionaryAttributeValue>> TryGetInHouseValueListForDefinition(string definitionId);
}

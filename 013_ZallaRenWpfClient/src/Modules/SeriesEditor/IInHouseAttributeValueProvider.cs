using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.Modules.ExcelProvider;

namespace ZallaRen.WpfClient.Modules.SeriesEditor
{
	/// <summary>
	/// The names passed in may be null, so implementations must accept null.
	/// </summary>
	public interface IInHouseAttributeValueProvider
  {
		/// <summary>
		/// Gets a sorted enumeration of attribute values.
		/// </summary>
		/// <param name="definitionName">Name of the definition.</param>
		/// <param name="includeDefault">if set to <c>true</c> the "Default" value will included in the retrieved attribute value collection.</param>
		/// <returns>A collection of strings.</returns>
		Task<IReadOnlyList<AttributeValueViewModel>> GetSortedValues(string? definitionName, bool includeDefault = true);

		/// <summary>
		/// Determines whether the attribute contains the given value.
		/// </summary>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="attributeValue">The attribute value.</param>
		/// <returns><c>true</c> if the value is contained; otherwise <c>false</c>.</returns>
		Task<bool> ContainsAttributeValue(string? attributeName, object attributeValue);

		/// <summary>
		/// Gets the value providers for <paramref name="definition"/>.
		/// </summary>
		/// <param name="definition">A definition.</param>
		/// <returns>The value providers for <paramref name="definition"/>.</returns>
		Task<IEnumerable<DictionaryAttributeValue>?> TryGetInHouseValueListForDefinition(string? definition);
	}
}

/*
 * A named place that holds favorites and may be read-only. Items come out covariantly and values
 * go in contravariantly, and Add stores a raw and a transformed value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.ChartSizeCommon {
	public interface IFavoritesLocation<out TItem, in TValue> {
		string Name { get; }

		bool IsReadOnly { get; }

		IReadOnlyList<TItem> Favorites { get; }

		Task Add(string name, TValue value, TValue transformedValue);

		Task Remove(string name);
	}
}

/*
 * Builds the meta attributes of a series calculated from several input series.
 * IntersectAttributesForCalculatedSeries starts from the first input's non-calculation attributes
 * and narrows them with each later input, except RevisionSeriesType, whose values are unioned and
 * marked "mixrev" where inputs differ. PropagateCalculatedAttributesForCalculatedSeries then fills
 * in calculated attributes and makes them read-only.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Communication.Entity
{
public static partial class MetaAttributeCollectionUtilities
{
	// Moved from the older MetaAttributeCollection copy of this namespace (left out), where it was
	// a static member; part 011's MetaAttributeCollection, the one built, does not hold it.
	public static MetaAttributeCollection IntersectAttributesForCalculatedSeries(this IEnumerable<MetaAttributeCollection> metaAttributeCollections, IEntityDefinitionCollectionSource entityDefinitionCollectionSource, IEnumerable<string>? extraAttributesToKeep = null) {
		MetaAttributeCollection result = new(allowCalculatedAttributes: true);

		MetaAttributeCollection? first = metaAttributeCollections.FirstOrDefault();

		if (first == null)
			return result;

		EntityDefinition definition = entityDefinitionCollectionSource.EntityDefinitionCollection["TimeSeries"];

		// Keeps non-null attributes that the TimeSeries definition does not list as calculation
		// attributes, unless extraAttributesToKeep names them.
		foreach (var pair in first.Where(pair => pair.Value != null && (!definition.CalculationAttributes.Contains(pair.Key) || (extraAttributesToKeep?.Contains(pair.Key) ?? false)))) {
			result.Add(pair.Key, pair.Value);
		}

		bool hasRevType = result.HasAttribute("RevisionSeriesType");

		foreach (MetaAttributeCollection collection in metaAttributeCollections.Skip(1)) {
			// A snapshot, because the loop removes and replaces entries of result.
			foreach (var pair in result.ToArray()) {
				if (collection != null && collection.TryGetValues(pair.Key, out List<object>? vs)) {
					// The same list instance leaves nothing to narrow.
					if (vs == pair.Value)
						continue;

					// Region [us, eu] against [eu] gives [eu]; RevisionSeriesType [a] against [b]
					// gives the union [b, a].
					List<object> vs2 = pair.Key == "RevisionSeriesType" ? vs.Union(pair.Value).ToList() : vs.Intersect(pair.Value).ToList();
					if (vs2.Count != pair.Value.Count) {
						if (vs2.Count == 0) {
							result.Remove(pair.Key);
						} else {
							result.SetValue(pair.Key, vs2);
						}
					}
				} else if (pair.Key == "RevisionSeriesType") {
					// An input without a revision type makes the result mixed.
					if (!pair.Value.Contains("mixrev"))
						result.SetValue(pair.Key, new List<object>(pair.Value) { "mixrev" });
				} else {
					result.Remove(pair.Key);
				}
			}

			// When the first input had no revision type, the first later input that has one adds
			// it with "mixrev", and only once.
			if (!hasRevType && collection != null && collection.TryGetValues("RevisionSeriesType", out List<object>? vs1)) {
				if (!vs1.Contains("mixrev"))
					vs1 = new List<object>(vs1) { "mixrev" };

				result.Add("RevisionSeriesType", vs1);
				hasRevType = true;
			}
		}

		return result;
	}

	// Moved from the same older copy: fills in the calculated attributes on which all inputs agree.
	public static void PropagateCalculatedAttributesForCalculatedSeries(this MetaAttributeCollection metaAttributes, IEnumerable<MetaAttributeCollection> input) {
		if (metaAttributes.IsCalculatedReadOnly)
			throw new System.ArgumentException("Must not be calculated read-only.", nameof(metaAttributes));

		foreach (string name in MetaAttributeCollection.CalculatedAttributes) {
			if (!metaAttributes.HasAttribute(name)) {
				// Lists match only when both exist with the same elements in order, so an input
				// lacking the attribute blocks agreement.
				List<object>? new_value = input.Select(m => m.TryGetValues(name, out List<object>? value) ? value : null)
					.AllSameOrDefault(new ZallaRen.Common.Utilities.DelegatedEqualityComparer<List<object>?>((x, y) => x != null && y != null && x.SequenceEqual(y)));

				if (new_value != null)
					metaAttributes.SetCalculated(name, new_value);
			}
		}

		metaAttributes.MakeCalculatedReadOnly();
	}
}
}

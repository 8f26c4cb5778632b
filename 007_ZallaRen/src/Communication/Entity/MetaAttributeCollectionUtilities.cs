using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Communication.Entity
{
/// <summary>
/// Combines the meta attributes of several entities.
/// </summary>
public static partial class MetaAttributeCollectionUtilities
{
	/// <summary>
	/// Returns the attributes that every collection holds, each with the values that all of them
	/// share; an attribute with no value in common is dropped. Example: A=[1,2] and A=[2,3] leave
	/// A=[2]. No collections give an empty result.
	/// </summary>
	public static MetaAttributeCollection Intersect(IReadOnlyList<MetaAttributeCollection> metaAttributeCollections)
	{
		var result = new MetaAttributeCollection();
		if (metaAttributeCollections.Count == 0)
			return result;

		foreach (var pair in metaAttributeCollections[0])
		{
			if (pair.Value == null)
				continue;

			IEnumerable<object> common = pair.Value;
			foreach (var collection in metaAttributeCollections.Skip(1))
				common = collection.TryGetValues(pair.Key, out var values) ? common.Intersect(values) : Enumerable.Empty<object>();

			var shared = common.ToList();
			if (shared.Count > 0)
				result.Add(pair.Key, shared);
		}

		return result;
	}

	/// <summary>
	/// Sets the analyses description of <paramref name="target"/> to the parent's description
	/// followed by <paramref name="analysisDescription"/>, comma separated; for example "Lag 2" and
	/// "mean" give "Lag 2, mean". An empty description leaves the parent's as it is.
	/// </summary>
	public static void AppendAnalysisDescription(MetaAttributeCollection target, MetaAttributeCollection? parent, string? analysisDescription)
	{
		if (string.IsNullOrEmpty(analysisDescription))
			return;

		string? parentDescription = null;
		parent?.TryGetFirstValue(WellKnownAttributeNames.SeriesAnalysesDescription, out parentDescription);
		target.SetValue(WellKnownAttributeNames.SeriesAnalysesDescription, parentDescription.JoinNotEmptyWithComma(analysisDescription));
	}
}
}

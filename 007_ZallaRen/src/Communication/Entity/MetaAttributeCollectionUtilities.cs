using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;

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
}
}

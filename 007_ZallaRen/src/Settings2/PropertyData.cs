using ZallaRen.Collections;
using ZallaRen.Common.Collections;

namespace ZallaRen.Settings2
{
	/// <summary>
	/// The values of one settings object on their way through its sources: Values are those that
	/// can be changed, ReadOnlyValues those that a read-only source fixes.
	/// </summary>
	public sealed class PropertyData
	{
		public static PropertyData Empty { get; } = new PropertyData(ImmutableSearchTree<string, object>.Empty, ImmutableSearchTree<string, object>.Empty);

		public PropertyData(IImmutableMap<string, object> values, IImmutableMap<string, object> readOnlyValues)
		{
			Values = values;
			ReadOnlyValues = readOnlyValues;
		}

		public IImmutableMap<string, object> Values { get; }

		public IImmutableMap<string, object> ReadOnlyValues { get; }

		public PropertyData WithValue(string name, object value, bool isReadOnly)
		{
			return isReadOnly
				? new PropertyData(Values, ReadOnlyValues.AddOrReplace(name, value))
				: new PropertyData(Values.AddOrReplace(name, value), ReadOnlyValues);
		}
	}
}

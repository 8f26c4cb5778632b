/*
 * Serves as the base for leaf values that hold a dictionary attribute definition and a collection
 * of raw values, and fills annotations from that definition.
 */
using ZallaRen.Communication.Entity;
using System.Linq;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
	internal abstract class AttributeValue<T> : LeafValue
	{
		protected AttributeValue(Expression expression, DictionaryAttributeDefinition definition, IReadOnlyCollection<T> values)
			: base(expression, null, null)
		{
			Definition = definition;
			Values = values;
		}

		protected DictionaryAttributeDefinition Definition { get; }

		protected IReadOnlyCollection<T> Values { get; }

		public override async Task Annotate(Annotation annotation, CancellationToken cancellationToken)
		{
			annotation.PropertyName = Definition.Id;
			annotation.PropertyComment = Definition.Comment;
			// A sample comment is set only for a single value of a value-list attribute; with zero
			// or several values, or a null lookup result, it stays unset.
			if (Definition.UsesValueList && Values.Count == 1)
			{
				DictionaryAttributeValue value = await Definition.TryGetValue(Values.Single(), cancellationToken).ConfigureAwait(false);
				if (value != null)
				{
					annotation.PropertySampleComment = value.Comment;
				}
			}
		}
	}
}

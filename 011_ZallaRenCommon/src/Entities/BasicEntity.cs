/*
 * Immutable entity that holds a primary name, an entity type and a meta attribute collection. It
 * is built from explicit parts, by taking the type and attributes from other entity content, or as
 * a time series from meta attributes alone.
 */
using System;

namespace ZallaRen.Common.Entities
{
	public sealed class BasicEntity : IEntity, IEntityContent
	{
		public BasicEntity(string primaryName, string entityType, MetaAttributeCollection metaAttributeCollection)
		{
			ArgumentNullExceptionEx.ThrowIfNull(metaAttributeCollection, nameof(metaAttributeCollection));

			// The collection is stored by reference, so only an immutable one is accepted;
			// otherwise the entity's attributes could change after construction.
			if (!metaAttributeCollection.IsImmutable)
				throw new ArgumentException("Must be immutable.", nameof(metaAttributeCollection));

			PrimaryName = primaryName ?? throw new ArgumentNullException(nameof(primaryName));
			EntityType = entityType ?? throw new ArgumentNullException(nameof(entityType));
			MetaAttributes = metaAttributeCollection;
		}

		public BasicEntity(string primaryName, IEntityContent entityContent)
		{
			ArgumentNullExceptionEx.ThrowIfNull(entityContent, nameof(entityContent));

			PrimaryName = primaryName ?? throw new ArgumentNullException(nameof(primaryName));
			// Type and attributes are taken from the content without repeating the immutability
			// check.
			EntityType = entityContent.EntityType;
			MetaAttributes = entityContent.MetaAttributes;
		}

		public static BasicEntity TimeSeriesFromMeta(MetaAttributeCollection meta)
		{
			// The first "PrimName" value becomes the primary name, so a null result makes the
			// constructor throw ArgumentNullException.
			return new(meta.GetFirstValue<string>("PrimName"), "TimeSeries", meta);
		}

		public string PrimaryName { get; }
		public string EntityType { get; }
		public MetaAttributeCollection MetaAttributes { get; }
	}
}

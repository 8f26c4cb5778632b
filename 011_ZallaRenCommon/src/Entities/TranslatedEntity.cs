namespace ZallaRen.Common.Entities
{
	/// <summary>
	/// An entity whose attributes were converted to texts with translations; name and type are
	/// those of the original entity, which stays reachable.
	/// </summary>
	public sealed class TranslatedEntity : IEntity
	{
		public TranslatedEntity(IEntity originalEntity, MetaAttributeCollection metaAttributes)
		{
			OriginalEntity = originalEntity;
			MetaAttributes = metaAttributes;
		}

		public IEntity OriginalEntity { get; }

		public string PrimaryName => OriginalEntity.PrimaryName;

		public string EntityType => OriginalEntity.EntityType;

		public MetaAttributeCollection MetaAttributes { get; }
	}
}

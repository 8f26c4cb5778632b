namespace ZallaRen.Common.Entities;

/// <summary>
/// An entity is its content plus a PrimaryName.
/// </summary>
public interface IEntity : IEntityContent
{
  /// <summary>
  /// Gets the PrimaryName for the entity.
  /// </summary>
  string PrimaryName { get; }
}

/// <summary>
/// Content shared by entities: meta attributes and a type name.
/// </summary>
public interface IEntityContent
{
  /// <summary>
  /// Gets the MetaAttributes for a Entity.
  /// </summary>
  MetaAttributeCollection MetaAttributes { get; }

  string EntityType { get; }
}

namespace ZallaRen.Common.Entities;

/// <summary>
/// Carries PrimaryName and EntityType, the same as IEntity, but has no meta attributes.
/// </summary>
public interface IEntityIdentifier
{
  /// <summary>
  /// Gets the PrimaryName for the entity.
  /// </summary>
  string PrimaryName { get; }
  string EntityType { get; }
}

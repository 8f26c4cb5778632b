/*
 * Identifies an entity by its primary name and entity type strings.
 */
namespace ZallaRen.Communication.Entity;

public interface IEntityIdentifier
{
    #region Public properties/methods

    string PrimaryName { get; }
    string EntityType { get; }

    #endregion
}

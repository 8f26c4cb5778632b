/*
 * Adds a primary name to entity content's meta-attributes and entity type.
 */
namespace ZallaRen.Communication.Entity;

public interface IEntity : IEntityContent
{
    #region Public properties/methods

    string PrimaryName { get; }

    #endregion
}

using ZallaRen.Common.Entities;
namespace ZallaRen.Communication.Entity;

/// <summary>
/// Represents the get, put, post, delete, merge request result received from 
/// the underlying data source.
/// </summary>
public interface IEntityContent
{
    #region Public properties/methods

    /// <summary>
    /// Returns the meta-attribute data associated with this entity
    /// </summary>
    MetaAttributeCollection MetaAttributes { get; }

    /// <summary>
    /// Returns the entity-type for this content
    /// </summary>
    string EntityType { get; }

    #endregion
}

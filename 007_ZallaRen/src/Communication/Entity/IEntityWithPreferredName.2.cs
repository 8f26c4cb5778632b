namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Provides the preferred name for an object.
    /// </summary>
    /// <remarks>This can be implemented, e.g., by <see cref="ZallaRen.Common.Entities.IEntity"/>, but
    /// can be implemented for other objects which have preferred text.
    /// </remarks>
    public interface IEntityWithPreferredName
    {
        /// <summary>
        /// Gets the preferred name for an object.
        /// </summary>
        string PreferredName { get; }
    }
}

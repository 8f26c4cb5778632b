namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// Provides the search list position for an entity.
    /// </summary>
    /// <remarks>This can be used for tree nodes and items.</remarks>
    public interface IEntityWithSearchPosition
    {
        /// <summary>
        /// Gets the search list position for the entity.
        /// </summary>
        int SearchListPosition { get; }
    }
}

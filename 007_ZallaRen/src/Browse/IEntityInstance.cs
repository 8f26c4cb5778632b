namespace ZallaRen.Browse;

/// <summary>
///     Instance of an entity, potentially offline.
/// </summary>
public interface IEntityInstance
{
    /// <summary>
    ///     Can this entity be selected.
    /// </summary>
    bool IsAvailable { get; }

    /// <summary>
    ///     Title/name/localization for this entity.
    /// </summary>
    string? Title { get; }
}

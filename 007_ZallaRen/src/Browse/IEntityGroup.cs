namespace ZallaRen.Browse;

/// <summary>
///     Group (category) of entities (currency, index etc).
/// </summary>
public interface IEntityGroup
{
    /// <summary>
    ///     A potentially localized title.
    /// </summary>
    string Title { get; }

    /// <summary>
    ///     The unlocalized name of the metadata category.
    /// </summary>
    string PrimaryName { get; }

    /// <summary>
    ///     True if sub groups should be added in order and not sorted by entity count.
    /// </summary>
    bool IsOrdered { get; }
}

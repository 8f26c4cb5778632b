namespace ZallaRen.Browse;

/// <summary>
///     Entity instance with an original/raw name.
/// </summary>
public interface IEntityWithOriginalName
{
    /// <summary>
    ///     Get original name, for example currency code for a currency.
    /// </summary>
    string OriginalName { get; }
}

namespace ZallaRen.Communication.Entity;

/// <summary>
/// Defines the possible entity type values.
/// </summary>
public static class WellKnownEntityTypeNames
{
    public const string TimeSeries = "TimeSeries";
    public const string Release = "Release";
    public const string Source = "Source";
    public const string Index = "Index";
    public const string Security = "Security";
    public const string Region = "Region";
    public const string Error = "Error";
    public const string RegionKey = "RegionKey";
    public const string Exchange = "Exchange";
    public const string Issuer = "Issuer";
    public const string Classification = "Classification";
    public const string List = "List";

    /// <summary>
    /// Only Error, TimeSeries and List return false. Any other string returns true, including null
    /// and unknown types. Comparison is ordinal and case-sensitive.
    /// </summary>
    public static bool IsDictionaryEntity(string entityType)
    {
        if (entityType == Error || entityType == TimeSeries || entityType == List)
        {
            return false;
        }

        // Adding a new non-dictionary type needs an explicit check above, otherwise it counts as a
        // dictionary entity.
        return true;
    }

    /// <summary>
    /// Provides the name with which an entity of the specified type can be re-used, if any.
    /// </summary>
    public static string ReuseName(string entityType) => entityType switch
    {
        TimeSeries => TimeSeries,
        Release => Release,
        Source => Source,
        Index => Index,
        Security => Security,
        Region => Region,
        RegionKey => RegionKey,
        Exchange => Exchange,
        Issuer => Issuer,
        Classification => Classification,
        List => List,
        // If none of the others matched then we return the same type name as provided.
        _ => entityType
    };

}

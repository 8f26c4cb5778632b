namespace ZallaRen.DataSeries;


/// <summary>
/// Tells in-house database entity names apart from all other entity names.
/// </summary>
public interface IEntityNameClassification
{
    /// <summary>
    /// Determines whether the given name references one of the internal
    /// database entities
    /// </summary>
    /// <param name="entityName">Entity whose status should be determined</param>
    bool IsInHouseName(string entityName);
}

namespace ZallaRen.Browse.TreeModel;

using ZallaRen.Communication.Search;
using ZallaRen.Communication.Entity;

/// <summary>
/// A folder's stored search: the query that found its series and the properties kept in step with
/// the results.
/// </summary>
public interface ISearchDefinition
{
    /// <summary>
    /// Gets the search specification that was used to locate the data series
    /// stored in this folder
    /// </summary>
    QuerySet QuerySet { get; }

    /// <summary>
    /// Gets the list of properties to synchronize with changes in the search
    /// results - typically used to preserve tabular information
    /// </summary>
    EntityDefinition EntityDefinition { get; }
}

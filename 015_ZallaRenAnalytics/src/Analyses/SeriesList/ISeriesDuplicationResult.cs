namespace ZallaRen.Analytics.Analyses.SeriesList;

/// <summary>
/// Results of proposed series duplications via <see cref="IResolveRelativeReferences.ReplaceSeriesAsDuplicates"/>.
/// </summary>
public interface ISeriesDuplicationResult
{
    /// <summary>
    /// Gets whether there were any errors applying the changes.
    /// </summary>
    bool Successful { get; }

    /// <summary>
    /// Gets the new and old (respectively) primary names as strongly-typed tuples.
    /// </summary>
    IEnumerable<(string Old, string New)> DuplicatedIds { get; }
}

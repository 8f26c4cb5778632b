namespace ZallaRen.Analytics.Analyses.Scalar;

/// <summary>
/// Provides a method for retrieving the scalar sort specification.
/// </summary>
public interface IScalarSortSpecificationSource
{
    /// <summary>
    /// Gets the sort specification asynchronously.
    /// </summary>
    /// <returns>The sort specification.</returns>
    Task<ScalarSortSpecification> GetSpecification();
}

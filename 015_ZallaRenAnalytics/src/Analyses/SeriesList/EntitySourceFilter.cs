namespace ZallaRen.Analytics.Analyses.SeriesList;

/// <summary>
/// Specifies the source of entities to be included in the calculation. Primarily used by the report generator to take different actions based on this context.
/// </summary>
[Flags]
public enum EntitySourceFilter
{
    /// <summary>
    /// <para>
    /// Use component entities provided from a series list source.
    /// </para>
    /// <para>For example, a series list analysis will have a source of <see cref="SeriesList"/> when it
    /// refers to a series list or custom list (via the component entities).
    /// </para>
    /// </summary>
    SeriesList = 0b0000,

    /// <summary>
    /// <para>
    /// Use component entities provided from a custom list source (and only the <see cref="SeriesList"/> or formula.
    /// </para>
    /// <para>For example, a series list analysis will have a source of <see cref="CustomList"/> when it
    /// refers to a series list or custom list (via the component entities).
    /// </para>
    /// </summary>
    CustomList = 0b0010,

    /// <summary>
    /// <para>
    /// Use component entities from an underlying formula.
    /// </para>
    /// <para>For example, a series list analysis will have a source of <see cref="FromFormulas"/> when it points to
    /// a CSV, series list, or custom list that requires extracting the entities underlying any formulas.
    /// </para>
    /// </summary>
    FromFormulas = 0b0100,

    /// <summary>
    /// <para>
    /// Use all component entities from any location.
    /// </para>
    /// <para>For example, a series list analysis will have a source of <see cref="FromFormulas"/> when it points to
    /// a CSV, series list, or custom list that requires extracting the entities underlying any formulas.
    /// </para>
    /// </summary>
    All = CustomList | FromFormulas,
}

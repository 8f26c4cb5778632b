/*
 * Three reference kinds; as unnumbered members they take the values 0, 1 and 2.
 */
namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public enum ReferenceKind
    {
        Document,
        InHouse,
        Relative
    }
}

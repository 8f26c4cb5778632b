/*
 * Three placements for an observation count; Before is the default zero.
 */
namespace ZallaRen.Analytics.Analyses.Slice
{
    public enum ObservationsCountUseType
    {
        Before,
        After,
        Around
    }
}

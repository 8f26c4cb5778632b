/*
 * Declares Scalar2 output types; PerCalculation, at zero, is the default.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Scalar2
{
    public enum Scalar2OutputType
    {
        PerCalculation,

        PerInput
    }
}

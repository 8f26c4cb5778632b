/*
 * Pairs a list identifier with an error message in one record.
 */
namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public record VariableIdentifier(string Identifier, string Error);
}

/*
 * Adds the nested Models collection, created empty with each instance.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;

public partial class PrincipalComponentProperties
{
    [ManuscriptNestedProperty]
    public PrincipalComponentModels Models { get; set; } = new PrincipalComponentModels();
}

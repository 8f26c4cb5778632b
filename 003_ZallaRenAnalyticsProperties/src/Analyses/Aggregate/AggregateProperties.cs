/*
 * An empty class that only inherits PropertyChangedBase and adds no members.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Aggregate
{
    public class AggregateProperties : PropertyChangedBase
    {
    }
}

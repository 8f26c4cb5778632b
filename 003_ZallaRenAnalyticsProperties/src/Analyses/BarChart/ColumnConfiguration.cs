/*
 * Describes a column preset: its column type, label, a one-column-per-series flag and an action
 * that applies settings to a target.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    public sealed record ColumnConfiguration (ColumnType ColumnType, string Description, bool ColumnPerSeries, System.Action<IColumnConfigurationTarget> Action)
    {
    }
}

namespace ZallaRen.AnalyticsProperties.Analyses.Performance;

public partial class PerformanceChannelProperties : ListChannelBase
{
}

/*
 * Concrete chart-text settings type that adds nothing and inherits every value and flag of
 * ChartTextDefaultProperties.
 */
#nullable enable

using ZallaRen.Analytics.Analyses;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class ChartTextProperties : ChartTextDefaultProperties
    {
    }
}

/*
 * Record key with value equality; parameter count defaults to zero.
 */
namespace ZallaRen.AnalyticsProperties.ContainerUtilities
{
    public record FunctionKey(string SourceId, string Name, int ParameterCount = 0);
}

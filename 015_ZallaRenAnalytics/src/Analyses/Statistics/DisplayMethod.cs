/*
 * Three display modes; Both is zero and thus the default value.
 */
namespace ZallaRen.Analytics.Analyses.Statistics
{
    public enum DisplayMethod
    {
        Both,
        RemovedAdditive,
        RemovedMultiplicative
    }
}

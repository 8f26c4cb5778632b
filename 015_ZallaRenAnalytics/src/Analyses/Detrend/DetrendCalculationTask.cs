/*
 * Builds the channel description for detrended channels. It returns no text for method None;
 * otherwise it joins "detrend", the method name, a sub./div. mode for the two regression methods,
 * and the optional Start–End range formatted in the current culture.
 */
using ZallaRen.AnalyticsProperties.Analyses.Detrend;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Detrend;

public sealed class DetrendCalculationTask : ChannelCalculationTask<DetrendProperties, DetrendChannelProperties>
{
    public override string GetChannelAnalysisDescription(DetrendChannelProperties properties, ChannelCalculationResult result)
    {
        if (properties.CalculationMethod == DetrendCalculationMethod.None)
        {
            return null;
        }
        return ChannelAnalysisDescription(properties);
    }

    /// <summary>
    /// Returns null for an unknown method. A regression method with an unrecognised display mode
    /// returns only the bare name, such as "linear", without the prefix or range.
    /// </summary>
    public static string ChannelAnalysisDescription(DetrendChannelProperties properties)
    {
        string methodName;
        bool hasAdvancedMethodModes;
        switch (properties.CalculationMethod)
        {
            case DetrendCalculationMethod.Mean:
                methodName = "mean";
                hasAdvancedMethodModes = false;
                break;
            case DetrendCalculationMethod.Median:
                methodName = "median";
                hasAdvancedMethodModes = false;
                break;
            case DetrendCalculationMethod.Min:
                methodName = "min";
                hasAdvancedMethodModes = false;
                break;
            case DetrendCalculationMethod.Max:
                methodName = "max";
                hasAdvancedMethodModes = false;
                break;
            case DetrendCalculationMethod.Trend:
                methodName = "linear";
                hasAdvancedMethodModes = true;
                break;
            case DetrendCalculationMethod.ExponentialTrend:
                methodName = "exp.";
                hasAdvancedMethodModes = true;
                break;
            default:
                return null;
        }

        var methodModes = string.Empty;
        // Only the regression methods get a mode suffix, matching CalculateTask, which divides
        // only for them.
        if (hasAdvancedMethodModes)
        {
            switch (properties.DisplayMethod)
            {
                case DisplayMethod.RemovedAdditive:
                    methodModes = " sub.";
                    break;
                case DisplayMethod.RemovedMultiplicative:
                    methodModes = " div.";
                    break;
                default:
                    return methodName;
            }
        }

        var start = properties.Start ?? PointInTime.Empty;
        var fromStr = string.Empty;

        // With S and E as the formatted bounds: start only gives " S - ", end only gives " - E",
        // both give " S - E", neither adds text. Mean with no range therefore yields "detrend
        // mean".
        if (!start.IsEmpty)
        {
            fromStr = " " + start.ToString(System.Globalization.CultureInfo.CurrentCulture) + " - ";
        }

        var end = properties.End ?? PointInTime.Empty;
        if (!end.IsEmpty)
        {
            if (string.IsNullOrEmpty(fromStr))
            {
                fromStr = " - ";
            }
            fromStr += end.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        return "detrend " + methodName + methodModes + fromStr;
    }
}

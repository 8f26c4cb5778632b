/*
 * Declares no members beyond what it inherits from PropertyChangedBase.
 */
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustment
{
    public class SeasonalAdjustmentProperties : PropertyChangedBase
    {
    }
}

/*
 * Declares no members of its own; all its behaviour comes from PropertyChangedBase.
 */
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13 {
    public class SeasonalAdjustmentX13Properties : PropertyChangedBase {}
}

/*
 * Groups a zero rate analysis's epoch settings and output definitions as two nested property
 * objects, each created with the instance.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.ZeroRate;

public partial class ZeroRateProperties : PropertyChangedBase
{
    #region Properties

    [ManuscriptNestedProperty]
    public ZeroCouponEpochSettings Epochs { get; set; } = new();

    [ManuscriptNestedProperty]
    public ZeroCouponOutputDefinitions Outputs { get; set; } = new();

    #endregion
}

/*
 * Root of the zero-rate settings, joining epochs and outputs as nested objects; both are plain
 * auto-properties, so replacing one does not go through UpdateProperty.
 */
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class ZeroRateProperties : PropertyChangedBase
    {
        [ManuscriptNestedProperty]
        public ZeroCouponEpochSettings Epochs { get; set; } = new ZeroCouponEpochSettings();

        [ManuscriptNestedProperty]
        public ZeroCouponOutputDefinitions Outputs { get; set; } = new ZeroCouponOutputDefinitions();
    }
}

using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common.Entities;


namespace ZallaRen.Analytics.Analyses.YieldCurve;

/// <summary>
/// Extracts yield curve automatic values from channel meta data.
/// </summary>
public static class YieldCurveAutomaticValueProvider
{
    /// <summary>
    /// These keys must match the metadata attribute names exactly; renaming one silently turns the
    /// series back to explicit settings.
    /// </summary>
    private const string RateIndicatorKey = "RateMethod";
    private const string MaturityCountKey = "MaturityDays";
    private const string MaturityDateKey = "MaturityDate";
    private const string RatePositionKey = "IMMPosition";
    private const string TradeDayOffsetKey = "NoOfSettlementDays";

    /// <summary>
    /// Attempts to get yield curve rate type from the channel metadata.
    /// </summary>
    /// <param name="meta">The meta data.</param>
    /// <param name="rate">The rate indicator.</param>
    /// <returns><c>true</c> if the rate indicator is present and can be parsed, otherwise <c>false</c>.</returns>
    public static bool TryGetYieldRateType(MetaAttributeCollection meta, out YieldRateType rate)
    {
        ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));

        if (meta.TryGetFirstValue<string>(RateIndicatorKey, out var stringValue)
            && Enum.TryParse(stringValue, true, out YieldRateType indicator))
        {
            rate = indicator;
            return true;
        }

        // ZCB is only a placeholder on failure; callers must check the return value before using
        // it.
        rate = YieldRateType.ZCB;
        return false;
    }

    /// <summary>
    /// Attempts to get yield curve maturity count from the channel metadata.
    /// </summary>
    /// <param name="meta">The meta data.</param>
    /// <param name="count">The maturity count.</param>
    /// <returns><c>true</c> if the maturity count is present and can be parsed, otherwise <c>false</c>.</returns>
    public static bool TryGetMaturityCount(MetaAttributeCollection meta, out double count)
    {
        ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));

        // Only an integer value is read, so a fractional day count in metadata counts as missing.
        if (meta.TryGetFirstValue<int>(MaturityCountKey, out var intValue))
        {
            count = intValue;
            return true;
        }

        count = 0;
        return false;
    }

    /// <summary>
    /// Attempts to get yield curve maturity date from the channel metadata.
    /// </summary>
    /// <param name="meta">The meta data.</param>
    /// <param name="maturityDate">The maturity date.</param>
    /// <returns><c>true</c> if the maturity date is present and can be parsed, otherwise <c>false</c>.</returns>
    public static bool TryGetMaturityDate(MetaAttributeCollection meta, out DateTime maturityDate)
    {
        ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));
        // On failure maturityDate holds whatever TryGetFirstValue wrote, so only trust it when
        // this returns true.
        if (!meta.TryGetFirstValue<DateTime>(MaturityDateKey, out maturityDate))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Builds the automatic maturity for a channel. A missing or unparsable rate type makes the
    /// result invalid even when a date or count exists. When both are present the maturity date
    /// takes priority over the day count.
    /// </summary>
    public static AutomaticMaturitySetting GetAutomaticMaturitySetting(MetaAttributeCollection meta)
    {
        var result = new AutomaticMaturitySetting();
        if (!TryGetYieldRateType(meta, out var rateType))
        {
            return result;
        }

        result.RateType = rateType;
        if (TryGetMaturityDate(meta, out var dateValue))
        {
            result.MaturityDate = dateValue;
            result.IsValid = true;
        }
        else if (TryGetMaturityCount(meta, out var count))
        {
            result.Count = count;
            result.IsValid = true;
        }

        return result;
    }

    /// <summary>
    /// Attempts to get yield curve rate position in years.
    /// </summary>
    /// <param name="meta">The meta data.</param>
    /// <param name="ratePosition">The rate position.</param>
    /// <returns><c>true</c> if the rate position is present and can be parsed, otherwise <c>false</c>.</returns>
    public static bool TryGetRatePosition(MetaAttributeCollection meta, out int ratePosition)
    {
        ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));

        if (meta.TryGetFirstValue<int>(RatePositionKey, out var intValue))
        {
            ratePosition = intValue;
            return true;
        }

        ratePosition = 0;
        return false;
    }

    /// <summary>
    /// Attempts to get yield curve settlement offset in trade days.
    /// </summary>
    /// <param name="meta">The meta data.</param>
    /// <param name="ratePosition">The settlement offset in trade days.</param>
    /// <returns><c>true</c> if the settlement offset is present and can be parsed, otherwise <c>false</c>.</returns>
    public static bool TryGetTradeDayOffset(MetaAttributeCollection meta, out int ratePosition)
    {
        ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));

        if (meta.TryGetFirstValue<int>(TradeDayOffsetKey, out var intValue))
        {
            ratePosition = intValue;
            return true;
        }

        ratePosition = 0;
        return false;
    }
}

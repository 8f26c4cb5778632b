using System;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
	/// <summary>
	/// Retreives curve calculation values from meta to be used automatically
	/// </summary>
	public static class YieldCurveAutomaticValueProvider
	{
		private const string RateMethodKey = "RateMethod";
		private const string MaturityDays = "MaturityDays";
		private const string MaturityDate = "MaturityDate";
		private const string RatePositionKey = "IMMPosition";//this notation is left over from REUTERS FX UKFXFVA<REUTERS_SPOT_TICKER>.CUR QML<LAST>, should not be used
		private const string TradeDayOffset = "NoOfSettlementDays";

		/// <summary>
		/// Tries to provide yield rate type setting from metadata
		/// </summary>
		/// <param name="meta">Meta attribute from input TimeSeries</param>
		/// <param name="rate">Yield rate type</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static bool TryGetYieldRateType(MetaAttributeCollection meta, out YieldRateType rate)
		{
			ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));

			// Parsing ignores case. A numeric string also parses, even one that matches no named
			// rate type.
			if (meta.TryGetFirstValue(RateMethodKey, out string value) && Enum.TryParse(value, ignoreCase: true, out YieldRateType type))
			{
				rate = type;
				return true;
			}
			// On failure the out value is the enum default, so callers must use the return value.
			rate = default;
			return false;
		}

		/// <summary>
		/// Tries to provide number of periods (Days)
		/// </summary>
		/// <param name="meta">Meta attribute from input TimeSeries</param>
		/// <param name="count">Number of period</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static bool TryGetMaturityCount(MetaAttributeCollection meta, out double count)
		{
			ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));

			// The day count is read as an integer and only then widened to double.
			if (meta.TryGetFirstValue(MaturityDays, out int value))
			{
				count = value;
				return true;
			}
			count = default;
			return false;
		}

		/// <summary>
		/// Tries to get maturity date setting
		/// </summary>
		/// <param name="meta">Meta attribute from input TimeSeries</param>
		/// <param name="maturityDate">Maturity Date</param>
		/// <returns></returns>
		public static bool TryGetMaturityDate(MetaAttributeCollection meta, out DateTime maturityDate)
		{
			ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));

			if (!meta.TryGetFirstValue(MaturityDate, out maturityDate))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets maturity details provided from ric meta
		/// </summary>
		/// <param name="meta">Meta attribute from input TimeSeries</param>
		/// <returns></returns>
		public static AutomaticMaturitySetting GetAutomaticMaturitySetting(MetaAttributeCollection meta)
		{
			var setting = new AutomaticMaturitySetting();
			// Without a rate type, the setting is returned with IsValid left as constructed, and
			// the caller falls back to explicit user settings.
			if (!TryGetYieldRateType(meta, out var type))
			{
				return setting;
			}

			setting.RateType = type;

			//Attempt to calculate maturity from date
			if (TryGetMaturityDate(meta, out var maturityDate))
			{
				setting.MaturityDate = maturityDate;
				setting.IsValid = true;
			}
			//Attempt to get maturity from meta if there is no specific date
			else if (TryGetMaturityCount(meta, out double count))
			{
				setting.Count = count;
				setting.IsValid = true;
			}
			return setting;
		}

		/// <summary>
		/// Gets the position where rates and dates overlap in data arrays for rate calculation
		/// </summary>
		/// <param name="meta">Meta attribute from input TimeSeries</param>
		/// <param name="ratePosition">Rate tick position (coordinate on Y axis)</param>
		/// <returns><see langword="true"/> if valid setting is found, <see langword="false"/> otherwise</returns>
		public static bool TryGetRatePosition(MetaAttributeCollection meta, out int ratePosition)
		{
			ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));

			if (meta.TryGetFirstValue(RatePositionKey, out int value))
			{
				ratePosition = value;
				return true;
			}
			// Zero is also a value meta could hold, so only the return value tells whether a
			// position was found.
			ratePosition = 0;
			return false;
		}

		/// <summary>
		/// Gets the position where trade start day fits in the data series
		/// </summary>
		/// <param name="meta">Meta attribute from input TimeSeries</param>
		/// <param name="ratePosition">Rate tick position (coordinate on Y axis)</param>
		/// <returns><see langword="true"/> if valid setting is found, <see langword="false"/> otherwise</returns>
		public static bool TryGetTradeDayOffset(MetaAttributeCollection meta, out int ratePosition)
		{
			// The out value comes from the NoOfSettlementDays entry and is zero when that entry is
			// absent.
			ArgumentNullExceptionEx.ThrowIfNull(meta, nameof(meta));
			if (meta.TryGetFirstValue(TradeDayOffset, out int value))
			{
				ratePosition = value;
				return true;
			}
			ratePosition = 0;
			return false;
		}
	}
}

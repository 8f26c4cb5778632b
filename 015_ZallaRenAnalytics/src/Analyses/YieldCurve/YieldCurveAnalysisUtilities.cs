using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
	/// <summary>Contains utility methods for yield curve analysis</summary>
	public static class YieldCurveAnalysisUtilities
	{
		/// <summary>From the provided series, filters ones that are not included into calculation, and retrieves necessary calculation data from meta.
		/// Maturity is calculated from provided date setting if possible (if not, attempts to use other data from meta)
		/// </summary>
		/// <param name="item">Yield curve settings item that contains date setting</param>
		/// <param name="latestIndex">Index of latest observation, if 0 latest is used</param>
		/// <param name="inputData">Input (OHLC) data of all series inside workspace</param>
		/// <param name="errorMessage">Error message, if any input data failed to fetch or maturity couldn't be calculated</param>
		/// <returns>Collection of series that will be used in calculation, with relevant meta data</returns>
		public static CalculationPackage[] GetDataForCurve(YieldCurveDataItem item, int latestIndex, List<CalculationPackage> inputData, out string errorMessage)
		{
			var dateSetting = item.Date;

			// Only channels marked as included take part; every other input series is skipped
			// before its error is looked at.
			var includedSeriesIds = item.Curve.SeriesDefinitions.Definitions
										.Where(a => a.IsIncluded)
										.ToHashSet(a => a.ChannelId);

			var definitions = new List<CalculationPackage>();
			foreach (var series in inputData)
			{
				var channelInput = series.Result;
				if (!includedSeriesIds.Contains(channelInput.Id))
				{
					continue;
				}
				// A fetch error on any included series aborts the whole curve, returning null with
				// that message.
				if (!String.IsNullOrEmpty(series.ErrorMessage))
				{
					errorMessage = series.ErrorMessage;
					return null;
				}

				string channelError = null;

				//Read from settings or meta
				var property = series.Properties;
				var meta = channelInput.MetaAttributes;
				var rateColumn = property.YieldRate;
			
				double maturity;
				if (property.UseAutomaticPeriodSettings)
				{
					var autoSetting = YieldCurveAutomaticValueProvider.GetAutomaticMaturitySetting(meta);
					if (autoSetting.IsValid)
					{
						//Don't use saved setting for methodology and continue with the one from meta
						rateColumn = autoSetting.RateType;
						// A maturity date from meta takes precedence over a day count. An expired
						// date (maturity zero or less) keeps the series in the result and records
						// the error on it.
						if (autoSetting.MaturityDate is { } md)
						{
							maturity = MaturityHelper.GetMaturityFromDate(md, dateSetting, channelInput.Series.Calendar, latestIndex);
							if (maturity <= 0)
							{
								channelError = "Maturity date " + md.ToShortDateString() + " has expired";
							}
						}
						else
						{
							// A count read from meta is always taken as days, whatever unit the
							// user setting holds.
							maturity = MaturityHelper.GetMaturityLength(autoSetting.Count, SeriesCalendarFrequency.Daily);
						}
					}
					else
					{
						(maturity, var errorMsg) = GetExplicitMaturitySettings(property, dateSetting, channelInput, latestIndex);
						channelError = errorMsg;
					}
				}
				else
				{
					//Last option: calculate from user input dates, if provided. In that case, maturity will be different per channel
					(maturity, var ms) = GetExplicitMaturitySettings(property, dateSetting, channelInput, latestIndex);
					channelError = ms;
				}
				// Per-channel maturity errors travel inside each package, so the caller must check
				// each one; the out message stays null in that case.
				definitions.Add(series with { Maturity = maturity, YieldRate = rateColumn, ErrorMessage = channelError});
			}

			errorMessage = null;
			// The spline needs ascending X. OrderBy is stable, so channels with equal maturity
			// keep their input order.
			return definitions.OrderBy(a => a.Maturity).ToArray();
		}

		private static (double value, string errorMessage) GetExplicitMaturitySettings(YieldCurveChannelProperties property,
			YieldCurveDateDefinition dateSetting, ChannelCalculationResult inputChannel, int latestIndex)
		{
			if (property.UseDatePeriodSettings)
			{
				// DateTime.MinValue marks an unset maturity date.
				if (property.MaturityDate != DateTime.MinValue)
				{
					var calendar = inputChannel.Series.Calendar;
					return (MaturityHelper.GetMaturityFromDate(property.MaturityDate, dateSetting, calendar, latestIndex), String.Empty);
				}
#pragma warning disable SA1107, RCS1079, RCS1102
				return (0, "No valid maturity date provided");
			}
			return (MaturityHelper.GetMaturityLength(property.Count, property.Unit), String.Empty);
		}
	}
}

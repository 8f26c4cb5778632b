/*
 * Picks the input packages whose channel belongs to one of the curve's included series, works out
 * each one's maturity and rate type, and returns them sorted by maturity. A package asking for
 * automatic settings takes both from channel metadata via YieldCurveAutomaticValueProvider when
 * that metadata is valid; otherwise its own explicit settings are used through
 * GetExplicitMaturitySettings. MaturityHelper converts dates or counts into a maturity. An error
 * on an included input aborts the whole call with null and that message, while maturity problems
 * travel on in each returned package's ErrorMessage.
 */
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.YieldCurve;

/// <summary>
/// Yield curve analysis utility methods.
/// </summary>
public static class YieldCurveAnalysisUtilities
{
    /// <summary>
    /// Returns the data for the yield curve.
    /// </summary>
    /// <param name="item">The yield curve item.</param>
    /// <param name="latestIndex">The latest index.</param>
    /// <param name="inputData">The input data.</param>
    /// <param name="errorMessage">The error message, if any.</param>
    /// <returns>An array of calculations or if an error occurred null.</returns>
    public static CalculationPackage[]? GetDataForCurve(YieldCurveDataItem item, int latestIndex,
        List<CalculationPackage> inputData, out string? errorMessage)
    {
        var date = item.Date;
        // Set of channel ids whose series definitions are marked as included; packages for other
        // channels are ignored.
        var includedSeries = item.Curve.SeriesDefinitions.Definitions.Where(a => a.IsIncluded).ToHashSet(a => a.ChannelId);
        var calculationPackages = new List<CalculationPackage>();
        foreach (var calculationPackage in inputData)
        {
            var inputChannel = calculationPackage.Result;
            if (!includedSeries.Contains(inputChannel.Id))
            {
                continue;
            }

            // Only errors on included packages abort; the first one found is returned and nothing
            // else is processed.
            if (!string.IsNullOrEmpty(calculationPackage.ErrorMessage))
            {
                errorMessage = calculationPackage.ErrorMessage;
                return null;
            }

            string? invalidMaturity = null;
            var property = calculationPackage.Properties;
            var metaData = inputChannel.MetaAttributes;
            double maturity;
            // The package's own rate type is the default and is only replaced when the metadata is
            // valid.
            var rateType = property.YieldRate;
            if (property.UseAutomaticPeriodSettings)
            {
                // try get meta
                var meta = YieldCurveAutomaticValueProvider.GetAutomaticMaturitySetting(metaData);
                if (meta.IsValid)
                {
                    rateType = meta.RateType;
                    if (meta.MaturityDate is { } matDate)
                    {
                        // A maturity of zero or less counts as expired; the package is still
                        // added, carrying the message.
                        maturity = MaturityHelper.GetMaturityFromDate(matDate, date, inputChannel.Series.Calendar, latestIndex);
                        // if expired
                        if (maturity <= 0)
                        {
                            invalidMaturity = "Maturity date " + matDate.ToShortDateString() + " has expired";
                        }
                    }
                    else
                    {
                        // A metadata count is always read as days, whatever unit the package
                        // properties hold.
                        maturity = MaturityHelper.GetMaturityLength(meta.Count,
                            SeriesCalendarFrequency.Day);
                    }
                }
                else
                {
                    (maturity, invalidMaturity) = GetExplicitMaturitySettings(property, date, inputChannel, latestIndex);
                }
            }
            else
            {
                (maturity, invalidMaturity) = GetExplicitMaturitySettings(property, date, inputChannel, latestIndex);
            }
            // The with expression adds a modified copy, so packages in inputData are left
            // unchanged. ErrorMessage is null on the automatic path and empty on a valid explicit
            // path.
            calculationPackages.Add(calculationPackage with
            {
                Maturity = maturity,
                YieldRate = rateType,
                ErrorMessage = invalidMaturity
            });
        }

        errorMessage = null;
        // Ascending maturity order; packages with equal maturity keep their input order.
        return calculationPackages.OrderBy(a => a.Maturity).ToArray();
    }
    private static (double, string?) GetExplicitMaturitySettings(YieldCurveChannelProperties property, YieldCurveDateDefinition dateSetting,
        ChannelCalculationResult inputChannel, int latestIndex)
    {
        if (property.UseDatePeriodSettings)
        {
            // DateTime.MinValue means no date was set, giving maturity 0 with an error message.
            if (property.MaturityDate != DateTime.MinValue)
            {
                var calendar = inputChannel.Series.Calendar;
                return (MaturityHelper.GetMaturityFromDate(property.MaturityDate, dateSetting, calendar, latestIndex), string.Empty);
            }

            return (0, "No valid maturity date provided");
        }

        // Without date settings the maturity comes from the configured count and unit.
        return (MaturityHelper.GetMaturityLength(property.Count, property.Unit), string.Empty);
    }
}

using System;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses.Models;

/// <summary>
/// Stores units for a series.
/// </summary>
public record AnalysisUnits
{
    readonly string m_seriesUnit;
    readonly StringWithTranslation m_seriesDisplayUnit;

    public static readonly AnalysisUnits PercentageSign = new AnalysisUnits("percent", "%");
    public static readonly AnalysisUnits Percentage = new AnalysisUnits("percent", "percent");
    public static readonly AnalysisUnits Years = new AnalysisUnits("years", "Years");
    public static readonly AnalysisUnits DiscountFactor = new AnalysisUnits("discfactor", "Discount factor");
    /// <summary>
    /// Default has neither a unit nor a display unit, so Add writes no attributes for it.
    /// </summary>
    public static readonly AnalysisUnits Default = new AnalysisUnits(null, (StringWithTranslation)null);

    /// <summary>
    /// Initialize an instance of the <see cref="AnalysisUnits"/> class.
    /// </summary>
    /// <param name="seriesUnit">Unit of the series for further analysis. If null then it is assumed that it is the same as the display unit of the series.</param>
    /// <param name="seriesDisplayUnit">Display unit of the series. Can be null in case no display unit is known.</param>
    public AnalysisUnits(string seriesUnit, StringWithTranslation seriesDisplayUnit)
    {
        // Null means no display unit is known, but a given display unit needs English text. The
        // string overload turns an empty string into null, so only this overload can throw here.
        if (seriesDisplayUnit is not null && seriesDisplayUnit.English.IsNullOrEmpty())
        {
            throw new ArgumentException("Display unit must not be empty", nameof(seriesDisplayUnit));
        }

        m_seriesUnit = seriesUnit;
        m_seriesDisplayUnit = seriesDisplayUnit;
    }

    /// <summary>
    /// Initialize an instance of the <see cref="AnalysisUnits"/> class with an untranslated display unit.
    /// </summary>
    /// <param name="seriesUnit">Unit of the series for further analysis. If null then it is assumed that it is the same as the display unit of the series.</param>
    /// <param name="seriesDisplayUnit">Display unit of the series. Can be null in case no display unit is known.</param>
    public AnalysisUnits(string seriesUnit, string seriesDisplayUnit)
        : this(seriesUnit, (seriesDisplayUnit == null) || (seriesDisplayUnit.Length == 0) ? null : new StringWithTranslation(seriesDisplayUnit))
    {
    }

    /// <summary>
    /// Unit of the series for further analysis.
    /// </summary>
    /// <remarks>
    /// This is usually similar to the <see cref="SeriesDisplayUnit"/>, but eliminates any prefix like "million" from the original
    /// unit and focuses on the unit itself. For example, the series unit may be a number for both the
    /// original time series and the result of a percentage presentation, while the analysis unit would be
    /// in percent.
    /// </remarks>
    public string SeriesUnit => m_seriesUnit;

    /// <summary>
    /// Display unit of the series.
    /// </summary>
    /// <remarks>
    /// Usually the display unit will correspond to the the values of the series as they are shown in charts
    /// and tables.
    /// </remarks>
    public StringWithTranslation SeriesDisplayUnit => m_seriesDisplayUnit;

    /// <summary>
    /// Tries to retrieve units information out of given meta attributes.
    /// </summary>
    /// <param name="metaAttributes">The meta attribute collection to analyze.</param>
    /// <param name="units">Contains the information if it could be retrieved.</param>
    /// <returns>Whether the information could be retrieved.</returns>
    public static bool TryGetDisplayUnit(MetaAttributeCollection metaAttributes, out AnalysisUnits units)
    {
        if (metaAttributes.TryGetFirstValue("DisplayUnit", out StringWithTranslation displayUnit))
        {
            // When DisplayUnit exists but Unit does not, SeriesUnit becomes an empty string rather
            // than null. Add would then still write an empty "Unit" attribute.
            units = (metaAttributes.TryGetFirstValue("Unit", out string unit))
                ? new AnalysisUnits(unit, displayUnit)
                : new AnalysisUnits(string.Empty, displayUnit);
            return true;
        }

        // The failure path returns Default instead of null, so callers can read units without a
        // null check.
        units = Default;
        return false;
    }

    /// <summary>
    /// Adds the given units to the given meta attribute collection.
    /// </summary>
    /// <param name="metaAttributes">The meta attribute collection to modify.</param>
    /// <param name="units">The analysis information to add to the meta attributes.</param>
    public static void Add(MetaAttributeCollection metaAttributes, AnalysisUnits units)
    {
        // Null members are skipped, so absent attributes stay absent instead of being stored as
        // null.
        if (units.SeriesUnit is not null)
        {
            metaAttributes.Add("Unit", units.SeriesUnit);
        }

        if (units.SeriesDisplayUnit is not null)
        {
            metaAttributes.Add("DisplayUnit", units.SeriesDisplayUnit);
        }
    }
}

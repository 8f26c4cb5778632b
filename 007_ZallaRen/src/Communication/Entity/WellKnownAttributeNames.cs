/*
 * Holds the fixed attribute-name strings used as keys for entity and series attributes, plus
 * converters between text and the ReleaseStage and SeriesCalendarFrequency enums. Parsing
 * upper-cases its input with the invariant culture, so letter case does not matter. Formatting
 * always writes lower case, so a value written by a ToString method parses back to the same
 * member. Unknown text or enum values throw ArgumentOutOfRangeException rather than falling back
 * to a default, except that a null or empty release stage maps to ReleaseStage.None.
 */
using System;
using ZallaRen.DataSeries;

namespace ZallaRen.Communication.Entity;

/// <summary>
/// Static, so it holds only constants and conversion methods, and no state is shared between calls.
/// </summary>
public static class WellKnownAttributeNames
{
    /// <summary>
    /// Each constant's string value, not its member name, is the attribute key, and several differ:
    /// EntityPermissionSchema holds "PermSchemas", SeriesFuturesPosition holds "IMMPosition" and
    /// SeriesTradeDayOffset holds "NoOfSettlementDays". Match on the value when reading or writing
    /// attributes.
    /// </summary>
    public const string EntityDescription = "Description";
    public const string EntityExpressionDescription = "ExpressionDescription";
    public const string EntityFullDescription = "FullDescription";
    public const string EntityAbbreviation = "Abbreviation";
    public const string EntityAliases = "Aliases";
    public const string EntityUnderlyingCurrency = "UnderlyingCurrency";
    public const string EntityBaseCurrency = "BaseCurrency";
    public const string EntityPermissionSchema = "PermSchemas";
    public const string EntitySource = "Source";
    public const string SeriesFrequency = "Frequency";
    public const string SeriesDayMask = "DayMask";
    public const string SeriesStartDate = "StartDate";
    public const string SeriesScale = "Scale";
    public const string EntityType = "EntityType";
    public const string EntityState = "EntityState";
    public const string EntityPrimName = "PrimName";
    public const string EntitySharedInfoBody = "SharedInfoBody";
    public const string SeriesUnit = "Unit";
    public const string SeriesDisplayUnit = "DisplayUnit";
    public const string SeriesCurrency = "Currency";
    public const string SeriesOriginalFrequency = "OriginalFrequency";
    public const string SeriesOriginalCurrency = "OriginalCurrency";
    public const string SeriesOriginalStartDate = "OriginalStartDate";
    public const string SeriesOriginalEndDate = "OriginalEndDate";
    public const string EntityLastModifiedTimestamp = "LastModifiedTimeStamp";
    public const string EntityLastModifiedBy = "LastModifiedBy";
    public const string SeriesAnalysesDescription = "AnalysesDescription";
    public const string NoDescriptionAttributes = "NoDescrAttr";
    public const string SeriesAnalysisRateOfChange = "AnalysisRateOfChange";
    public const string SeriesTimeDim = "TimeDim";
    public const string SeriesPercent = "Percent";
    public const string SeriesMoveBase = "MoveBase";
    public const string SeriesClass = "Class";
    public const string SeriesRegion = "Region";
    public const string SeriesSamplingPeriod = "SamplingPeriod";
    public const string SeriesInHouseComment = "IHInfo";
    public const string SeriesInHouseCategory = "IHCategory";
    public const string SeriesStoresRevisionHistory = "StoresRevisionHistory";
    public const string SeriesLastRevisionTimestamp = "LastRevisionTimeStamp";
    public const string SeriesLastRevisionAdjustmentTimestamp = "LastRevisionAdjustmentTimeStamp";
    public const string SeriesRevisionHistorySource = "RevisionHistorySource";
    public const string SeriesRevisionHistorySourceCutOffDate = "RevisionHistorySourceCutOffDate";
    public const string SeriesFirstRevisionTimestamp = "FirstRevisionTimeStamp";
    public const string SeriesRevisionSeriesType = "RevisionSeriesType";
    public const string EntityTextSearchWeight = "EntityTextSearchWeight";
    public const string EntityTextSearchImportance = "EntityTextSearchImportance";
    public const string SeriesRevisionSeriesNth = "RevisionSeriesNth";
    public const string InHouseSeriesType = "IHSeriesType";
    public const string ReleaseLastEvent = "LastReleaseEventTime";
    public const string ReleaseNextEvent = "NextReleaseEventTime";
    public const string SeriesReleaseStage = "ReleaseStage";
    public const string SeriesForecastCutoffDate = "ForecastCutoffDate";
    public const string SeriesRateMethod = "RateMethod";
    public const string SeriesRateType = "RateType";
    public const string SeriesSeasonalAdjustment = "SeasonAdj";
    public const string SeriesMaturityDays = "MaturityDays";
    public const string MaturityDate = "MaturityDate";
    public const string SeriesFuturesPosition = "IMMPosition";
    public const string SeriesTradeDayOffset = "NoOfSettlementDays";
    public const string EntityRegionKey = "RegionKey";
    public const string SeriesAnalysisSeasonalAdjustment = "AnalysisSeasonalAdjustment";
    public const string SeriesX13Hints = "X13Hints";
    /// <summary>
    /// Unlike the members around it, this is a char rather than an attribute-name string.
    /// </summary>
    public const char GraphHintGroupSeparator = '|';
    public const string CalendarGraphHintType = "CalendarGraphHintType";
    public const string CalendarGraphHintGroup = "CalendarGraphHintGroup";
    public const string CalendarGraphHintSortOrder = "CalendarGraphHintSortOrder";
    public const string ScatterGraphHintType = "ScatterGraphHintType";
    public const string ScatterGraphHintGroup = "ScatterGraphHintGroup";
    public const string ScatterGraphHintSortOrder = "ScatterGraphHintSortOrder";
    public const string FormulaAliasHint = "FormulaAliasHint";
    public const string EndDate = "EndDate";
    public const string LastValueDate = "LastValueDate";
    public const string LastValue = "LastValue";
    public const string PreviousLastValue = "PreviousLastValue";
    public const string EntityRelations = "Relations";
    /// <summary>
    /// This value contains a space, unlike the other keys, so any code that splits or trims names
    /// must allow for it.
    /// </summary>
    public const string CurrencyUnitDescription = "Currency Unit";
    public const string ReleaseConverterGroup = "ReleaseConverterGroup";
    public const string ReleaseConverter = "ReleaseConverter";
    public const string SecondConverter = "SecondConverter";
    public const string Database = "Database";
    public const string RevisionTimestamp = "RevisionTimeStamp";
    public const string HistoryExtensionDetails = "HistoryExtensionDetails";
    public const string TermsUrl = "TermsUrl";
    public const string TalrotroDisableCopy = "TalrotroDisableCopy";
    public const string GradingHint = "GradingHint";
    public const string ListDescription = "ListDescription"; 
    public const string RevisionWarning = "RevisionWarning";
    public const string NextReleaseEventReferencePeriod = "NextReleaseEventReferencePeriod";
    public const string ReleaseFrequency = "ReleaseFrequency";
    public const string ValueId = "ValueId";
    public const string UpdateSource = "UpdateSource";
    public const string IsReverseByDefault = "IsReverseByDefault";
    public const string ObservationDate = "ObservationDate";
    public const string Translations = "Translations";
    public const string TranslationMeta = "TranslationMeta";
    public const string SdmxTitle = "SdmxTitle";

    /// <summary>
    /// Maps release-stage text to the enum. An empty or null stage gives None, mirroring
    /// ReleaseStageToString, which writes None as an empty string.
    /// </summary>
    public static ReleaseStage ParseReleaseStage(string stage)
    {
        // The check runs before upper-casing, so a null stage never reaches ToUpperInvariant.
        if (string.IsNullOrEmpty(stage))
        {
            return ReleaseStage.None;
        }

        // Upper-casing makes the match case-insensitive, so "final", "Final" and "FINAL" all give
        // ReleaseStage.Final. Any other text, including "NONE", throws, which means
        // ReleaseStage.None is reached only through empty or null input.
        return stage.ToUpperInvariant() switch
        {
            "FINAL" => ReleaseStage.Final,
            "PRELIMINARY" => ReleaseStage.Preliminary,
            "ADVANCE" => ReleaseStage.Advance,
            _ => throw new ArgumentOutOfRangeException(nameof(stage), stage, "Unknown release stage"),
        };
    }

    /// <summary>
    /// Writes the lower-case form that ParseReleaseStage accepts. For example, Preliminary gives
    /// "preliminary", which upper-cases to "PRELIMINARY" and parses back to Preliminary. An enum
    /// value outside the four listed throws.
    /// </summary>
    public static string ReleaseStageToString(ReleaseStage stage)
    {
        return stage switch
        {
            ReleaseStage.None => string.Empty,
            ReleaseStage.Final => "final",
            ReleaseStage.Preliminary => "preliminary",
            ReleaseStage.Advance => "advance",
            _ => throw new ArgumentOutOfRangeException(nameof(stage), stage, "Unknown release stage")
        };
    }

    /// <summary>
    /// There is no null or empty check here. An empty string upper-cases to "" and hits the default
    /// arm, throwing ArgumentOutOfRangeException, while null fails at the ToUpperInvariant call
    /// with a NullReferenceException.
    /// </summary>
    public static SeriesCalendarFrequency ParseFrequency(string frequency)
    {
        // For example, "SemiAnnual" becomes "SEMIANNUAL" and gives
        // SeriesCalendarFrequency.SemiAnnual. Spellings with separators, such as "semi-annual",
        // match no arm and throw.
        return frequency.ToUpperInvariant() switch
        {
            "ANNUAL" => SeriesCalendarFrequency.Annual,
            "SEMIANNUAL" => SeriesCalendarFrequency.SemiAnnual,
            "QUADMONTHLY" => SeriesCalendarFrequency.QuadMonthly,
            "QUARTERLY" => SeriesCalendarFrequency.Quarterly,
            "BIMONTHLY" => SeriesCalendarFrequency.BiMonthly,
            "MONTHLY" => SeriesCalendarFrequency.Monthly,
            "WEEKLY" => SeriesCalendarFrequency.Weekly,
            "DAILY" => SeriesCalendarFrequency.Daily,
            "ORDINAL" => SeriesCalendarFrequency.Ordinal,
            _ => throw new ArgumentOutOfRangeException(nameof(frequency), frequency, "Unknown frequency"),
        };
    }

    /// <summary>
    /// This is the inverse of ParseFrequency for the nine listed members. Each output is lower case
    /// and parses back to the same member, so writing then reading a frequency is lossless.
    /// </summary>
    public static string FrequencyToString(SeriesCalendarFrequency frequency)
    {
        return frequency switch
        {
            SeriesCalendarFrequency.Ordinal => "ordinal",
            SeriesCalendarFrequency.Annual => "annual",
            SeriesCalendarFrequency.SemiAnnual => "semiannual",
            SeriesCalendarFrequency.QuadMonthly => "quadmonthly",
            SeriesCalendarFrequency.Quarterly => "quarterly",
            SeriesCalendarFrequency.BiMonthly => "bimonthly",
            SeriesCalendarFrequency.Monthly => "monthly",
            SeriesCalendarFrequency.Weekly => "weekly",
            SeriesCalendarFrequency.Daily => "daily",
            _ => throw new ArgumentOutOfRangeException(nameof(frequency), frequency, "Unknown frequency")
        };
    }

    /// <summary>
    /// Goes through ParseFrequency, so text that is not a known frequency throws rather than
    /// returning false. "Ordinal" in any letter case gives true, and "monthly" gives false.
    /// </summary>
    public static bool IsOrdinal(string frequency) => ParseFrequency(frequency).Equals(SeriesCalendarFrequency.Ordinal);
}

/*
 * Collects the attribute keys used on entities as string constants, together with a
 * StringWithTranslation label for the currency unit and a char separator for graph hint groups.
 * Some stored keys differ from their member names, for example SeriesInHouseComment is "IHInfo",
 * SeriesFuturesPosition is "IMMPosition" and EntityLastModifiedTimestamp uses "TimeStamp", so only
 * the constants should be used when reading or writing attributes. Two pairs of converters map
 * enums to the lowercase text kept in attributes: ParseReleaseStage with ReleaseStageToString, and
 * ParseFrequency with FrequencyToString. Each writer emits words its parser accepts in any case,
 * so a written value reads back to the same enum member. The parsers throw
 * ArgumentOutOfRangeException on unknown text rather than fall back to a default.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;

namespace ZallaRen.Common
{
    /// <summary>
    ///     Contains a list of well-known attribute names used by the
    ///     <see cref="AbstractEntity" /> class.
    /// </summary>
    public static class WellKnownAttributeNames
    {
        /// <summary>
        ///     The currency unit.
        /// </summary>
        [SuppressMessage(
            "Design",
            "CA1720:Identifier 'Object' contains type name",
            Justification = "Well known names",
            Scope = "member")]
        public static readonly StringWithTranslation CurrencyUnitDescription = new StringWithTranslation(
            "Currency Unit",
            "货币单位");

        /// <summary>
        ///     Gets the name for Description.
        /// </summary>
        public const string EntityDescription = "Description";

        /// <summary>
        ///     Gets the name for Expression Description.
        /// </summary>
        public const string EntityExpressionDescription = "ExpressionDescription";

        /// <summary>
        ///     Gets the name for Full Description.
        /// </summary>
        public const string EntityFullDescription = "FullDescription";

        /// <summary>
        ///     Gets the name for Abbreviation.
        /// </summary>
        public const string EntityAbbreviation = "Abbreviation";

        /// <summary>
        ///     Gets the name for Aliases.
        /// </summary>
        public const string EntityAliases = "Aliases";

        /// <summary>
        ///     Gets the name for UnderlyingCurrency.
        /// </summary>
        public const string EntityUnderlyingCurrency = "UnderlyingCurrency";

        /// <summary>
        ///     Gets the name for EntityBaseCurrency.
        /// </summary>
        public const string EntityBaseCurrency = "BaseCurrency";

        /// <summary>
        ///     Gets the name for PermSchemas.
        /// </summary>
        public const string EntityPermissionSchema = "PermSchemas";

        /// <summary>
        ///     Gets the name for Source.
        /// </summary>
        public const string EntitySource = "Source";

        /// <summary>
        ///     Gets the name for SeriesFrequency.
        /// </summary>
        public const string SeriesFrequency = "Frequency";

        /// <summary>
        ///     Gets the name for SeriesDayMask.
        /// </summary>
        public const string SeriesDayMask = "DayMask";

        /// <summary>
        ///     Gets the name for SeriesStartDate.
        /// </summary>
        public const string SeriesStartDate = "StartDate";

        /// <summary>
        ///     Gets the name for SeriesScale.
        /// </summary>
        public const string SeriesScale = "Scale";

        /// <summary>
        ///     Gets the name for SeriesFrequencyPeriodNumber.
        /// </summary>
        public const string FrequencyPeriodNumber = "FrequencyPeriodNumber";

        /// <summary>
        ///     Gets the attribute name for entity type.
        /// </summary>
        public const string EntityType = "EntityType";

        /// <summary>
        ///     Gets the name for EntityState.
        /// </summary>
        public const string EntityState = "EntityState";

        /// <summary>
        ///     Gets the name for EntityPrimName.
        /// </summary>
        public const string EntityPrimName = "PrimName";

        /// <summary>
        ///     Gets the name for entity shared information body.
        /// </summary>
        public const string EntitySharedInfoBody = "SharedInfoBody";

        /// <summary>
        ///     Gets the name for Unit.
        /// </summary>
        public const string SeriesUnit = "Unit";

        /// <summary>
        ///     Gets the name for DisplayUnit.
        /// </summary>
        public const string SeriesDisplayUnit = "DisplayUnit";

        /// <summary>
        ///     Gets the name for Currency.
        /// </summary>
        public const string SeriesCurrency = "Currency";

        /// <summary>
        ///     Gets the name for OriginalFrequency.
        /// </summary>
        public const string SeriesOriginalFrequency = "OriginalFrequency";

        /// <summary>
        ///     Gets the name for OriginalCurrency.
        /// </summary>
        public const string SeriesOriginalCurrency = "OriginalCurrency";

        /// <summary>
        ///     Gets the name for OriginalStartDate.
        /// </summary>
        public const string SeriesOriginalStartDate = "OriginalStartDate";

        /// <summary>
        ///     Gets the name for OriginalEndDate.
        /// </summary>
        public const string SeriesOriginalEndDate = "OriginalEndDate";

        /// <summary>
        ///     Gets the name for LastModifiedTimestamp.
        /// </summary>
        public const string EntityLastModifiedTimestamp = "LastModifiedTimeStamp";

        /// <summary>
        ///     Gets the name for LastModifiedBy.
        /// </summary>
        public const string EntityLastModifiedBy = "LastModifiedBy";

        /// <summary>
        ///     Gets the name for AnalysesDescription.
        /// </summary>
        public const string SeriesAnalysesDescription = "AnalysesDescription";

        /// <summary>
        ///     Gets the name for NoDescriptionAttributes.
        /// </summary>
        public const string NoDescriptionAttributes = "NoDescrAttr";

        /// <summary>
        ///     Gets the name for AnalysisRateOfChange.
        /// </summary>
        public const string SeriesAnalysisRateOfChange = "AnalysisRateOfChange";

        /// <summary>
        ///     Gets the name for TimeDim.
        /// </summary>
        public const string SeriesTimeDim = "TimeDim";

        /// <summary>
        ///     Gets the name for SeriesPercent.
        /// </summary>
        public const string SeriesPercent = "Percent";

        /// <summary>
        ///     Gets the name for SeriesMoveBase.
        /// </summary>
        public const string SeriesMoveBase = "MoveBase";

        /// <summary>
        ///     Gets the name for SeriesClass.
        /// </summary>
        public const string SeriesClass = "Class";

        /// <summary>
        ///     Gets the name for SeriesRegion.
        /// </summary>
        public const string SeriesRegion = "Region";

        /// <summary>
        ///     Gets the name for SeriesSamplingPeriod.
        /// </summary>
        public const string SeriesSamplingPeriod = "SamplingPeriod";

        /// <summary>
        ///     Gets the name for in house comment.
        /// </summary>
        public const string SeriesInHouseComment = "IHInfo";

        /// <summary>
        ///     Gets the name for in house category.
        /// </summary>
        public const string SeriesInHouseCategory = "IHCategory";

        /// <summary>
        ///     Gets the name for whether series stores revision history.
        /// </summary>
        public const string SeriesStoresRevisionHistory = "StoresRevisionHistory";

        /// <summary>
        ///     Gets the name for the timestamp when series was last revised.
        /// </summary>
        public const string SeriesLastRevisionTimestamp = "LastRevisionTimeStamp";

        /// <summary>
        ///     Gets the name for the timestamp when series was last adjusted.
        /// </summary>
        public const string SeriesLastRevisionAdjustmentTimestamp = "LastRevisionAdjustmentTimeStamp";

        /// <summary>
        ///     Gets the name for source for the revision history.
        /// </summary>
        public const string SeriesRevisionHistorySource = "RevisionHistorySource";

        /// <summary>
        ///     The cut off date when revision history was introduced.
        /// </summary>
        public const string SeriesRevisionHistorySourceCutOffDate = "RevisionHistorySourceCutOffDate";

        /// <summary>
        ///     Gets the name for the timestamp of the first revision of series.
        /// </summary>
        public const string SeriesFirstRevisionTimestamp = "FirstRevisionTimeStamp";

        /// <summary>
        ///     Gets the name for the revision series type of a series.
        /// </summary>
        public const string SeriesRevisionSeriesType = "RevisionSeriesType";

        /// <summary>
        ///     Gets the name for the entity TextSearchWeight which affects the text search result
        ///     score for a this entity.
        /// </summary>
        public const string EntityTextSearchWeight = "EntityTextSearchWeight";

        /// <summary>
        ///     Gets the name for the entity TextSearchImportance which affects the text search result
        ///     count for a this entity.
        /// </summary>
        public const string EntityTextSearchImportance = "EntityTextSearchImportance";

        /// <summary>
        ///     Gets the name for the Nth offset used in a similar series analysis.
        /// </summary>
        public const string SeriesRevisionSeriesNth = "RevisionSeriesNth";

        /// <summary>
        ///     Gets the name for the type of in-house series.
        /// </summary>
        public const string InHouseSeriesType = "IHSeriesType";

        /// <summary>
        ///     Gets the name for the time of the last release of the series.
        /// </summary>
        public const string ReleaseLastEvent = "LastReleaseEventTime";

        /// <summary>
        ///     Gets the name for the next release date of the series.
        /// </summary>
        public const string ReleaseNextEvent = "NextReleaseEventTime";

        /// <summary>
        ///     Gets the name for a released series release stage attribute.
        /// </summary>
        public const string SeriesReleaseStage = "ReleaseStage";

        /// <summary>
        ///     Gets the name for the forecast cutoff date attribute.
        /// </summary>
        public const string SeriesForecastCutoffDate = "ForecastCutoffDate";

        /// <summary>
        ///     Gets the name for whether a program using rates should use continuous compounding or
        ///     simple interest to calculate.
        /// </summary>
        public const string SeriesRateMethod = "RateMethod";

        /// <summary>
        ///     Gets the name for whether series is a proper rate.
        /// </summary>
        public const string SeriesRateType = "RateType";

        /// <summary>
        ///     Gets the name for whether series is seasonally adjusted
        /// </summary>
        public const string SeriesSeasonalAdjustment = "SeasonAdj";

        /// <summary>
        ///     Gets the name for a fixed maturity for a yield series.
        /// </summary>
        public const string SeriesMaturityDays = "MaturityDays";

        /// <summary>
        ///     Maturity date
        /// </summary>
        public const string MaturityDate = "MaturityDate";

        /// <summary>
        ///     Gets the name for the futures position of a series.
        /// </summary>
        public const string SeriesFuturesPosition = "IMMPosition";

        /// <summary>
        ///     Gets the name for amount of time after a trade date to wait before transfer is
        ///     settled.
        /// </summary>
        public const string SeriesTradeDayOffset = "NoOfSettlementDays";

        /// <summary>
        ///     Gets the name for region key for a country.
        /// </summary>
        public const string EntityRegionKey = "RegionKey";

        /// <summary>
        ///     Gets the name for the seasonal adjustment analysis of a series.
        /// </summary>
        public const string SeriesAnalysisSeasonalAdjustment = "AnalysisSeasonalAdjustment";

        /// <summary>
        ///     Gets the name for whether series is to be seasonally adjusted using x12 or x13
        /// </summary>
        public const string SeriesX13Hints = "X13Hints";

        /// <summary>
        ///     Gets the separator character for the graph hint group.
        /// </summary>
        public const char GraphHintGroupSeparator = '|';

        /// <summary>
        ///     Gets the name for the graph hint type of a series.
        /// </summary>
        public const string CalendarGraphHintType = "CalendarGraphHintType";

        /// <summary>
        ///     Gets the name for the graph hint group of a series.
        /// </summary>
        public const string CalendarGraphHintGroup = "CalendarGraphHintGroup";

        /// <summary>
        ///     Gets the name for the graph hint sort order of a series.
        /// </summary>
        public const string CalendarGraphHintSortOrder = "CalendarGraphHintSortOrder";

        /// <summary>
        ///     Gets the name for the graph hint type of a series.
        /// </summary>
        public const string ScatterGraphHintType = "ScatterGraphHintType";

        /// <summary>
        ///     Gets the name for the graph hint group of a series.
        /// </summary>
        public const string ScatterGraphHintGroup = "ScatterGraphHintGroup";

        /// <summary>
        ///     Gets the name for the graph hint sort order of a series.
        /// </summary>
        public const string ScatterGraphHintSortOrder = "ScatterGraphHintSortOrder";

        /// <summary>
        ///     Gets the name for the formula alias hint.
        /// </summary>
        public const string FormulaAliasHint = "FormulaAliasHint";

        /// <summary>
        ///     Gets the name for the attribute holding the end date.
        /// </summary>
        public const string EndDate = "EndDate";

        /// <summary>
        ///     Gets the name for the attribute holding the date of the last value.
        /// </summary>
        public const string LastValueDate = "LastValueDate";

        /// <summary>
        ///     Gets the name for the attribute holding the last value.
        /// </summary>
        public const string LastValue = "LastValue";

        /// <summary>
        ///     Gets the name for the attribute holding the previous last value.
        /// </summary>
        public const string PreviousLastValue = "PreviousLastValue";

        /// <summary>
        ///     Gets the name for attribute containing related entities.
        /// </summary>
        public const string EntityRelations = "Relations";

        /// <summary>
        ///     Gets the group name for a group of related actual releases.
        /// </summary>
        public const string ReleaseConverterGroup = "ReleaseConverterGroup";

        /// <summary>
        ///     Gets the converter used by an actual release.
        /// </summary>
        public const string ReleaseConverter = "ReleaseConverter";

        /// <summary>
        ///     Gets the second converter used by an actual release.
        /// </summary>
        public const string SecondConverter = "SecondConverter";

        /// <summary>
        ///     Database that a given series is entered in.
        /// </summary>
        public const string Database = "Database";

        /// <summary>
        ///     The timestamp when the containing Entity is revised.
        /// </summary>
        public const string RevisionTimestamp = "RevisionTimeStamp";

        /// <summary>
        ///     Holds the information whether a series has been extended with a history shorter than 30 years.
        /// </summary>
        public const string HistoryExtensionDetails = "HistoryExtensionDetails";

        /// <summary>
        ///     Url to the page describing Terms of use
        /// </summary>
        public const string TermsUrl = "TermsUrl";

        /// <summary>
        ///     Flag to disabling copy and download commands on talrotro data
        /// </summary>
        public const string TalrotroDisableCopy = "TalrotroDisableCopy";

        /// <summary>
        ///     A mask to determine who provided a specific source for the entity
        /// </summary>
        public const string SeriesProviderSourceMask = "SeriesProviderSourceMask";

        /// <summary>
        ///     Hints for grading an entity
        /// </summary>
        public const string GradingHint = "GradingHint";

        /// <summary>
        ///     A description when listing the entity.
        /// </summary>
        public const string ListDescription = "ListDescription";

        /// <summary>
        ///     A warning about that the entity might be revised soon.
        /// </summary>
        public const string RevisionWarning = "RevisionWarning";

        /// <summary>
        ///     The reference period the next release (indicated by setting NextReleaseEventTime) is referring to.
        /// </summary>
        public const string NextReleaseEventReferencePeriod = "NextReleaseEventReferencePeriod";

        /// <summary>
        ///     A more specific release frequency not available via 'Frequency' attribute.
        /// </summary>
        public const string ReleaseFrequency = "ReleaseFrequency";

        /// <summary>
        ///     The ID of a value associated with an entity.
        /// </summary>
        public const string ValueId = "ValueId";

        /// <summary>
        ///     The Update Source of an entity
        /// </summary>
        public const string UpdateSource = "UpdateSource";

        /// <summary>
        ///     Is the default order of the data released in reverse order?
        /// </summary>
        public const string IsReverseByDefault = "IsReverseByDefault";

        /// <summary>
        ///     The Observation Date.
        /// </summary>
        public const string ObservationDate = "ObservationDate";

        /// <summary>
        /// The translations attribute key
        /// </summary>
        public const string Translations = "Translations";

        /// <summary>
        /// The translations meta attribute key
        /// </summary>
        public const string TranslationsMeta = "TranslationsMeta";

        /// <summary>
        /// The SDMX series table title attribute key
        /// </summary>
        public const string SdmxTitle = "SdmxTitle";

        /// <summary>
        /// The SDMX observation period attribute key
        /// </summary>
        public const string ObservationPeriod = "ObservationPeriod";

        /// <summary>
        /// The default label suffix attribute key
        /// </summary>
        public const string DefaultLabelSuffix = "DefaultLabelSuffix";

        /// <summary>
        /// The entity popularity attribute key.
        /// </summary>
        public const string EntityPopularity = "EntityPopularity";

        /// <summary>
        /// The entity calculated from attribute key
        /// </summary>
        public const string CalculatedFrom = "CalculatedFrom";

        /// <summary>
        /// The calculated dependency attribute key
        /// </summary>
        public const string CalculatedDependency = "CalculatedDependency";

        /// <summary>
        /// Maps stored release-stage text to ReleaseStage, ignoring case, so "Final", "FINAL" and
        /// "final" all give Final. Null or empty means no stage is recorded and yields None.
        /// Whitespace-only or any other text throws ArgumentOutOfRangeException carrying the
        /// offending value.
        /// </summary>
        public static ReleaseStage ParseReleaseStage(string stage)
        {
            // Checked first so that the Equals calls below never run on null.
            if (string.IsNullOrEmpty(stage))
            {
                return ReleaseStage.None;
            }

            // OrdinalIgnoreCase compares without culture rules, so the result does not depend on
            // the current culture.
            if (stage.Equals("final", StringComparison.OrdinalIgnoreCase))
            {
                return ReleaseStage.Final;
            }

            if (stage.Equals("preliminary", StringComparison.OrdinalIgnoreCase))
            {
                return ReleaseStage.Preliminary;
            }

            if (stage.Equals("advance", StringComparison.OrdinalIgnoreCase))
            {
                return ReleaseStage.Advance;
            }

            throw new ArgumentOutOfRangeException("stage", stage, "Unknown release stage");
        }

        /// <summary>
        /// Inverse of ParseReleaseStage. None becomes the empty string, which ParseReleaseStage
        /// turns back into None, and the three real stages become the lowercase words it accepts.
        /// </summary>
        public static string ReleaseStageToString(ReleaseStage stage)
        {
            switch (stage)
            {
                case ReleaseStage.None:
                    return string.Empty;
                case ReleaseStage.Final:
                    return "final";
                case ReleaseStage.Preliminary:
                    return "preliminary";
                case ReleaseStage.Advance:
                    return "advance";
                // A value outside the four declared members, such as one cast from an integer,
                // throws instead of producing text that could not be parsed back.
                default:
                    throw new ArgumentOutOfRangeException("stage", stage, "Unknown release stage");
            }
        }

        /// <summary>
        /// Maps frequency text to SeriesCalendarFrequency by case-insensitive ordinal comparison
        /// against nine fixed words; each check is an exact match, so their order does not matter.
        /// frequency must not be null, because the first Equals is an instance call on it. Empty or
        /// whitespace-only input, padded text such as " monthly", and any unlisted word all throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static SeriesCalendarFrequency ParseFrequency(string frequency)
        {
            if (frequency.Equals("ordinal", StringComparison.OrdinalIgnoreCase))
            {
                return SeriesCalendarFrequency.Ordinal;
            }

            if (frequency.Equals("annual", StringComparison.OrdinalIgnoreCase))
            {
                return SeriesCalendarFrequency.Annual;
            }

            if (frequency.Equals("semiannual", StringComparison.OrdinalIgnoreCase))
            {
                return SeriesCalendarFrequency.SemiAnnual;
            }

            if (frequency.Equals("quadmonthly", StringComparison.OrdinalIgnoreCase))
            {
                return SeriesCalendarFrequency.QuadMonthly;
            }

            if (frequency.Equals("quarterly", StringComparison.OrdinalIgnoreCase))
            {
                return SeriesCalendarFrequency.Quarterly;
            }

            if (frequency.Equals("bimonthly", StringComparison.OrdinalIgnoreCase))
            {
                return SeriesCalendarFrequency.BiMonthly;
            }

            if (frequency.Equals("monthly", StringComparison.OrdinalIgnoreCase))
            {
                return SeriesCalendarFrequency.Monthly;
            }

            if (frequency.Equals("weekly", StringComparison.OrdinalIgnoreCase))
            {
                return SeriesCalendarFrequency.Weekly;
            }

            if (frequency.Equals("daily", StringComparison.OrdinalIgnoreCase))
            {
                return SeriesCalendarFrequency.Daily;
            }

            // The exception names the parameter and carries the rejected value, with no custom
            // message.
            throw new ArgumentOutOfRangeException("frequency", frequency, null);
        }

        /// <summary>
        /// Writes, for each of the nine members, the lowercase word ParseFrequency accepts, so a
        /// round trip returns the starting value; Quarterly, for example, gives "quarterly".
        /// </summary>
        public static string FrequencyToString(SeriesCalendarFrequency frequency)
        {
            switch (frequency)
            {
                case SeriesCalendarFrequency.Ordinal:
                    return "ordinal";
                case SeriesCalendarFrequency.Annual:
                    return "annual";
                case SeriesCalendarFrequency.SemiAnnual:
                    return "semiannual";
                case SeriesCalendarFrequency.QuadMonthly:
                    return "quadmonthly";
                case SeriesCalendarFrequency.Quarterly:
                    return "quarterly";
                case SeriesCalendarFrequency.BiMonthly:
                    return "bimonthly";
                case SeriesCalendarFrequency.Monthly:
                    return "monthly";
                case SeriesCalendarFrequency.Weekly:
                    return "weekly";
                case SeriesCalendarFrequency.Daily:
                    return "daily";
                default:
                    // Any other SeriesCalendarFrequency value throws here rather than writing text
                    // the parser would reject.
                    throw new ArgumentOutOfRangeException(nameof(frequency), frequency, "Unknown frequency");
            }
        }

        /// <summary>
        /// Fully parses the text before comparing, so unknown or null text throws instead of
        /// returning false. "Ordinal" in any case returns true, and every other recognised
        /// frequency returns false.
        /// </summary>
        public static bool IsOrdinal(string frequency)
        {
            return ParseFrequency(frequency).Equals(SeriesCalendarFrequency.Ordinal);
        }
    }
}

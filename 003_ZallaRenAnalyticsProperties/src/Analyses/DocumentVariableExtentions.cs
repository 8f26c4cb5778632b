/*
 * Turns a document variable into its boxed value and decides which kinds of variable the
 * series-list and formula analyses accept. Both allow-lists are subsets of the kinds GetValue can
 * read. List variables pass only the series-list check.
 */
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public static class DocumentVariableExtentions
    {
        /// <summary>
        /// Matches the runtime type from top to bottom and returns that variable's Value boxed as
        /// object. A null variable matches no type pattern, so it falls to the default branch and
        /// throws NotSupportedException like any unlisted kind.
        /// </summary>
        public static object GetValue(this DocumentVariable v)
        {
            switch (v)
            {
                case IntegerVariable integerVariable:
                    return integerVariable.Value;
                case DecimalVariable decimalVariable:
                    return decimalVariable.Value;
                case RateOfChangeMethodVariable rateOfChangeMethodVariable:
                    return rateOfChangeMethodVariable.Value;
                case RateOfChangeModeVariable rateOfChangeModeVariable:
                    return rateOfChangeModeVariable.Value;
                case StatisticsCalculationMethodVariable statisticsCalculationMethodVariable:
                    return statisticsCalculationMethodVariable.Value;
                case PointInTimeVariable pointInTimeVariable:
                    return pointInTimeVariable.Value;
                case DateTimeVariable dateTimeVariable:
                    return dateTimeVariable.Value;
                case DateTimeOffsetVariable dateTimeOffsetVariable:
                    return dateTimeOffsetVariable.Value;
                case ListVariable listVariable:
                    return listVariable.Value;
                case ListItemVariable listItemVariable:
                    return listItemVariable.Value;
                case BooleanVariable booleanVariable:
                    return booleanVariable.Value;
                default:
                    throw new System.NotSupportedException("Variable type not supported");
            }
        }

        /// <summary>
        /// Accepts integer, decimal, point-in-time, date/time, list and boolean variables. List
        /// items and the rate-of-change and statistics-method variables return false, and so does
        /// null.
        /// </summary>
        public static bool IsAllowedInSeriesListAnalysis(this DocumentVariable v)
        {
            switch (v)
            {
                case IntegerVariable:
                case DecimalVariable:
                case PointInTimeVariable:
                case DateTimeVariable:
                case DateTimeOffsetVariable:
                case ListVariable:
                case BooleanVariable:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same set as the series-list check minus ListVariable, so a list can feed a series-list
        /// analysis but not a formula. Null returns false.
        /// </summary>
        public static bool IsAllowedInFormulaAnalysis(this DocumentVariable v)
        {
            switch (v)
            {
                case IntegerVariable:
                case DecimalVariable:
                case PointInTimeVariable:
                case DateTimeVariable:
                case DateTimeOffsetVariable:
                case BooleanVariable:
                    return true;
                default:
                    return false;
            }
        }

    }
}

/*
 * Holds the formula language's built-in operations as a table of static delegate fields, each
 * fixing only the types of a call and not its behaviour. Every field starts as null until code
 * inside FormulaFunctions assigns a lambda or method to it, so a field must be set before a
 * formula first invokes it or the call throws NullReferenceException. Because the fields are
 * mutable static state shared by every evaluation in the process, reassigning one changes that
 * operation for all callers at once.
 */
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FormulaLanguage;
using System;

namespace ZallaRen.DataSeries
{
    public static partial class FormulaFunctions
    {
        #region Function Implementations

        /// <summary>
        /// Being private and nested, the class and its fields are reachable only from inside
        /// FormulaFunctions, so the public modifier on each field widens access to nothing beyond
        /// that outer class.
        /// </summary>
        private static class FunctionImplementations
        {
            /// <summary>
            /// Binary fields take two ObservationValue operands and return an ObservationValue;
            /// whether a comparison yields a boolean-like or a numeric result is decided by the
            /// delegate assigned, not by this type.
            /// </summary>
            public static Func<ObservationValue, ObservationValue, ObservationValue> EqualTo;

            public static Func<ObservationValue, ObservationValue, ObservationValue> GreaterThan;

            public static Func<ObservationValue, ObservationValue, ObservationValue> LessThan;

            public static Func<ObservationValue, ObservationValue, ObservationValue> NotEqualTo;

            /// <summary>
            /// Not and LogicalNot share exactly this signature, so the compiler cannot catch one
            /// being assigned or invoked where the other was meant.
            /// </summary>
            public static Func<ObservationValue, ObservationValue> Not;

            public static Func<ObservationValue, ObservationValue, ObservationValue> Different;

            public static Func<ObservationValue, ObservationValue, ObservationValue> LessThanOrEqualTo;

            public static Func<ObservationValue, ObservationValue, ObservationValue> GreaterThanOrEqualTo;

            public static Func<ObservationValue, ObservationValue, ObservationValue> And;

            public static Func<ObservationValue, ObservationValue, ObservationValue> Or;

            public static Func<ObservationValue, ObservationValue, ObservationValue> ExclusiveOr;

            public static Func<ObservationValue, ObservationValue> LogicalNot;

            /// <summary>
            /// Arguments to a Func are evaluated before the call, so both operands arrive already
            /// computed and no short-circuit can skip the right-hand operand through this field;
            /// the same holds for all three arguments of ImmediateIf.
            /// </summary>
            public static Func<ObservationValue, ObservationValue, ObservationValue> ConditionalAnd;

            public static Func<ObservationValue, ObservationValue, ObservationValue> ConditionalOr;

            public static Func<ObservationValue, ObservationValue, ObservationValue, ObservationValue> ImmediateIf;

            public static Func<ObservationValue, ObservationValue, ObservationValue> Power;

            /// <summary>
            /// Fields whose first parameter is IFunctionEvaluationContext receive evaluation state
            /// along with their operands, and the caller must pass that context first, ahead of the
            /// values.
            /// </summary>
            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue, ObservationValue, ObservationValue> UserDefinedList;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue, ObservationValue, ObservationValue> EqualsUserDefinedList;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue, ObservationValue> UserDefinedInsert;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue, ObservationValue> ListToString;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue> ListToSingleLineString;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue> PeriodsPerYear;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue> SeriesPeriodsPerYear;

            /// <summary>
            /// The five ContextConstant fields have identical signatures and are interchangeable by
            /// type, so which behaviour a formula gets depends only on which field the caller
            /// reads.
            /// </summary>
            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue> ContextConstant1;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue> ContextConstant2;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue> ContextConstant3;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue> ContextConstant4;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue> ContextConstant5;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue, ObservationValue> MonthsToYears;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue, ObservationValue> PeriodsPerYearRatio;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue, ObservationValue> MonthlyFraction;

            public static Func<IFunctionEvaluationContext, ObservationValue, ObservationValue, ObservationValue> QuarterlyFraction;

            /// <summary>
            /// FrequencyFraction takes three values but no context, unlike MonthlyFraction and
            /// QuarterlyFraction above, so anything it needs about the evaluation must come through
            /// its operands.
            /// </summary>
            public static Func<ObservationValue, ObservationValue, ObservationValue, ObservationValue> FrequencyFraction;

            public static Func<ObservationValue, ObservationValue, ObservationValue, ObservationValue> MinimumFlags;

            public static Func<ObservationValue, ObservationValue, ObservationValue> MinimumMatches;

            public static Func<ObservationValue, ObservationValue, ObservationValue> MaximumMatches;

            public static Func<ObservationValue, ObservationValue> AnnualSum;

            public static Func<ObservationValue, ObservationValue> QuarterlySum;

            public static Func<ObservationValue, ObservationValue> SeasonalValues;

            public static Func<ObservationValue, ObservationValue> SeasonalAverage;

            public static Func<ObservationValue, ObservationValue> ToCharacter;

            public static Func<ObservationValue, ObservationValue> ToDouble;

            /// <summary>
            /// Vector-based fields take two IObservationValueVector inputs plus an int and return a
            /// single ObservationValue, so each call yields one value rather than a whole vector;
            /// the meaning and valid range of the int are set by the assigned delegate.
            /// </summary>
            public static Func<IObservationValueVector, IObservationValueVector, int, ObservationValue> MatchExact;

            public static Func<IObservationValueVector, IObservationValueVector, int, ObservationValue> MatchGreaterOrEqual;

            public static Func<IObservationValueVector, IObservationValueVector, int, ObservationValue> MatchLessOrEqual;

            public static Func<ObservationValue, ObservationValue> ToInteger;

            public static Func<ObservationValue, ObservationValue> RoundToTwoDecimals;

            public static Func<IObservationValueVector, IObservationValueVector, int, ObservationValue> ExtendValues;

            public static Func<IObservationValueVector, IObservationValueVector, int, ObservationValue> PeriodValue;

            public static Func<ObservationValue, ObservationValue, ObservationValue> KeyOffset;

            public static Func<IObservationValueVector, IObservationValueVector, int, ObservationValue> SpreadValues;

            public static Func<ObservationValue, ObservationValue, ObservationValue> OffsetTimeDelta;

            public static Func<ObservationValue, ObservationValue, ObservationValue> FirstValue;

            /// <summary>
            /// Both weighted-average fields work on a raw double array with two int arguments and
            /// return a plain double rather than an ObservationValue.
            /// </summary>
            public static Func<double[], int, int, double> WeightedAverageOne;

            public static Func<double[], int, int, double> WeightedAverageTwo;

            public static Func<ObservationValue, ObservationValue, ObservationValue> FractionalPart;

            public static Func<ObservationValue, ObservationValue> MaximumKeyPeriod;

            public static Func<ObservationValue, ObservationValue> MinimumKeyPeriod;

            public static Func<IObservationValueVector, IObservationValueVector, int, ObservationValue> LookupIndex;

            /// <summary>
            /// From here down every field takes one operand, except ThreeYearsAverage and
            /// TwoYearsAverage, which take a second ObservationValue.
            /// </summary>
            public static Func<ObservationValue, ObservationValue> SixYearsDecember;

            public static Func<ObservationValue, ObservationValue> SixYearsAverage;

            public static Func<ObservationValue, ObservationValue> FiveYearsDecember;

            public static Func<ObservationValue, ObservationValue> FiveYearsAverage;

            public static Func<ObservationValue, ObservationValue> FourYearsLastMonth;

            public static Func<ObservationValue, ObservationValue> FourYearsAverage;

            public static Func<ObservationValue, ObservationValue, ObservationValue> ThreeYearsAverage;

            public static Func<ObservationValue, ObservationValue> TwoYearsDecember;

            public static Func<ObservationValue, ObservationValue, ObservationValue> TwoYearsAverage;
        }

        #endregion
    }
}

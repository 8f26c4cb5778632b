/*
 * Holds the settings of one scalar operation on a channel: the function to run, a calculation
 * range, a single point in time, a period count, a performance method, a percentile, three flags,
 * and a label and title for the output. Each value property has a matching source property that
 * can hold the key of a document variable. ApplyVariablesGenerated resolves those keys against a
 * variable dictionary and writes the results into a property store. LoadRecordFromStoreGenerated
 * then reads that store back into the instance, using fixed fallbacks for missing entries. ApplyTo
 * copies values and source paths to another operation through an optional filter, and Validate,
 * FunctionDescription and DefaultOperationDescription turn the chosen function into an error
 * message or display text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ZallaRen.AnalyticsProperties.Analyses.Performance;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations
{
    /// <summary>
    /// Implements IPropertyDefault so that Label can draw a default from DefaultLabel while
    /// loading. It also implements the generated apply and load interfaces, which copy, resolve and
    /// restore its properties through the property store.
    /// </summary>
    [ManuscriptGenerator()]
    [CLSCompliant(false)]
    public sealed class ScalarOperation : ChannelIdPropertiesBase, IPropertyDefault, IGeneratedApplyProperties<ScalarOperation>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Selects the branch taken by Validate, FunctionDescription and
        /// DefaultOperationDescription. Its default is ScalarFunction.None, which Validate rejects,
        /// so a new operation, or one loaded from an empty store, is invalid until a function is
        /// set.
        /// </summary>
        [ManuscriptProperty("Operation function", Default = ScalarFunction.None)]
        public ScalarFunction Function
        {
            get => m_function;
            set => UpdateProperty(ref m_function, value);
        }

        /// <summary>
        /// Force, IsAnnualRate and Strict are flags that default to false. In this class they are
        /// only copied, cloned, loaded and resolved from variables; none of the description or
        /// validation code reads them.
        /// </summary>
        [ManuscriptProperty("Force", Default = false)]
        public bool Force
        {
            get => m_force;
            set => UpdateProperty(ref m_force, value);
        }

        [ManuscriptProperty("Annual rate", Default = false)]
        public bool IsAnnualRate
        {
            get => m_isAnnualRate;
            set => UpdateProperty(ref m_isAnnualRate, value);
        }

        [ManuscriptProperty("Strict", Default = false)]
        public bool Strict
        {
            get => m_strict;
            set => UpdateProperty(ref m_strict, value);
        }

        /// <summary>
        /// When the store has no Label entry, loading takes DefaultLabel through IPropertyDefault.
        /// Clone does not carry Label over to the copy, but ApplyTo does.
        /// </summary>
        [ManuscriptProperty("Label")]
        public string? Label
        {
            get => m_label;
            set => UpdateProperty(ref m_label, value);
        }

        /// <summary>
        /// Shown after the function name in DefaultOperationDescription for the percentile family.
        /// For example, 25 gives "Percentile 25". The double becomes text through plain
        /// concatenation, which uses the current culture, so 12.5 can appear as "12,5" under a
        /// comma-decimal culture.
        /// </summary>
        [ManuscriptProperty("Percentile", Default = 50.0)]
        public double Percentile
        {
            get => m_percentile;
            set => UpdateProperty(ref m_percentile, value);
        }

        /// <summary>
        /// Both range bounds start as PointInTime.Empty. When nothing is stored, loading converts
        /// "" through the converter, matching the attribute default. DefaultOperationDescription
        /// shows them for the range, standardize and percentile functions.
        /// </summary>
        [ManuscriptProperty("Start of calculation range", Default = "")]
        public PointInTime CalculationRangeStart
        {
            get => m_calculationRangeStart;
            set => UpdateProperty(ref m_calculationRangeStart, value);
        }

        /// <summary>
        /// Besides closing the range, this bound also closes the span after Date in the
        /// PerformanceSpecificDate and RateOfChangeSince descriptions.
        /// </summary>
        [ManuscriptProperty("End of calculation range", Default = "")]
        public PointInTime CalculationRangeEnd
        {
            get => m_calculationRangeEnd;
            set => UpdateProperty(ref m_calculationRangeEnd, value);
        }

        /// <summary>
        /// The single point shown for the to-date, since-date, ValueAt, PercentageProportion and
        /// StandardizeAt descriptions.
        /// </summary>
        [ManuscriptProperty("The point in time", Default = "")]
        public PointInTime Date
        {
            get => m_date;
            set => UpdateProperty(ref m_date, value);
        }

        /// <summary>
        /// Validate requires 1 or more only for the four "back" performance functions and
        /// NthLastValue. Other functions accept any value, including 0 and negatives, and loading
        /// does not range-check it.
        /// </summary>
        [ManuscriptProperty("Periods back", Default = 1)]
        public int Periods
        {
            get => m_periods;
            set => UpdateProperty(ref m_periods, value);
        }

        /// <summary>
        /// Only its short suffix from GetMethodSuffix appears in descriptions. The default,
        /// Percentage, gives "%".
        /// </summary>
        [ManuscriptProperty("Performance calculation method", Default = PerformanceMethod.Percentage)]
        public PerformanceMethod Method
        {
            get => m_method;
            set => UpdateProperty(ref m_method, value);
        }

        /// <summary>
        /// CustomTitle and Index are auto-properties whose setters do not call UpdateProperty,
        /// unlike the properties backed by m_ fields.
        /// </summary>
        [ManuscriptProperty("Custom title used for output of this operation")]
        public string? CustomTitle
        {
            get;
            set;
        }

        /// <summary>
        /// A new ScalarOperation starts with Index 0, and Clone does not set it, so a clone always
        /// has Index 0 whatever the original held.
        /// </summary>
        [ManuscriptProperty("Relative storage index among all operations")]
        public int Index { get; set; }

        /// <summary>
        /// Maps each listed function to a fixed English label; None and any unlisted value give
        /// "Unknown". DefaultOperationDescription starts every text it builds with this label.
        /// </summary>
        public string FunctionDescription =>
			   Function switch
			   {
				   ScalarFunction.Close                       => "Close",
				   ScalarFunction.High                        => "High",
				   ScalarFunction.Low                         => "Low",
				   ScalarFunction.Mean                        => "Mean",
				   ScalarFunction.Median                      => "Median",
				   ScalarFunction.Open                        => "Open",
				   ScalarFunction.Last                        => "Last",
				   ScalarFunction.PerformanceYearToDate       => "Year to date",
				   ScalarFunction.PerformanceQuarterToDate    => "Quarter to date",
				   ScalarFunction.PerformanceMonthToDate      => "Month to date",
				   ScalarFunction.PerformanceWeekToDate       => "Week to date",
				   ScalarFunction.PerformanceSpecificDate     => "Performance since",
				   ScalarFunction.PerformanceYearBack         => "Years back",
				   ScalarFunction.PerformanceQuartersBack     => "Quarters back",
				   ScalarFunction.PerformanceMonthsBack       => "Months back",
				   ScalarFunction.PerformanceWeeksBack        => "Weeks back",
				   ScalarFunction.StandardDeviation           => "Standard deviation",
				   ScalarFunction.ValueAt                     => "Value at",
				   ScalarFunction.NthLastValue                => "Nth last value",
				   ScalarFunction.Percentile                  => "Percentile",
				   ScalarFunction.LowerPercentileMean         => "Lower tail mean",
				   ScalarFunction.UpperPercentileMean         => "Upper tail mean",
				   ScalarFunction.TrimPercentileMean          => "Trimmed mean",
				   ScalarFunction.Standardize                 => "Standardize",
				   ScalarFunction.StandardizeAt               => "Standardize at",
				   ScalarFunction.RateOfChangeSince           => "Rate of change since",
				   ScalarFunction.PercentageProportion        => "Percentage",
				   ScalarFunction.LastCommon                  => "Last common",
				   ScalarFunction.LastNonForecast             => "Last non-forecast",
				   _                                          => "Unknown"
			   };

		/// <summary>
		/// Builds a new operation with a fresh channel id from Manuscript.CreateChannelId instead
		/// of reusing this one. It copies the function, range bounds, date, periods, method,
		/// percentile and the three flags, each with its source path. Label, CustomTitle, Index,
		/// DefaultLabel and their source paths stay at the new object's initial values.
		/// </summary>
		public ScalarOperation Clone()
		{
			return new ScalarOperation
				   {
					   ChannelId                  = Manuscript.CreateChannelId(),
					   Function                   = Function,
					   FunctionSource             = FunctionSource,
					   CalculationRangeStart      = CalculationRangeStart,
					   CalculationRangeStartSource = CalculationRangeStartSource,
					   CalculationRangeEnd        = CalculationRangeEnd,
					   CalculationRangeEndSource  = CalculationRangeEndSource,
					   Date                       = Date,
					   DateSource                 = DateSource,
					   Periods                    = Periods,
					   PeriodsSource              = PeriodsSource,
					   Method                     = Method,
					   MethodSource               = MethodSource,
					   Percentile                 = Percentile,
					   PercentileSource           = PercentileSource,
					   Force                      = Force,
					   ForceSource                = ForceSource,
					   IsAnnualRate                = IsAnnualRate,
					   IsAnnualRateSource          = IsAnnualRateSource,
					   Strict                     = Strict,
					   StrictSource               = StrictSource
				   };
		}

		/// <summary>
		/// Returns null when the settings are usable and an error message otherwise; MaybeNull
		/// marks the possible null for callers. Apart from the function itself, the only setting
		/// checked is Periods. For example, PerformanceMonthsBack with Periods 0 returns "Periods
		/// must be set to 1 or higher", while Mean with Periods 0 returns null.
		/// </summary>
		[return: MaybeNull]
		public string Validate()
		{
			// The final arm catches values not listed, such as an integer cast into
			// ScalarFunction, and puts the value into the message.
			return Function switch
			{
				ScalarFunction.None => "None is not a valid operation in a scalar calculation",

				ScalarFunction.PerformanceYearBack or ScalarFunction.PerformanceQuartersBack or ScalarFunction.PerformanceMonthsBack or ScalarFunction.PerformanceWeeksBack or ScalarFunction.NthLastValue => Periods >= 1 ? null : "Periods must be set to 1 or higher",

				ScalarFunction.Close or ScalarFunction.High or ScalarFunction.Low or ScalarFunction.Mean or ScalarFunction.Median or ScalarFunction.Open => null,

				ScalarFunction.PerformanceYearToDate or ScalarFunction.PerformanceQuarterToDate or ScalarFunction.PerformanceMonthToDate or ScalarFunction.PerformanceWeekToDate or ScalarFunction.PerformanceSpecificDate => null,

				ScalarFunction.StandardDeviation => null,

				ScalarFunction.ValueAt => null,

				ScalarFunction.Last => null,

				ScalarFunction.Percentile or ScalarFunction.UpperPercentileMean or ScalarFunction.LowerPercentileMean => null,

				ScalarFunction.RateOfChangeSince    => null,
				ScalarFunction.PercentageProportion => null,
				ScalarFunction.LastCommon           => null,
				ScalarFunction.LastNonForecast      => null,
				ScalarFunction.TrimPercentileMean   => null,
				ScalarFunction.Standardize          => null,
				ScalarFunction.StandardizeAt        => null,

				_ => "Unknown function: " + Function
			};
		}

		/// <summary>
		/// Builds display text from FunctionDescription plus whichever settings the current
		/// function uses. Points in time are turned into text with the current culture, then joined
		/// through invariant-culture formats. A null point and one whose text form is empty both
		/// count as unset. None and any unlisted function give an empty string.
		/// </summary>
		public string DefaultOperationDescription
		{
			get
			{
				switch (Function)
				{
					// For these functions, with both bounds set as A and B, Mean gives "Mean A -
					// B". With neither bound set, the result is just "Mean".
					case ScalarFunction.Close:
					case ScalarFunction.High:
					case ScalarFunction.Low:
					case ScalarFunction.Mean:
					case ScalarFunction.Median:
					case ScalarFunction.Open:
					case ScalarFunction.StandardDeviation:
					case ScalarFunction.Standardize:
					{
						var start = CalculationRangeStart != null ? CalculationRangeStart.ToString(CultureInfo.CurrentCulture) : string.Empty;
						var end   = CalculationRangeEnd != null ? CalculationRangeEnd.ToString(CultureInfo.CurrentCulture) : string.Empty;

						if (!string.IsNullOrEmpty(start) && !string.IsNullOrEmpty(end))
							return string.Format(CultureInfo.InvariantCulture, "{0} {1} - {2}", FunctionDescription, start, end);

						if (string.IsNullOrEmpty(start) && string.IsNullOrEmpty(end))
							return FunctionDescription;

						// Exactly one bound is set here, so the empty one adds nothing. A start of
						// A alone gives "Mean A", an end of B alone gives "Mean B", and the two
						// cases cannot be told apart in the text.
						return string.Format(CultureInfo.InvariantCulture, "{0} {1}{2}", FunctionDescription, start, end);
					}

					// Tries three forms in turn: full range plus date ("Standardize at A - B, D"),
					// then range only ("Standardize at A - B"), then date only ("Standardize at
					// D"). A lone start or a lone end with no date is dropped, leaving
					// "Standardize at".
					case ScalarFunction.StandardizeAt:
					{
						var start = CalculationRangeStart != null ? CalculationRangeStart.ToString(CultureInfo.CurrentCulture) : string.Empty;
						var end   = CalculationRangeEnd != null ? CalculationRangeEnd.ToString(CultureInfo.CurrentCulture) : string.Empty;
						var date  = Date != null ? Date.ToString(CultureInfo.CurrentCulture) : string.Empty;

						if (!string.IsNullOrEmpty(start) && !string.IsNullOrEmpty(end) && !string.IsNullOrEmpty(date))
							return string.Format(CultureInfo.InvariantCulture, "{0} {1} - {2}, {3}", FunctionDescription, start, end, date);

						if (!string.IsNullOrEmpty(start) && !string.IsNullOrEmpty(end))
							return string.Format(CultureInfo.InvariantCulture, "{0} {1} - {2}", FunctionDescription, start, end);

						if (!string.IsNullOrEmpty(date))
							return string.Format(CultureInfo.InvariantCulture, "{0} {1}", FunctionDescription, date);

						return FunctionDescription;
					}

					// The percentile value is always shown, and the start adds ", A". The end
					// appears only when a start is also set. Percentile 90 with A and B gives
					// "Percentile 90, A - B", while an end of B alone gives just "Percentile 90".
					case ScalarFunction.Percentile:
					case ScalarFunction.UpperPercentileMean:
					case ScalarFunction.LowerPercentileMean:
					case ScalarFunction.TrimPercentileMean:
					{
						var start = CalculationRangeStart != null ? CalculationRangeStart.ToString(CultureInfo.CurrentCulture) : string.Empty;
						var end   = CalculationRangeEnd != null ? CalculationRangeEnd.ToString(CultureInfo.CurrentCulture) : string.Empty;

						if (!string.IsNullOrEmpty(start))
						{
							if (!string.IsNullOrEmpty(end))
								return FunctionDescription + " " + Percentile + ", " + start + " - " + end;

							return FunctionDescription + " " + Percentile + ", " + start;
						}

						return FunctionDescription + " " + Percentile;
					}

					// These functions take no range, date or period, so only the label is
					// returned.
					case ScalarFunction.Last:
					case ScalarFunction.LastCommon:
					case ScalarFunction.LastNonForecast:
						return FunctionDescription;

					// Date D opens the span and the range end B closes it. With the Percentage
					// method, this gives "Performance since %, D - B" or "Performance since %, D".
					// Without a date the end is ignored, giving "Performance since %".
					case ScalarFunction.PerformanceSpecificDate:
					case ScalarFunction.RateOfChangeSince:
					{
						var date = Date != null ? Date.ToString(CultureInfo.CurrentCulture) : string.Empty;
						var end  = CalculationRangeEnd != null ? CalculationRangeEnd.ToString(CultureInfo.CurrentCulture) : string.Empty;

						if (!string.IsNullOrEmpty(date))
						{
							if (!string.IsNullOrEmpty(end))
								return string.Format(CultureInfo.InvariantCulture, "{0} {1}, {2} - {3}", FunctionDescription, GetMethodSuffix(Method), date, end);

							return string.Format(CultureInfo.InvariantCulture, "{0} {1}, {2}", FunctionDescription, GetMethodSuffix(Method), date);
						}

						return string.Format(CultureInfo.InvariantCulture, "{0} {1}", FunctionDescription, GetMethodSuffix(Method));
					}

					// Only the method suffix and an optional date are shown. For example, "Year to
					// date %, D", or "Year to date %" when no date is set.
					case ScalarFunction.PerformanceYearToDate:
					case ScalarFunction.PerformanceQuarterToDate:
					case ScalarFunction.PerformanceMonthToDate:
					case ScalarFunction.PerformanceWeekToDate:
					{
						var date = Date != null ? Date.ToString(CultureInfo.CurrentCulture) : string.Empty;

						if (!string.IsNullOrEmpty(date))
							return string.Format(CultureInfo.InvariantCulture, "{0} {1}, {2}", FunctionDescription, GetMethodSuffix(Method), date);

						return string.Format(CultureInfo.InvariantCulture, "{0} {1}", FunctionDescription, GetMethodSuffix(Method));
					}

					// Periods is always shown. With the Logarithmic method and Periods 3,
					// PerformanceMonthsBack gives "Months back log, 3".
					case ScalarFunction.PerformanceYearBack:
					case ScalarFunction.PerformanceQuartersBack:
					case ScalarFunction.PerformanceMonthsBack:
					case ScalarFunction.PerformanceWeeksBack:
						return string.Format(CultureInfo.InvariantCulture, "{0} {1}, {2}", FunctionDescription, GetMethodSuffix(Method), Periods);

					// Gives "Value at D" when a date is set, otherwise just the label.
					case ScalarFunction.ValueAt:
					case ScalarFunction.PercentageProportion:
					{
						var date = Date != null ? Date.ToString(CultureInfo.CurrentCulture) : string.Empty;

						if (!string.IsNullOrEmpty(date))
							return string.Format(CultureInfo.InvariantCulture, "{0} {1}", FunctionDescription, date);

						return FunctionDescription;
					}

					// Periods 2 gives "Nth last value, 2". The number is shown as stored, even
					// when Validate would reject it.
					case ScalarFunction.NthLastValue:
						return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", FunctionDescription, Periods);

					default:
						return string.Empty;
				}
			}
		}

		/// <summary>
		/// Not marked as a ManuscriptProperty. It supplies the value loading gives Label when the
		/// store holds none. Neither ApplyTo nor Clone copies it.
		/// </summary>
		public string? DefaultLabel
		{
			get => m_defaultLabel;
			set => UpdateProperty(ref m_defaultLabel, value);
		}

		/// <summary>
		/// A one-line summary formatted with the invariant culture; enum values appear by name. For
		/// example: "Mean Range: ..., Date: ..., Periods: 1, Method: Percentage".
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} Range: {1} - {2}, Date: {3}, Periods: {4}, Method: {5}", Function, CalculationRangeStart, CalculationRangeEnd, Date, Periods, Method);
		}

		/// <summary>
		/// Only "Label" has a default. The == comparison is ordinal and case-sensitive, so "label"
		/// gets no default. Because of this, loading gives every other value property its fixed
		/// fallback.
		/// </summary>
		bool IPropertyDefault.HasDefaultValue(string propertyName)
		{
			return propertyName == "Label";
		}

		/// <summary>
		/// Returns DefaultLabel for "Label" and throws ArgumentOutOfRangeException for any other
		/// name, so callers must check HasDefaultValue first, as the load code does. The
		/// null-forgiving operator lets a null DefaultLabel through, and the load code then sets
		/// Label to null.
		/// </summary>
		object IPropertyDefault.GetDefaultValue(string propertyName)
		{
			if (propertyName == "Label")
				return DefaultLabel!;

			throw new ArgumentOutOfRangeException(nameof(propertyName));
		}

		/// <summary>
		/// Gives a short tag per method. An unlisted method gives an empty string, which leaves a
		/// trailing space in formats such as "{0} {1}", for example "Year to date ".
		/// </summary>
		internal static string GetMethodSuffix(PerformanceMethod method)
		{
			return method switch
			{
				PerformanceMethod.Value       => "val",
				PerformanceMethod.Percentage  => "%",
				PerformanceMethod.Logarithmic => "log",
				_                             => string.Empty
			};
		}

		/// <summary>
		/// These initial values match the ManuscriptProperty defaults and the load fallbacks: false
		/// flags, the Percentage method, 1 period, the 50th percentile and empty points in time.
		/// </summary>
		private ScalarFunction m_function;
		private string?      m_label;
		private bool         m_force;
		private bool         m_isAnnualRate;
		private bool         m_strict;
		private string?      m_defaultLabel;
		private PointInTime  m_calculationRangeStart = PointInTime.Empty;
		private PointInTime  m_calculationRangeEnd = PointInTime.Empty;
		private PointInTime  m_date = PointInTime.Empty;
		private PerformanceMethod m_method = PerformanceMethod.Percentage;
		private int          m_periods = 1;
		private double       m_percentile = 50.0;

		#region Generated code...

		/// <summary>
		/// The language runs this once, before the type is first used. It registers the variable
		/// resolver for ScalarOperation with ManuscriptUtilities.
		/// </summary>
		static ScalarOperation()
		{
			ManuscriptUtilities.RegisterApplyVariables<ScalarOperation>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Casts the target to ScalarOperation. Any other type throws InvalidCastException. A null
		/// target passes the cast and is then rejected by ApplyTo with ArgumentNullException.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
		{
			ApplyTo((ScalarOperation)target, recordFactory, filter);
		}

		/// <summary>
		/// Copies each value property and then each source path to the target, one at a time. A
		/// null filter copies all of them. Otherwise the filter is called with this object and the
		/// property name, and only approved names are copied. The channel id and DefaultLabel are
		/// never copied.
		/// </summary>
		public void ApplyTo(ScalarOperation target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
		{
			if (target is null)
				throw new ArgumentNullException(nameof(target));

			// Each copy goes through the target's setter, so it follows that property's normal set
			// logic rather than writing the backing field.
			if (filter is null || filter(this, "Function"))
				target.Function = Function;

			if (filter is null || filter(this, "Force"))
				target.Force = Force;

			if (filter is null || filter(this, "IsAnnualRate"))
				target.IsAnnualRate = IsAnnualRate;

			if (filter is null || filter(this, "Strict"))
				target.Strict = Strict;

			if (filter is null || filter(this, "Label"))
				target.Label = Label;

			if (filter is null || filter(this, "Percentile"))
				target.Percentile = Percentile;

			if (filter is null || filter(this, "CalculationRangeStart"))
				target.CalculationRangeStart = CalculationRangeStart;

			if (filter is null || filter(this, "CalculationRangeEnd"))
				target.CalculationRangeEnd = CalculationRangeEnd;

			if (filter is null || filter(this, "Date"))
				target.Date = Date;

			if (filter is null || filter(this, "Periods"))
				target.Periods = Periods;

			if (filter is null || filter(this, "Method"))
				target.Method = Method;

			if (filter is null || filter(this, "CustomTitle"))
				target.CustomTitle = CustomTitle;

			if (filter is null || filter(this, "Index"))
				target.Index = Index;

			// Source paths are filtered separately from their values. A filter that approves
			// "Periods" but not "PeriodsSource" copies the number and leaves the target's own
			// source path in place.
			if (filter is null || filter(this, "FunctionSource"))
				target.FunctionSource = FunctionSource;

			if (filter is null || filter(this, "ForceSource"))
				target.ForceSource = ForceSource;

			if (filter is null || filter(this, "IsAnnualRateSource"))
				target.IsAnnualRateSource = IsAnnualRateSource;

			if (filter is null || filter(this, "StrictSource"))
				target.StrictSource = StrictSource;

			if (filter is null || filter(this, "LabelSource"))
				target.LabelSource = LabelSource;

			if (filter is null || filter(this, "PercentileSource"))
				target.PercentileSource = PercentileSource;

			if (filter is null || filter(this, "CalculationRangeStartSource"))
				target.CalculationRangeStartSource = CalculationRangeStartSource;

			if (filter is null || filter(this, "CalculationRangeEndSource"))
				target.CalculationRangeEndSource = CalculationRangeEndSource;

			if (filter is null || filter(this, "DateSource"))
				target.DateSource = DateSource;

			if (filter is null || filter(this, "PeriodsSource"))
				target.PeriodsSource = PeriodsSource;

			if (filter is null || filter(this, "MethodSource"))
				target.MethodSource = MethodSource;

			if (filter is null || filter(this, "CustomTitleSource"))
				target.CustomTitleSource = CustomTitleSource;

			if (filter is null || filter(this, "IndexSource"))
				target.IndexSource = IndexSource;
		}

		/// <summary>
		/// Works on a property store, not on an instance. For each property whose "...Source" entry
		/// starts with the literal prefix Variable\, it looks up the whole key in the variables,
		/// takes a value of the property's type from that variable, converts it if needed, and
		/// stores it under the property name. A key with the prefix but missing from the dictionary
		/// is set to null in the store. A key without the prefix is left alone. Values written here
		/// reach an instance only when LoadRecordFromStore reads the store.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			// read from any set source paths...

			{
				// Every block below follows this pattern, changing only the property name and
				// type. Missing source entries read as null, so properties with no variable
				// binding are skipped.
				var __sourceKey = __store.GetProperty<string?>("FunctionSource", null);

				// The comparison is ordinal, so the prefix must match exactly, including case and
				// the single backslash that the escaped literal stands for.
				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					// The dictionary is searched with the full key, prefix included, so a source
					// path of Variable\X looks up "Variable\X", not "X".
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("FunctionSource", null);
					}
					else
					{
						// The variable is asked for a value of the target type, with default as
						// the fallback. Only a non-null result replaces the stored property.
						var __value = __variable.ValueFromField(typeof(ScalarFunction), default);

						if (__value is not null)
						{
							// A value that already has the target type is stored as it is;
							// anything else goes through the converter before it is stored.
							if (__value is not ScalarFunction)
								__value = __converter.ChangeType(typeof(ScalarFunction), __value);

							__store.StoreProperty("Function", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("ForceSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("ForceSource", null);
					}
					else
					{
						var __value = __variable.ValueFromField(typeof(bool), default);

						if (__value is not null)
						{
							if (__value is not bool)
								__value = __converter.ChangeType(typeof(bool), __value);

							__store.StoreProperty("Force", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("IsAnnualRateSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("IsAnnualRateSource", null);
					}
					else
					{
						var __value = __variable.ValueFromField(typeof(bool), default);

						if (__value is not null)
						{
							if (__value is not bool)
								__value = __converter.ChangeType(typeof(bool), __value);

							__store.StoreProperty("IsAnnualRate", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("StrictSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("StrictSource", null);
					}
					else
					{
						var __value = __variable.ValueFromField(typeof(bool), default);

						if (__value is not null)
						{
							if (__value is not bool)
								__value = __converter.ChangeType(typeof(bool), __value);

							__store.StoreProperty("Strict", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("LabelSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("LabelSource", null);
					}
					else
					{
						// Label takes part in variable resolution even though DefaultLabel also
						// supplies it. A resolved value written here is later found in the store
						// and wins over the default during loading.
						var __value = __variable.ValueFromField(typeof(string), default);

						if (__value is not null)
						{
							if (__value is not string)
								__value = __converter.ChangeType(typeof(string), __value);

							__store.StoreProperty("Label", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("PercentileSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("PercentileSource", null);
					}
					else
					{
						// A resolved percentile is stored without any range check, so values
						// outside 0 to 100 pass through to the property unchanged.
						var __value = __variable.ValueFromField(typeof(double), default);

						if (__value is not null)
						{
							if (__value is not double)
								__value = __converter.ChangeType(typeof(double), __value);

							__store.StoreProperty("Percentile", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("CalculationRangeStartSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("CalculationRangeStartSource", null);
					}
					else
					{
						var __value = __variable.ValueFromField(typeof(PointInTime), default);

						if (__value is not null)
						{
							if (__value is not PointInTime)
								__value = __converter.ChangeType(typeof(PointInTime), __value);

							__store.StoreProperty("CalculationRangeStart", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("CalculationRangeEndSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("CalculationRangeEndSource", null);
					}
					else
					{
						var __value = __variable.ValueFromField(typeof(PointInTime), default);

						if (__value is not null)
						{
							if (__value is not PointInTime)
								__value = __converter.ChangeType(typeof(PointInTime), __value);

							__store.StoreProperty("CalculationRangeEnd", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("DateSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("DateSource", null);
					}
					else
					{
						var __value = __variable.ValueFromField(typeof(PointInTime), default);

						if (__value is not null)
						{
							if (__value is not PointInTime)
								__value = __converter.ChangeType(typeof(PointInTime), __value);

							__store.StoreProperty("Date", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("PeriodsSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("PeriodsSource", null);
					}
					else
					{
						// Periods resolved from a variable is not range-checked either. A resolved
						// 0 is only caught later by Validate for the functions that need a period
						// count.
						var __value = __variable.ValueFromField(typeof(int), default);

						if (__value is not null)
						{
							if (__value is not int)
								__value = __converter.ChangeType(typeof(int), __value);

							__store.StoreProperty("Periods", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("MethodSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("MethodSource", null);
					}
					else
					{
						// The enum type is named through the Performance namespace, the same type
						// as the Method property.
						var __value = __variable.ValueFromField(typeof(Performance.PerformanceMethod), default);

						if (__value is not null)
						{
							if (__value is not Performance.PerformanceMethod)
								__value = __converter.ChangeType(typeof(Performance.PerformanceMethod), __value);

							__store.StoreProperty("Method", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("CustomTitleSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("CustomTitleSource", null);
					}
					else
					{
						var __value = __variable.ValueFromField(typeof(string), default);

						if (__value is not null)
						{
							if (__value is not string)
								__value = __converter.ChangeType(typeof(string), __value);

							__store.StoreProperty("CustomTitle", __value);
						}
					}
				}
			}

			// read from any set source paths...

			{
				var __sourceKey = __store.GetProperty<string?>("IndexSource", null);

				if (__sourceKey is not null && __sourceKey.StartsWith("Variable\\", StringComparison.Ordinal))
				{
					if (!__variables.TryGetValue(__sourceKey, out var __variable))
					{
						// Remove invalid source key...

						__store.StoreProperty("IndexSource", null);
					}
					else
					{
						var __value = __variable.ValueFromField(typeof(int), default);

						if (__value is not null)
						{
							if (__value is not int)
								__value = __converter.ChangeType(typeof(int), __value);

							__store.StoreProperty("Index", __value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Entry point for the generated load interface, delegating to the private routine below.
		/// </summary>
		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>
		/// For each property, a stored non-null value is used directly when it already has the
		/// property's type, and converted otherwise. With nothing stored, an IPropertyDefault value
		/// is used when one exists, else a fixed fallback. Since only "Label" has a default, every
		/// other value property gets its fallback. Source paths skip the default step and become
		/// null when absent. Every property is assigned, so earlier values are always replaced.
		/// </summary>
		private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// Function

			{
				var __obj = __store.GetPropertyObject("Function");

				if (__obj is not null)
				{
					// An object of the right type is used directly. Anything else, such as a
					// stored number or text, goes through ChangeType on the converter.
					if (__obj is ScalarFunction __function)
						Function = __function;
					else
						Function = __converter.ChangeType<ScalarFunction>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Function)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(Function));

					if (__obj2 is ScalarFunction __function)
						Function = __function;
					else
					if (__obj2 is not null)
						Function = __converter.ChangeType<ScalarFunction>(__obj2);
				}
				else
				{
					// An empty store gives None, which Validate reports as invalid.
					Function = ScalarFunction.None;
				}
			}

			// Force

			{
				var __obj = __store.GetPropertyObject("Force");

				if (__obj is not null)
				{
					if (__obj is bool __force)
						Force = __force;
					else
						Force = __converter.ChangeType<bool>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Force)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(Force));

					if (__obj2 is bool __force)
						Force = __force;
					else
					if (__obj2 is not null)
						Force = __converter.ChangeType<bool>(__obj2);
				}
				else
				{
					Force = false;
				}
			}

			// IsAnnualRate

			{
				var __obj = __store.GetPropertyObject("IsAnnualRate");

				if (__obj is not null)
				{
					if (__obj is bool __isAnnualRate)
						IsAnnualRate = __isAnnualRate;
					else
						IsAnnualRate = __converter.ChangeType<bool>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(IsAnnualRate)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(IsAnnualRate));

					if (__obj2 is bool __isAnnualRate)
						IsAnnualRate = __isAnnualRate;
					else
					if (__obj2 is not null)
						IsAnnualRate = __converter.ChangeType<bool>(__obj2);
				}
				else
				{
					IsAnnualRate = false;
				}
			}

			// Strict

			{
				var __obj = __store.GetPropertyObject("Strict");

				if (__obj is not null)
				{
					if (__obj is bool __strict)
						Strict = __strict;
					else
						Strict = __converter.ChangeType<bool>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Strict)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(Strict));

					if (__obj2 is bool __strict)
						Strict = __strict;
					else
					if (__obj2 is not null)
						Strict = __converter.ChangeType<bool>(__obj2);
				}
				else
				{
					Strict = false;
				}
			}

			// Label

			{
				// Label is the one property where the default branch applies: with no stored
				// Label, DefaultLabel is used, and a null DefaultLabel sets Label to null.
				var __obj = __store.GetPropertyObject("Label");

				if (__obj is not null)
				{
					if (__obj is string __label)
						Label = __label;
					else
						Label = __converter.ChangeType<string?>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Label)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(Label));

					if (__obj2 is string __label)
						Label = __label;
					else
					if (__obj2 is not null)
						Label = __converter.ChangeType<string?>(__obj2);
					else
						Label = null;
				}
				else
				{
					Label = null;
				}
			}

			// Percentile

			{
				// With nothing stored, Percentile falls back to 50.0, the same value as its field
				// initializer and attribute default.
				var __obj = __store.GetPropertyObject("Percentile");

				if (__obj is not null)
				{
					if (__obj is double __percentile)
						Percentile = __percentile;
					else
						Percentile = __converter.ChangeType<double>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Percentile)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(Percentile));

					if (__obj2 is double __percentile)
						Percentile = __percentile;
					else
					if (__obj2 is not null)
						Percentile = __converter.ChangeType<double>(__obj2);
				}
				else
				{
					Percentile = 50.0;
				}
			}

			// CalculationRangeStart

			{
				var __obj = __store.GetPropertyObject("CalculationRangeStart");

				if (__obj is not null)
				{
					if (__obj is PointInTime __calculationRangeStart)
						CalculationRangeStart = __calculationRangeStart;
					else
						CalculationRangeStart = __converter.ChangeType<PointInTime>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(CalculationRangeStart)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(CalculationRangeStart));

					if (__obj2 is PointInTime __calculationRangeStart)
						CalculationRangeStart = __calculationRangeStart;
					else
					if (__obj2 is not null)
						CalculationRangeStart = __converter.ChangeType<PointInTime>(__obj2);
					else
						CalculationRangeStart = null!;
				}
				else
				{
					// With nothing stored, the bound becomes whatever the converter makes of "",
					// matching the attribute default, rather than a direct PointInTime.Empty.
					CalculationRangeStart = __converter.ChangeType<PointInTime>("");
				}
			}

			// CalculationRangeEnd

			{
				var __obj = __store.GetPropertyObject("CalculationRangeEnd");

				if (__obj is not null)
				{
					if (__obj is PointInTime __calculationRangeEnd)
						CalculationRangeEnd = __calculationRangeEnd;
					else
						CalculationRangeEnd = __converter.ChangeType<PointInTime>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(CalculationRangeEnd)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(CalculationRangeEnd));

					if (__obj2 is PointInTime __calculationRangeEnd)
						CalculationRangeEnd = __calculationRangeEnd;
					else
					if (__obj2 is not null)
						CalculationRangeEnd = __converter.ChangeType<PointInTime>(__obj2);
					else
						CalculationRangeEnd = null!;
				}
				else
				{
					CalculationRangeEnd = __converter.ChangeType<PointInTime>("");
				}
			}

			// Date

			{
				var __obj = __store.GetPropertyObject("Date");

				if (__obj is not null)
				{
					if (__obj is PointInTime __date)
						Date = __date;
					else
						Date = __converter.ChangeType<PointInTime>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Date)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(Date));

					if (__obj2 is PointInTime __date)
						Date = __date;
					else
					if (__obj2 is not null)
						Date = __converter.ChangeType<PointInTime>(__obj2);
					else
						Date = null!;
				}
				else
				{
					Date = __converter.ChangeType<PointInTime>("");
				}
			}

			// Periods

			{
				// Stored values are taken as they are, so a stored 0 or negative loads unchanged.
				var __obj = __store.GetPropertyObject("Periods");

				if (__obj is not null)
				{
					if (__obj is int __periods)
						Periods = __periods;
					else
						Periods = __converter.ChangeType<int>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Periods)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(Periods));

					if (__obj2 is int __periods)
						Periods = __periods;
					else
					if (__obj2 is not null)
						Periods = __converter.ChangeType<int>(__obj2);
				}
				else
				{
					Periods = 1;
				}
			}

			// Method

			{
				// With nothing stored, Method falls back to Percentage, matching its field
				// initializer.
				var __obj = __store.GetPropertyObject("Method");

				if (__obj is not null)
				{
					if (__obj is Performance.PerformanceMethod __method)
						Method = __method;
					else
						Method = __converter.ChangeType<Performance.PerformanceMethod>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Method)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(Method));

					if (__obj2 is Performance.PerformanceMethod __method)
						Method = __method;
					else
					if (__obj2 is not null)
						Method = __converter.ChangeType<Performance.PerformanceMethod>(__obj2);
				}
				else
				{
					Method = Performance.PerformanceMethod.Percentage;
				}
			}

			// CustomTitle

			{
				var __obj = __store.GetPropertyObject("CustomTitle");

				if (__obj is not null)
				{
					if (__obj is string __customTitle)
						CustomTitle = __customTitle;
					else
						CustomTitle = __converter.ChangeType<string?>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(CustomTitle)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(CustomTitle));

					if (__obj2 is string __customTitle)
						CustomTitle = __customTitle;
					else
					if (__obj2 is not null)
						CustomTitle = __converter.ChangeType<string?>(__obj2);
					else
						CustomTitle = null;
				}
				else
				{
					CustomTitle = null;
				}
			}

			// Index

			{
				var __obj = __store.GetPropertyObject("Index");

				if (__obj is not null)
				{
					if (__obj is int __index)
						Index = __index;
					else
						Index = __converter.ChangeType<int>(__obj);
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue(nameof(Index)))
				{
					var __obj2 = __default.GetDefaultValue(nameof(Index));

					if (__obj2 is int __index)
						Index = __index;
					else
					if (__obj2 is not null)
						Index = __converter.ChangeType<int>(__obj2);
				}
				else
				{
					// Index has no fixed fallback value. The converter creates an int instance,
					// and the unboxing cast requires that result to be a boxed int.
					Index = (int)__converter.CreateType(typeof(int));
				}
			}

			// FunctionSource

			{
				// Source paths have no default step, so a missing entry always clears the path to
				// null, meaning no variable is bound.
				var __obj = __store.GetPropertyObject("FunctionSource");

				if (__obj is not null)
				{
					if (__obj is string __functionSource)
						FunctionSource = __functionSource;
					else
						FunctionSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					FunctionSource = null;
				}
			}

			// ForceSource

			{
				var __obj = __store.GetPropertyObject("ForceSource");

				if (__obj is not null)
				{
					if (__obj is string __forceSource)
						ForceSource = __forceSource;
					else
						ForceSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					ForceSource = null;
				}
			}

			// IsAnnualRateSource

			{
				var __obj = __store.GetPropertyObject("IsAnnualRateSource");

				if (__obj is not null)
				{
					if (__obj is string __isAnnualRateSource)
						IsAnnualRateSource = __isAnnualRateSource;
					else
						IsAnnualRateSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					IsAnnualRateSource = null;
				}
			}

			// StrictSource

			{
				var __obj = __store.GetPropertyObject("StrictSource");

				if (__obj is not null)
				{
					if (__obj is string __strictSource)
						StrictSource = __strictSource;
					else
						StrictSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					StrictSource = null;
				}
			}

			// LabelSource

			{
				var __obj = __store.GetPropertyObject("LabelSource");

				if (__obj is not null)
				{
					if (__obj is string __labelSource)
						LabelSource = __labelSource;
					else
						LabelSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					LabelSource = null;
				}
			}

			// PercentileSource

			{
				var __obj = __store.GetPropertyObject("PercentileSource");

				if (__obj is not null)
				{
					if (__obj is string __percentileSource)
						PercentileSource = __percentileSource;
					else
						PercentileSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					PercentileSource = null;
				}
			}

			// CalculationRangeStartSource

			{
				var __obj = __store.GetPropertyObject("CalculationRangeStartSource");

				if (__obj is not null)
				{
					if (__obj is string __calculationRangeStartSource)
						CalculationRangeStartSource = __calculationRangeStartSource;
					else
						CalculationRangeStartSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					CalculationRangeStartSource = null;
				}
			}

			// CalculationRangeEndSource

			{
				var __obj = __store.GetPropertyObject("CalculationRangeEndSource");

				if (__obj is not null)
				{
					if (__obj is string __calculationRangeEndSource)
						CalculationRangeEndSource = __calculationRangeEndSource;
					else
						CalculationRangeEndSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					CalculationRangeEndSource = null;
				}
			}

			// DateSource

			{
				var __obj = __store.GetPropertyObject("DateSource");

				if (__obj is not null)
				{
					if (__obj is string __dateSource)
						DateSource = __dateSource;
					else
						DateSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					DateSource = null;
				}
			}

			// PeriodsSource

			{
				var __obj = __store.GetPropertyObject("PeriodsSource");

				if (__obj is not null)
				{
					if (__obj is string __periodsSource)
						PeriodsSource = __periodsSource;
					else
						PeriodsSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					PeriodsSource = null;
				}
			}

			// MethodSource

			{
				var __obj = __store.GetPropertyObject("MethodSource");

				if (__obj is not null)
				{
					if (__obj is string __methodSource)
						MethodSource = __methodSource;
					else
						MethodSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					MethodSource = null;
				}
			}

			// CustomTitleSource

			{
				var __obj = __store.GetPropertyObject("CustomTitleSource");

				if (__obj is not null)
				{
					if (__obj is string __customTitleSource)
						CustomTitleSource = __customTitleSource;
					else
						CustomTitleSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					CustomTitleSource = null;
				}
			}

			// IndexSource

			{
				var __obj = __store.GetPropertyObject("IndexSource");

				if (__obj is not null)
				{
					if (__obj is string __indexSource)
						IndexSource = __indexSource;
					else
						IndexSource = __converter.ChangeType<string?>(__obj);
				}
				else 
				{
					IndexSource = null;
				}
			}
		}

		#endregion Generated code...

		#region Variable source paths...

		/// <summary>
		/// Each source property holds the key of a document variable for the property named in
		/// VariableTargets. ApplyVariablesGenerated reads these keys from the store by their string
		/// names, so renaming a property also means changing those strings. These setters call
		/// SetProperty, whereas the value properties call UpdateProperty.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Function) })]
		public string? FunctionSource
		{
			get => m_functionSource;
			set => SetProperty(ref m_functionSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Force) })]
		public string? ForceSource
		{
			get => m_forceSource;
			set => SetProperty(ref m_forceSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(IsAnnualRate) })]
		public string? IsAnnualRateSource
		{
			get => m_isAnnualRateSource;
			set => SetProperty(ref m_isAnnualRateSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Strict) })]
		public string? StrictSource
		{
			get => m_strictSource;
			set => SetProperty(ref m_strictSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Label) })]
		public string? LabelSource
		{
			get => m_labelSource;
			set => SetProperty(ref m_labelSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Percentile) })]
		public string? PercentileSource
		{
			get => m_percentileSource;
			set => SetProperty(ref m_percentileSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(CalculationRangeStart) })]
		public string? CalculationRangeStartSource
		{
			get => m_calculationRangeStartSource;
			set => SetProperty(ref m_calculationRangeStartSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(CalculationRangeEnd) })]
		public string? CalculationRangeEndSource
		{
			get => m_calculationRangeEndSource;
			set => SetProperty(ref m_calculationRangeEndSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Date) })]
		public string? DateSource
		{
			get => m_dateSource;
			set => SetProperty(ref m_dateSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Periods) })]
		public string? PeriodsSource
		{
			get => m_periodsSource;
			set => SetProperty(ref m_periodsSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Method) })]
		public string? MethodSource
		{
			get => m_methodSource;
			set => SetProperty(ref m_methodSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(CustomTitle) })]
		public string? CustomTitleSource
		{
			get => m_customTitleSource;
			set => SetProperty(ref m_customTitleSource, value);
		}

		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Index) })]
		public string? IndexSource
		{
			get => m_indexSource;
			set => SetProperty(ref m_indexSource, value);
		}

		/// <summary>
		/// All source paths start as null, meaning no variable is bound. ApplyTo copies them and
		/// loading restores them; Clone copies every source path except LabelSource,
		/// CustomTitleSource and IndexSource.
		/// </summary>
		private string? m_functionSource;
		private string? m_forceSource;
		private string? m_isAnnualRateSource;
		private string? m_strictSource;
		private string? m_labelSource;
		private string? m_percentileSource;
		private string? m_calculationRangeStartSource;
		private string? m_calculationRangeEndSource;
		private string? m_dateSource;
		private string? m_periodsSource;
		private string? m_methodSource;
		private string? m_customTitleSource;
		private string? m_indexSource;

		#endregion Variable source paths...
	}
}

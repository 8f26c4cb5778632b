/*
 * Describes one scalar calculation on a channel: the function to apply, plus whichever settings
 * that function uses, such as a calculation range, a fixed date, a count of periods back, a
 * performance method, a percentile and several flags. FunctionDescription maps the function to a
 * display name. DefaultOperationDescription starts from that name and appends the range, date,
 * method suffix or period count, choosing by function. Validate checks the function and the period
 * count. Through IPropertyDefault, only Label reports a default value, and that value is
 * DefaultLabel. Clone copies the calculation settings under a newly created channel id.
 */
namespace ZallaRen.Analytics.Analyses.Scalar.Operations
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;

  using ZallaRen.Analytics.Analyses.Performance;
  using ZallaRen.Analytics.Document;
  using ZallaRen.Utilities;
  using ZallaRen.Common.Entities;

  ///<summary>A scalar operation.</summary>
  public sealed class ScalarOperation : ZallaRen.Utilities.PropertyChangedBase, IPropertyDefault
  {
    /// <summary>
    /// Starts as None, which Validate rejects, so Function must be set before the operation
    /// validates.
    /// </summary>
    private ScalarFunction m_function = ScalarFunction.None;
    private ZallaRen.Common.Entities.PointInTime m_calculationRangeStart = null;
    private ZallaRen.Common.Entities.PointInTime m_calculationRangeEnd = null;
    private ZallaRen.Common.Entities.PointInTime m_date = null;
    /// <summary>
    /// Starts at 1, the lowest value Validate accepts for the period-based functions, and matches
    /// the Default of 1 on Periods.
    /// </summary>
    private int m_periods = 1;
    private ZallaRen.Analytics.Analyses.Performance.PerformanceMethod m_method = ZallaRen.Analytics.Analyses.Performance.PerformanceMethod.Percentage;
    /// <summary>
    /// Starts at 50, matching the Default of 50.0 declared on Percentile.
    /// </summary>
    private double m_percentile = 50.0;
    private bool m_force = false;
    private bool m_isAnnualRate = false;
    private bool m_strict;
    /// <summary>
    /// Label starts as an empty string, unlike m_defaultLabel below, which has no initializer.
    /// </summary>
    private string m_label = string.Empty;
    /// <summary>
    /// Starts null, so GetDefaultValue returns null for Label until DefaultLabel is assigned.
    /// </summary>
    private string m_defaultLabel;

    ///<summary>Gets or sets the channel id.</summary>
    [ManuscriptChannelIdProperty]
    public string ChannelId { get; set; }

    ///<summary>Gets or sets the scalar function.</summary>
    [ManuscriptProperty("Operation function", Default = ScalarFunction.None)]
    public ScalarFunction Function
    {
      get
      {
        return this.m_function;
      }

      set
      {
        this.UpdateProperty(ref this.m_function, value, nameof(this.Function));
      }
    }

    /// <summary>Gets or sets a value specifying whether input is forced to be calculated for last missing value.</summary>
    [ManuscriptProperty("Force", Default = false)]
    public bool Force
    {
      get
      {
        return this.m_force;
      }

      set
      {
        this.UpdateProperty(ref this.m_force, value, nameof(this.Force));
      }
    }

    ///<summary>Gets or sets a value specifying whether output should be annualized.</summary>
    [ManuscriptProperty("Annual rate", Default = false)]
    public bool IsAnnualRate
    {
      get
      {
        return this.m_isAnnualRate;
      }

      set
      {
        this.UpdateProperty(ref this.m_isAnnualRate, value, nameof(this.IsAnnualRate));
      }
    }

    /// <summary>Gets or sets a value specifying whether output should be strict.</summary>
    [ManuscriptProperty("Strict", Default = false)]
    public bool Strict
    {
      get
      {
        return this.m_strict;
      }

      set
      {
        this.UpdateProperty(ref this.m_strict, value, nameof(this.Strict));
      }
    }

    /// <summary>Gets or sets a user defined label for this operation.</summary>
    [ZallaRen.Analytics.Document.ManuscriptProperty("Label", Default = "")]
    public string Label
    {
      get
      {
        return this.m_label;
      }

      set
      {
        this.UpdateProperty(ref this.m_label, value, nameof(this.Label));
      }
    }

    /// <summary>Gets or sets the percentile to use when calculating percentile values.</summary>
    [ManuscriptProperty("Percentile", Default = 50.0d)]
    public double Percentile
    {
      get
      {
        return this.m_percentile;
      }

      set
      {
        this.UpdateProperty(ref this.m_percentile, value, nameof(this.Percentile));
      }
    }

    /// <summary>Gets or sets the calculation range start.</summary>
    [ManuscriptProperty("Start of calculation range", Default = "")]
    public ZallaRen.Common.Entities.PointInTime CalculationRangeStart
    {
      get
      {
        return this.m_calculationRangeStart;
      }

      set
      {
        this.UpdateProperty(ref this.m_calculationRangeStart, value, nameof(this.CalculationRangeStart));
      }
    }

    /// <summary>Gets or sets the calculation range end.</summary>
    [ManuscriptProperty("End of calculation range", Default = "")]
    public ZallaRen.Common.Entities.PointInTime CalculationRangeEnd
    {
      get
      {
        return this.m_calculationRangeEnd;
      }

      set
      {
        this.UpdateProperty(ref this.m_calculationRangeEnd, value, nameof(this.CalculationRangeEnd));
      }
    }

    /// <summary>Gets or sets the fixed date for this operation.</summary>
    [ManuscriptProperty("The point in time", Default = "")]
    public ZallaRen.Common.Entities.PointInTime Date
    {
      get
      {
        return this.m_date;
      }

      set
      {
        this.UpdateProperty(ref this.m_date, value, nameof(this.Date));
      }
    }

    ///<summary>Gets or sets the number of periods back.</summary>
    [ManuscriptProperty("Periods back", Default = 1)]
    public int Periods
    {
      get
      {
        return this.m_periods;
      }

      set
      {
        this.UpdateProperty(ref this.m_periods, value, nameof(this.Periods));
      }
    }

    ///<summary>Gets or sets the method.</summary>
    [ManuscriptProperty("Performance calculation method", Default = PerformanceMethod.Percentage)]
    public ZallaRen.Analytics.Analyses.Performance.PerformanceMethod Method
    {
      get
      {
        return this.m_method;
      }

      set
      {
        this.UpdateProperty(ref this.m_method, value, nameof(this.Method));
      }
    }

    ///<summary>Gets or sets the title.</summary>
    [ManuscriptProperty("Custom title used for output of this operation")]
    public string CustomTitle { get; set; }

    ///<summary>Gets or sets the index.</summary>
    [ManuscriptProperty("Relative storage index among all operations")]
    public int Index { get; set; }

    ///<summary>Gets the description of the mode, for instance "Year to date".</summary>
    public string FunctionDescription
    {
      get
      {
        // Each listed function returns fixed English text. None and any unlisted value fall
        // through to "Unknown". DefaultOperationDescription uses this text as the first word of
        // every description it builds.
        switch (this.Function)
        {
          case ScalarFunction.Close:
          {
            return "Close";
          }

          case ScalarFunction.High:
          {
            return "High";
          }

          case ScalarFunction.Low:
          {
            return "Low";
          }

          case ScalarFunction.Mean:
          {
            return "Mean";
          }

          case ScalarFunction.Median:
          {
            return "Median";
          }

          case ScalarFunction.Open:
          {
            return "Open";
          }

          case ScalarFunction.Last:
          {
            return "Last";
          }

          // The four to-date performance functions get "... to date" phrases;
          // DefaultOperationDescription then adds the method suffix and an optional date after
          // them.
          case ScalarFunction.PerformanceYearToDate:
          {
            return "Year to date";
          }

          case ScalarFunction.PerformanceQuarterToDate:
          {
            return "Quarter to date";
          }

          case ScalarFunction.PerformanceMonthToDate:
          {
            return "Month to date";
          }

          case ScalarFunction.PerformanceWeekToDate:
          {
            return "Week to date";
          }

          case ScalarFunction.PerformanceSpecificDate:
          {
            return "Performance since";
          }

          // The periods-back functions are named as plural units, so a description such as "Years
          // back %, 2" reads as a count of periods.
          case ScalarFunction.PerformanceYearBack:
          {
            return "Years back";
          }

          case ScalarFunction.PerformanceQuartersBack:
          {
            return "Quarters back";
          }

          case ScalarFunction.PerformanceMonthsBack:
          {
            return "Months back";
          }

          case ScalarFunction.PerformanceWeeksBack:
          {
            return "Weeks back";
          }

          case ScalarFunction.StandardDeviation:
          {
            return "Standard deviation";
          }

          case ScalarFunction.ValueAt:
          {
            return "Value at";
          }

          case ScalarFunction.NthLastValue:
          {
            return "Nth last value";
          }

          case ScalarFunction.Percentile:
          {
            return "Percentile";
          }

          // The percentile-mean variants are named as lower tail, upper tail and trimmed means;
          // their descriptions append the Percentile value after this name.
          case ScalarFunction.LowerPercentileMean:
          {
            return "Lower tail mean";
          }

          case ScalarFunction.UpperPercentileMean:
          {
            return "Upper tail mean";
          }

          case ScalarFunction.TrimPercentileMean:
          {
            return "Trimmed mean";
          }

          case ScalarFunction.Standardize:
          {
            return "Standardize";
          }

          case ScalarFunction.RateOfChangeSince:
          {
            return "Rate of change since";
          }

          // PercentageProportion is shown simply as "Percentage" and is described together with
          // ValueAt, using only Date.
          case ScalarFunction.PercentageProportion:
          {
            return "Percentage";
          }

          case ScalarFunction.LastCommon:
          {
            return "Last common";
          }

          case ScalarFunction.LastNonForecast:
          {
            return "Last non-forecast";
          }

          default:
          {
            return "Unknown";
          }
        }
      }
    }

    /// <summary>Creates a clone of this operation.</summary>
    /// <returns>A clone of the object.</returns>
    public ScalarOperation Clone()
    {
      // The clone gets a fresh id from CreateChannelPropertiesId instead of this ChannelId. Label,
      // DefaultLabel, CustomTitle and Index are not set, so the clone has an empty Label, a null
      // DefaultLabel, a null CustomTitle and an Index of 0. Each assignment runs through its
      // property setter.
      return new ScalarOperation()
      {
        ChannelId = ZallaRen.Analytics.Document.ManuscriptPropertiesBase.CreateChannelPropertiesId(),
        Function = this.Function,
        CalculationRangeStart = this.CalculationRangeStart,
        CalculationRangeEnd = this.CalculationRangeEnd,
        Date = this.Date,
        Periods = this.Periods,
        Method = this.Method,
        Percentile = this.Percentile,
        Force = this.Force,
        IsAnnualRate = this.IsAnnualRate,
        Strict = this.Strict,
      };
    }

    /// <summary>Validates this operation.</summary>
    /// <returns>An error message if the operation is incomplete or incorrect, otherwise null.</returns>
    [return: MaybeNull]
    public string Validate()
    {
      // Returns null when the operation is usable and an error message otherwise. Only Function
      // and, for some functions, Periods are checked.
      switch (this.Function)
      {
        // None is the initial value of Function, so a freshly created operation fails here until a
        // function is chosen.
        case ScalarFunction.None:
        {
          return "None is not a valid operation in a scalar calculation";
        }

        // These functions count periods back, so they need a positive count. For example, Periods
        // 0 returns the message, while Periods 1 returns null.
        case ScalarFunction.PerformanceYearBack:
        case ScalarFunction.PerformanceQuartersBack:
        case ScalarFunction.PerformanceMonthsBack:
        case ScalarFunction.PerformanceWeeksBack:
        case ScalarFunction.NthLastValue:
        {
          if (this.Periods >= 1)
          {
            return null;
          }

          return "Periods must be set to 1 or higher";
        }

        // Every other known function passes without checking range, date or percentile. Missing or
        // inconsistent values for those settings are not reported here.
        case ScalarFunction.Close:
        case ScalarFunction.High:
        case ScalarFunction.Low:
        case ScalarFunction.Mean:
        case ScalarFunction.Median:
        case ScalarFunction.Open:
        case ScalarFunction.PerformanceYearToDate:
        case ScalarFunction.PerformanceQuarterToDate:
        case ScalarFunction.PerformanceMonthToDate:
        case ScalarFunction.PerformanceWeekToDate:
        case ScalarFunction.PerformanceSpecificDate:
        case ScalarFunction.StandardDeviation:
        case ScalarFunction.ValueAt:
        case ScalarFunction.Last:
        case ScalarFunction.Percentile:
        case ScalarFunction.UpperPercentileMean:
        case ScalarFunction.LowerPercentileMean:
        case ScalarFunction.RateOfChangeSince:
        case ScalarFunction.PercentageProportion:
        case ScalarFunction.LastCommon:
        case ScalarFunction.LastNonForecast:
        case ScalarFunction.TrimPercentileMean:
        case ScalarFunction.Standardize:
        {
          return null;
        }

        // Catches enum values not listed above, such as an integer cast to ScalarFunction.
        // ToString gives the member name, or the number if no member matches.
        default:
        {
          return "Unknown function: " + this.Function.ToString();
        }
      }
    }

    ///<summary>Gets the default operation description.</summary>
    public string DefaultOperationDescription
    {
      get
      {
        // Maps the performance method to a short suffix: Value gives "val", Percentage gives "%",
        // Logarithmic gives "log", and any other method gives an empty string, which is inserted
        // as is.
        System.Func<ZallaRen.Analytics.Analyses.Performance.PerformanceMethod, string> MethodString = (method) =>
        {
          switch (method)
          {
            case ZallaRen.Analytics.Analyses.Performance.PerformanceMethod.Value:
            {
              return "val";
            }

            case ZallaRen.Analytics.Analyses.Performance.PerformanceMethod.Percentage:
            {
              return "%";
            }

            case ZallaRen.Analytics.Analyses.Performance.PerformanceMethod.Logarithmic:
            {
              return "log";
            }

            default:
            {
              return string.Empty;
            }
          }
        };

        // The text depends on which settings the function uses. Range functions show start and
        // end, percentile functions show the percentile and then the range, performance functions
        // show the method and a date or count, and Last-style functions show the name alone.
        switch (this.Function)
        {
          case ScalarFunction.Close:
          case ScalarFunction.High:
          case ScalarFunction.Low:
          case ScalarFunction.Mean:
          case ScalarFunction.Median:
          case ScalarFunction.Open:
          case ScalarFunction.StandardDeviation:
          case ScalarFunction.Standardize:
          {
            // The dates are rendered with the current culture, while the surrounding format uses
            // the invariant culture, so only the date text follows the user's locale.
            string start = this.CalculationRangeStart != null ? this.CalculationRangeStart.ToString(CultureInfo.CurrentCulture) : string.Empty;
            string end = this.CalculationRangeEnd != null ? this.CalculationRangeEnd.ToString(CultureInfo.CurrentCulture) : string.Empty;
            // With start S and end E, the result is "Mean S - E". With neither, it is "Mean"
            // alone. With only one, the next branch applies.
            if (!string.IsNullOrEmpty(start) && !string.IsNullOrEmpty(end))
            {
              return string.Format(CultureInfo.InvariantCulture, "{0} {1} - {2}", this.FunctionDescription, start, end);
            }
            else if (string.IsNullOrEmpty(start) && string.IsNullOrEmpty(end))
            {
              return this.FunctionDescription;
            }
            else
            {
              // Exactly one of start and end is non-empty here, so "{1}{2}" gives only that one.
              // For example, only end E gives "Mean E".
              return string.Format(CultureInfo.InvariantCulture, "{0} {1}{2}", this.FunctionDescription, start, end);
            }
          }

          // The end date is used only when there is a start date. For example, Percentile 25 with
          // start S gives "Percentile 25, S". An end date without a start gives "Percentile 25".
          case ScalarFunction.Percentile:
          case ScalarFunction.UpperPercentileMean:
          case ScalarFunction.LowerPercentileMean:
          case ScalarFunction.TrimPercentileMean:
          {
            string start = this.CalculationRangeStart != null ? this.CalculationRangeStart.ToString(CultureInfo.CurrentCulture) : string.Empty;
            string end = this.CalculationRangeEnd != null ? this.CalculationRangeEnd.ToString(CultureInfo.CurrentCulture) : string.Empty;
            if (!string.IsNullOrEmpty(start))
            {
              if (!string.IsNullOrEmpty(end))
              {
                // Percentile.ToString() uses the current culture, so a value such as 12.5 may be
                // written with a comma decimal separator.
                return this.FunctionDescription + " " + this.Percentile.ToString() + ", " + start + " - " + end;
              }
              else
              {
                return this.FunctionDescription + " " + this.Percentile.ToString() + ", " + start;
              }
            }
            else
            {
              return this.FunctionDescription + " " + this.Percentile.ToString();
            }
          }

          // These functions take no range or date here, so only the name is shown.
          case ScalarFunction.Last:
          case ScalarFunction.LastCommon:
          case ScalarFunction.LastNonForecast:
          {
            return this.FunctionDescription;
          }

          // The start comes from Date, not CalculationRangeStart. The end is shown only when Date
          // is also set, so a CalculationRangeEnd on its own is ignored. For example, Percentage
          // with date D gives "Performance since %, D".
          case ScalarFunction.PerformanceSpecificDate:
          case ScalarFunction.RateOfChangeSince:
          {
            string startDate = this.Date != null ? this.Date.ToString(CultureInfo.CurrentCulture) : string.Empty;
            string endDate = this.Date != null && this.CalculationRangeEnd != null ? this.CalculationRangeEnd.ToString(CultureInfo.CurrentCulture) : string.Empty;
            if (!string.IsNullOrEmpty(startDate))
            {
              if (!string.IsNullOrEmpty(endDate))
              {
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}, {2} - {3}", this.FunctionDescription, MethodString(this.Method), startDate, endDate);
              }
              else
              {
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}, {2}", this.FunctionDescription, MethodString(this.Method), startDate);
              }
            }
            else
            {
              return string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.FunctionDescription, MethodString(this.Method));
            }
          }

          // An optional Date follows the method suffix. For example, Logarithmic with date D gives
          // "Year to date log, D", and without a date it gives "Year to date log".
          case ScalarFunction.PerformanceYearToDate:
          case ScalarFunction.PerformanceQuarterToDate:
          case ScalarFunction.PerformanceMonthToDate:
          case ScalarFunction.PerformanceWeekToDate:
          {
            string date = this.Date != null ? this.Date.ToString(CultureInfo.CurrentCulture) : string.Empty;
            if (!string.IsNullOrEmpty(date))
            {
              return string.Format(CultureInfo.InvariantCulture, "{0} {1}, {2}", this.FunctionDescription, MethodString(this.Method), date);
            }
            else
            {
              return string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.FunctionDescription, MethodString(this.Method));
            }
          }

          // The period count always follows the method. For example, Value with Periods 3 gives
          // "Months back val, 3".
          case ScalarFunction.PerformanceYearBack:
          case ScalarFunction.PerformanceQuartersBack:
          case ScalarFunction.PerformanceMonthsBack:
          case ScalarFunction.PerformanceWeeksBack:
          {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}, {2}", this.FunctionDescription, MethodString(this.Method), this.Periods);
          }

          // Only Date is used. Date D gives "Value at D", and with no date only the name is shown.
          case ScalarFunction.ValueAt:
          case ScalarFunction.PercentageProportion:
          {
            var date = this.Date != null ? this.Date.ToString(CultureInfo.CurrentCulture) : string.Empty;
            if (!string.IsNullOrEmpty(date))
            {
              return string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.FunctionDescription, date);
            }
            else
            {
              return this.FunctionDescription;
            }
          }

          // No method applies here. For example, Periods 2 gives "Nth last value, 2".
          case ScalarFunction.NthLastValue:
          {
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", this.FunctionDescription, this.Periods);
          }

          // Reached for None and any function not listed above, so such operations get an empty
          // description.
          default:
          {
            return string.Empty;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the default label.
    /// </summary>
    public string DefaultLabel
    {
      get
      {
        return this.m_defaultLabel;
      }

      set
      {
        this.UpdateProperty(ref this.m_defaultLabel, value, nameof(this.DefaultLabel));
      }
    }

    ///<summary>Returns a string representation of the reference.</summary>
    ///<returns>A string that represents the current object.</returns>
    public override string ToString()
    {
      // Function and Method appear as enum names. A null range bound or date is written as empty
      // text, because string.Format renders null arguments that way.
      return string.Format(
        CultureInfo.InvariantCulture,
        "{0} Range: {1} - {2}, Date: {3}, Periods: {4}, Method: {5}",
        this.Function, this.CalculationRangeStart, this.CalculationRangeEnd, this.Date, this.Periods, this.Method);
    }

    /// <summary>
    /// Only Label declares a default, so every other property name, including unknown ones, reports
    /// false.
    /// </summary>
    bool IPropertyDefault.HasDefaultValue(string propertyName)
    {
      if (propertyName == nameof(this.Label))
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Label's default is the current DefaultLabel, which is null until it is set. Every other name
    /// returns null, in line with HasDefaultValue.
    /// </summary>
    object IPropertyDefault.GetDefaultValue(string propertyName)
    {
      if (propertyName == nameof(this.Label))
      {
        return this.DefaultLabel;
      }
      else
      {
        return null;
      }
    }
  }
}

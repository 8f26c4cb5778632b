namespace ZallaRen.Analytics.Analyses.RollingRegression
{
  using ZallaRen.Analytics.Analyses.Regression;
  using ZallaRen.Analytics.Document;
  using ZallaRen.Common.Entities;

  /// <summary>Represents properties relating to rolling regressions.</summary>
  public class RollingRegressionProperties : ZallaRen.Utilities.PropertyChangedBase
  {
    #region Private Fields

    /// <summary>Holds the regression model instance.</summary>
    private RegressionModelDefinitions m_models = new RegressionModelDefinitions();

    /// <summary>Stores the value supplied for CalculationRangeStart.</summary>
    private ZallaRen.Common.Entities.PointInTime m_calculationRangeStart = null;

    /// <summary>Stores the value supplied for CalculationRangeEnd.</summary>
    private ZallaRen.Common.Entities.PointInTime m_calculationRangeEnd = null;

    /// <summary>The length of the rolling window.</summary>
    private int m_length;

    /// <summary>Indicates whether the independent series is output, if only one is used.</summary>
    private bool m_outputIndependentSeries;

    /// <summary>Indicates whether the dependent series is output, if only one is used.</summary>
    private bool m_outputDependentSeries;

    /// <summary>Stores the value supplied for WindowUnit.</summary>
    private StandardLengthUnit m_windowUnit;

    /// <summary>The series frequency.</summary>
    private ZallaRen.Common.Entities.SeriesCalendarFrequency m_frequency;

    #endregion Private Fields

    #region Public Properties

    /// <summary>Gets or sets the series frequency.</summary>
    [PresentationProperty]
    public ZallaRen.Common.Entities.SeriesCalendarFrequency Frequency
    {
      get
      {
        return this.m_frequency;
      }

      set
      {
        this.UpdateProperty(ref this.m_frequency, value, nameof(this.Frequency));
      }
    }

    /// <summary>Gets or sets a value indicating whether the dependent series is output, if only one is used.</summary>
    [ManuscriptProperty("Flag to output the dependent series", Default = false)]
    public bool OutputDependentSeries
    {
      get
      {
        return this.m_outputDependentSeries;
      }

      set
      {
        this.UpdateProperty(ref this.m_outputDependentSeries, value, nameof(this.OutputDependentSeries));
      }
    }

    /// <summary>Gets or sets a value indicating whether the independent series is output, if only one is used.</summary>
    [ManuscriptProperty("Flag to output the independent series", Default = false)]
    public bool OutputIndependentSeries
    {
      get
      {
        return this.m_outputIndependentSeries;
      }

      set
      {
        this.UpdateProperty(ref this.m_outputIndependentSeries, value, nameof(this.OutputIndependentSeries));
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

    /// <summary>Gets or sets the length of the regression window.</summary>
    [ManuscriptProperty("Regression window length", Default = 22)]
    public int Length
    {
      get
      {
        return this.m_length;
      }

      set
      {
        this.UpdateProperty(ref this.m_length, value, nameof(this.Length));
      }
    }

    /// <summary>Gets or sets the unit used for the window.</summary>
    [ManuscriptProperty("The window length unit", Default = StandardLengthUnit.Observation)]
    public StandardLengthUnit WindowUnit
    {
      get
      {
        return this.m_windowUnit;
      }

      set
      {
        this.UpdateProperty(ref this.m_windowUnit, value, nameof(this.WindowUnit));
      }
    }

    /// <summary>Gets or sets the regression model definitions.</summary>
    [ManuscriptNestedProperty]
       public virtual RegressionModelDefinitions Models
    {
      get
      {
        return this.m_models;
      }

      // Replaces the instance directly without change notification, and a null value is accepted.
      set
      {
        this.m_models = value;
      }
    }

    #endregion Public Properties
  }
}

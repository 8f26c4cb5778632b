using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;

namespace ZallaRen.AnalyticsProperties.Analyses.Regression {
  /// <summary>Definition of a regression.</summary>
  public partial class RegressionModelDefinition : ChannelIdPropertiesBase {
    private bool m_outputResidualsSeries;
    private bool m_noIntercept;
    private bool m_doForecasts;
    private bool m_doDynamicForecasts;
    private bool m_showStandardDeviation;
    private bool m_showForecastConfidenceBands;
    private string m_estimationChannelId;
    private string m_residualsChannelId;
    private string m_upperStdDevChannelId;
    private string m_lowerStdDevChannelId;
    private string m_upperConfidenceBandChannelId;
    private string m_lowerConfidenceBandChannelId;
    private string m_modelName;
    private bool m_calculateResidualsOnForecasts;
    private string m_r2ChannelId;
    private string m_durbinWatsonChannelId;
    private string m_schwarzChannelId;
    private bool m_includeCoefficients;
    private bool m_includeSchwarz;
    private bool m_includeDurbinWatson;
    private bool m_includeR2;
    private bool m_includePValues;
    private bool m_includeTValues;
    private bool m_isDefault;
    private bool m_isLegacyModel;
    private PointInTime m_calculationRangeStart = PointInTime.Empty;
    private PointInTime m_calculationRangeEnd = PointInTime.Empty;
    private PointInTime m_forecastEndTime = PointInTime.Empty;
    private double m_standardDeviationFactor = 1d;
    private double m_confidenceProbability = 95d;

    /// <summary>Get or set flag whether the residuals should be output as a series.</summary>
    [ManuscriptProperty("Output the residuals as a series", Default = false)]
    public bool OutputResidualsSeries {
      get => m_outputResidualsSeries;
      set => this.UpdateProperty(ref m_outputResidualsSeries, value);
    }

    /// <summary>Get or set flag whether no interecept should be calculated in the regression.</summary>
    [ManuscriptProperty("No intercept", Default = false)]
    public bool NoIntercept {
      get => m_noIntercept;
      set => this.UpdateProperty(ref m_noIntercept, value);
    }

    /// <summary>Get or set flag whether this channel's forecasts should be populated.</summary>
    [ManuscriptProperty("Calculate forecasts", Default = false)]
    public bool DoForecasts {
      get => m_doForecasts;
      set => this.UpdateProperty(ref m_doForecasts, value);
    }

    /// <summary>Get or set flag whether forecasting should be done dynamically in the regression.</summary>
    [ManuscriptProperty("Allow dynamic forecasts", Default = false)]
    public bool DoDynamicForecasts {
      get => m_doDynamicForecasts;
      set => this.UpdateProperty(ref m_doDynamicForecasts, value);
    }

    /// <summary>Get or set flag whether this channel's standard deviation should be calculated.</summary>
    [ManuscriptProperty("Show bands of standard deviation", Default = false, DirectsOtherProperties = true)]
    public bool ShowStandardDeviation {
      get => m_showStandardDeviation;
      // Channel ids are created before the flag is stored, so anything reacting to the flag change
      // already sees both band ids. The ??= keeps existing ids, and turning the flag off leaves
      // them in place.
      set {
        if (value) {
          UpperStdDevChannelId ??= Manuscript.CreateChannelId();
          LowerStdDevChannelId ??= Manuscript.CreateChannelId();
        }

        // This runs after the ids are set. The ids' own setters do not go through UpdateProperty,
        // so this call is the only change signal that covers them.
        this.UpdateProperty(ref m_showStandardDeviation, value);
      }
    }

    /// <summary>Get or set flag whether confidence bands should be shown with forecasted values.</summary>
    [ManuscriptProperty("Show confidence bands with forecasted values", Default = false, DirectsOtherProperties = true)]
    public bool ShowForecastConfidenceBands {
      get => m_showForecastConfidenceBands;
      set {
        // This follows the same rule as ShowStandardDeviation: ids are created only when missing,
        // before the flag is stored, and kept when the flag is turned off.
        if (value) {
          UpperConfidenceBandChannelId ??= Manuscript.CreateChannelId();
          LowerConfidenceBandChannelId ??= Manuscript.CreateChannelId();
        }

        this.UpdateProperty(ref m_showForecastConfidenceBands, value);
      }
    }

    /// <summary>Get or set the estimation channel id receiving the regression output.</summary>
    [ManuscriptProperty("Channel Id of the estimation")]
    public string EstimationChannelId {
      get => m_estimationChannelId;
      set => this.UpdateProperty(ref m_estimationChannelId, value);
    }

    /// <summary>Get or set the channel id of the residuals.</summary>
    [ManuscriptProperty("Channel Id of the residuals")]
    public string ResidualsChannelId {
      get => m_residualsChannelId;
      set => this.UpdateProperty(ref m_residualsChannelId, value);
    }

    /// <summary>Get or set the channel id of the standard deviation's upper confidence band.</summary>
    [ManuscriptProperty("Channel id of the upper standard deviation")]
    public string UpperStdDevChannelId {
      get => m_upperStdDevChannelId;
      // The value is assigned directly, without UpdateProperty, so setting this id raises no
      // change of its own. The same holds for the other three band channel ids.
      set => m_upperStdDevChannelId = value;
    }

    /// <summary>Get or set the name of the model.</summary>
    [ManuscriptProperty("The model name", Default = "Hopefully noone ever uses this default name since if it is used, the model may disappear.")]
    public string ModelName {
      get => m_modelName;
      set =>this.UpdateProperty(ref m_modelName, value);
    }

    /// <summary>Get or set the channel id of the standard deviation's lower confidence band.</summary>
    [ManuscriptProperty("Channel id of the lower standard deviation")]
    public string LowerStdDevChannelId {
      get => m_lowerStdDevChannelId;
      set => m_lowerStdDevChannelId = value;
    }

    /// <summary>Get or set the channel id of the forecast confidence bands' upper confidence band.</summary>
    [ManuscriptProperty("Channel id for the upper confidence band")]
    public string UpperConfidenceBandChannelId {
      get => m_upperConfidenceBandChannelId;
      set => m_upperConfidenceBandChannelId = value;
    }

    /// <summary>Get or set the channel id of the forecast confidence bands' lower confidence band.</summary>
    [ManuscriptProperty("Channel id of the lower confidence band")]
    public string LowerConfidenceBandChannelId {
      get => m_lowerConfidenceBandChannelId;
      set => m_lowerConfidenceBandChannelId = value;
    }

    /// <summary>Get or set flag whether to calculate residuals on forecast data.</summary>
    [ManuscriptProperty("Flag to calculate residuals on forecasts", Default = false)]
    public bool CalculateResidualsOnForecasts {
      get => m_calculateResidualsOnForecasts;
      set => this.UpdateProperty(ref m_calculateResidualsOnForecasts, value);
    }

    /// <summary>Get or set the channel id of R2.</summary>
    [ManuscriptProperty("Channel Id of the R2 channel id")]
    public string R2ChannelId {
      get => m_r2ChannelId;
      set => this.UpdateProperty(ref m_r2ChannelId, value);
    }

    /// <summary>Get or set the Durbin-Watson's channel id.</summary>
    [ManuscriptProperty("Channel Id of the durbin-watson channel id")]
    public string DurbinWatsonChannelId {
      get => m_durbinWatsonChannelId;
      set => this.UpdateProperty(ref m_durbinWatsonChannelId, value);
    }

    /// <summary>Get or set the Schwarz's channel id.</summary>
    [ManuscriptProperty("Channel Id of the Schwarz channel id")]
    public string SchwarzChannelId {
      get => m_schwarzChannelId;
      set => this.UpdateProperty(ref m_schwarzChannelId, value);
    }

    /// <summary>Get or set flag whether coefficients should be added to the report generator.</summary>
    [ManuscriptProperty("Include coefficients", Default = false)]
    public bool IncludeCoefficients {
      get => m_includeCoefficients;
      set => this.UpdateProperty(ref m_includeCoefficients, value);
    }

    /// <summary>Get or set flag whether Schwarz should be added to the report generator.</summary>
    [ManuscriptProperty("Include Schwarz", Default = false)]
    public bool IncludeSchwarz {
      get => m_includeSchwarz;
      set => this.UpdateProperty(ref m_includeSchwarz, value);
    }

    /// <summary>Get or set flag whether Durbin-Watson should be added to the report generator.</summary>
    [ManuscriptProperty("Include Durbin-Watson", Default = false)]
    public bool IncludeDurbinWatson {
      get => m_includeDurbinWatson;
      set => this.UpdateProperty(ref m_includeDurbinWatson, value);
    }

    /// <summary>Get or set flag whether R2 should be added to the report generator.</summary>
    [ManuscriptProperty("Include R2", Default = false)]
    public bool IncludeR2 {
      get => m_includeR2;
      set => this.UpdateProperty(ref m_includeR2, value);
    }

    /// <summary>Get or set flag whether p-values should be added to the report generator.</summary>
    [ManuscriptProperty("Include P-values", Default = false)]
    public bool IncludePValues {
      get => m_includePValues;
      set => this.UpdateProperty(ref m_includePValues, value);
    }

    /// <summary>Get or set flag whether t-values should be added to the report generator.</summary>
    [ManuscriptProperty("Include T-values", Default = false)]
    public bool IncludeTValues {
      get => m_includeTValues;
      set => this.UpdateProperty(ref m_includeTValues, value);
    }

    /// <summary>Get or set whether the model is the default model.</summary>
    [ManuscriptProperty("Is default generated model", Default = false)]
    public bool NeedsSaveAll {
      get => m_isDefault;
      set => this.UpdateProperty(ref m_isDefault, value);
    }

    /// <summary>Get or set the start of the regression's estimation interval.</summary>
    [ManuscriptProperty("Start of estimation sample range", Default = "")]
    public PointInTime CalculationRangeStart {
      get => m_calculationRangeStart;
      set => this.UpdateProperty(ref m_calculationRangeStart, value);
    }

    /// <summary>Get or set the end of the regression's estimation interval.</summary>
    [ManuscriptProperty("End of estimation sample range", Default = "")]
    public PointInTime CalculationRangeEnd {
      get => m_calculationRangeEnd;
      set => this.UpdateProperty(ref m_calculationRangeEnd, value);
    }

    /// <summary>Get or set when forecasting should end (defaults to <see cref="PointInTime.Empty"/>).</summary>
    [ManuscriptProperty("End point in time for doing forecasts", Default = "")]
    public PointInTime ForecastEndTime {
      get => m_forecastEndTime;
      set => this.UpdateProperty(ref m_forecastEndTime, value);
    }

    /// <summary>Get or set whether the model is legacy or not.</summary>
    [ManuscriptProperty("Is the legacy model", Default = false)]
    public bool IsLegacyModel {
      get => m_isLegacyModel;
      set => this.UpdateProperty(ref m_isLegacyModel, value);
    }

    /// <summary>Get or set factor for standard deviation bands.</summary>
    [ManuscriptProperty("Factor for standard deviation bands", Default = 1d)]
    public double StandardDeviationFactor {
      get => m_standardDeviationFactor;
      // Values that are only approximately equal count as unchanged, so a rounding difference such
      // as 1.0 against 1.0000000001 does not register as an update.
      set => this.UpdateProperty(ref m_standardDeviationFactor, value, NumericalUtilities.AreValuesApproximatelyEqual);
    }

    /// <summary>Get or set confidence probability for forecast bands.</summary>
    [ManuscriptProperty("Confidence probability for forecast bands", Default = 95d)]
    public double ConfidenceProbability {
      get => m_confidenceProbability;
      // This uses approximate equality like StandardDeviationFactor, so 95 and a value differing
      // only by rounding are treated as the same.
      set => this.UpdateProperty(ref m_confidenceProbability, value, NumericalUtilities.AreValuesApproximatelyEqual);
    }

    /// <summary>Get output channel id if not legacy model.</summary>
    public string OutputChannelId => IsLegacyModel ? string.Empty : ChannelId;

    /// <summary>Get or set regression series definitions.</summary>
    [ManuscriptNestedProperty]
    public RegressionSeriesDefinitions SeriesDefinitions { get; set; } = new RegressionSeriesDefinitions();

    /// <summary>Initialize a new regression analysis properties record.</summary>
    public RegressionModelDefinition() {
      // Every new record gets fresh ids for its main, estimation and residuals channels. ApplyTo
      // overwrites the estimation and residuals ids on a target, so a copied record shares them
      // with its source.
      ChannelId = Manuscript.CreateChannelId();
      EstimationChannelId = Manuscript.CreateChannelId();
      ResidualsChannelId = Manuscript.CreateChannelId();
    }

    /// <summary>Initialize rolling properties.</summary>
    public RegressionModelDefinition WithRollingProperties() {
      // Any ids already present for R2, Durbin-Watson and Schwarz are replaced. The method returns
      // the same instance so it can be chained after the constructor.
      R2ChannelId = Manuscript.CreateChannelId();
      DurbinWatsonChannelId = Manuscript.CreateChannelId();
      SchwarzChannelId = Manuscript.CreateChannelId();
      return this;
    }
  }
}

using System.Xml.Serialization;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Regression
{
	/// <summary>
	/// Defines a particular regression
	/// </summary>
	public class RegressionModelDefinition : PropertyChangedBase
    {
        /// <summary>
        /// This class holds the settings of one regression model. All notifying setters go through
        /// UpdateProperty, so listeners see each change.
        /// </summary>
        private bool m_outputResidualsSeries;
        private bool m_noIntercept;

        private bool m_doForecasts;
        private bool m_doDynamicForecasts;

        private bool m_showStandardDeviation;
        private bool m_showForecastConfidenceBands;

        private string m_estimationChannelId;
        private string m_residualsChannelId;

        /// <summary>
        /// PointInTime.Empty is the starting state for the range and forecast end times. It pairs
        /// with the empty-string Default that the document persistence uses for these properties.
        /// </summary>
        private PointInTime m_calculationRangeStart = PointInTime.Empty;
        private PointInTime m_calculationRangeEnd = PointInTime.Empty;
        private PointInTime m_forecastEndTime = PointInTime.Empty;

        /// <summary>
        /// A factor of 1.0 puts the bands one standard deviation either side of the estimate. A
        /// factor of 2.0 would put them two deviations away.
        /// </summary>
        private double m_standardDeviationFactor = 1.0;
        private string m_upperStdDevChannelId;
        private string m_lowerStdDevChannelId;

        /// <summary>
        /// The probability is held as a percentage, 95.0, and not as a fraction such as 0.95.
        /// </summary>
        private double m_confidenceProbability = 95.0;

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

        /// <summary>
        /// definition of each series associated with the regression.
        /// </summary>
        [ManuscriptNestedProperty]
        public RegressionSeriesDefinitions SeriesDefinitions { get; set; } = new RegressionSeriesDefinitions();

        /// <summary>
        /// Each new model gets its own ids for the model, estimation and residuals channels. This
        /// keeps its outputs apart from those of other models in the same document.
        /// </summary>
        public RegressionModelDefinition()
        {
            ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
            EstimationChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
            ResidualsChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        /// <summary>
        /// This creates the rolling statistic channel ids only when called; without the call they
        /// stay null. It returns the same instance, so it can be chained after construction.
        /// </summary>
        public RegressionModelDefinition WithRollingProperties()
        {
            R2ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
            DurbinWatsonChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
            SchwarzChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
            return this;
        }

        private bool m_isDefault;
        private bool m_isLegacyModel;

        /// <summary>
        /// Flag to say if this is a legacy model.
        /// </summary>
        [ManuscriptProperty("Is the legacy model", Default = false)]
        public bool IsLegacyModel
        {
            // The flag decides OutputChannelId: a legacy model reports an empty string instead of
            // ChannelId.
            get { return m_isLegacyModel; }
            set { UpdateProperty(ref m_isLegacyModel, value); }
        }

        /// <summary>
        /// The model channel id.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        /// <summary>
        /// Gets the appropriate channel id for an output.
        /// </summary>   
        public string OutputChannelId => IsLegacyModel ? string.Empty : ChannelId;

        /// <summary>
        /// Flag to say this is a default generated model.
        /// </summary>
        [ManuscriptProperty("Is default generated model", Default = false)]
        public bool NeedsSaveAll
        {
            // This property is stored in m_isDefault and persisted under the "Is default generated
            // model" label, not under its own name.
            get { return m_isDefault; }
            set { UpdateProperty(ref m_isDefault, value); }
        }

        #region public bool IncludeCoefficients { get; set; }

        /// <summary>
        /// Should coefficients be included on a rolling regression
        /// </summary>
        [ManuscriptProperty("Include coefficients", Default = false)]
        public bool IncludeCoefficients
		{
			get { return m_includeCoefficients; }
			set { UpdateProperty(ref m_includeCoefficients, value); }
		}

        #endregion

        #region public bool IncludeSchwarz { get; set; }

        /// <summary>
        /// Should the Schwarz statistic be included on a rolling regression.
        /// </summary>
        [ManuscriptProperty("Include Schwarz", Default = false)]
        public bool IncludeSchwarz
		{
			get { return m_includeSchwarz; }
			set { UpdateProperty(ref m_includeSchwarz, value); }
		}

        #endregion

        #region public bool IncludePValues { get; set; }

        /// <summary>
        /// Should p-values be included on a in-rolling regression
        /// </summary>
        [ManuscriptProperty("Include P-values", Default = false)]
        public bool IncludePValues
		{
			get { return m_includePValues; }
			set { UpdateProperty(ref m_includePValues, value); }
		}

        #endregion

        #region public bool IncludeTValues { get; set; }

        /// <summary>
        /// Should t-values be included on a in-rolling regression
        /// </summary>
        [ManuscriptProperty("Include T-values", Default = false)]
        public bool IncludeTValues
		{
			get { return m_includeTValues; }
			set { UpdateProperty(ref m_includeTValues, value); }
		}

        #endregion

        #region public bool IncludeDurbinWatson { get; set; }

        /// <summary>
        /// Should Durbin-Watson statistic be included on a in-rolling regression
        /// </summary>
        [ManuscriptProperty("Include Durbin-Watson", Default = false)]
        public bool IncludeDurbinWatson
		{
			get { return m_includeDurbinWatson; }
			set { UpdateProperty(ref m_includeDurbinWatson, value); }
		}

        #endregion

        #region public bool IncludeR2 { get; set; }

        /// <summary>
        /// Should rolling R2 statistic be included on a in-rolling regression
        /// </summary>
        [ManuscriptProperty("Include R2", Default = false)]
        public bool IncludeR2
		{
			get { return m_includeR2; }
			set { UpdateProperty(ref m_includeR2, value); }
		}

        #endregion

        #region public PointInTime CalculationRangeStart

        /// <summary>
        /// The start time for all the calculations.
        /// </summary>
        [ManuscriptProperty("Start of estimation sample range", Default = "")]
        public PointInTime CalculationRangeStart
        {
            get { return m_calculationRangeStart; }
            set { UpdateProperty(ref m_calculationRangeStart, value); }
        }

		#endregion

        #region public bool CalculateResidualsOnForecasts { get; set; }

        /// <summary>
        /// The flag to say if residuals should be calculated on forecasts
        /// </summary>
        [ManuscriptProperty("Flag to calculate residuals on forecasts", Default = false)]
        public bool CalculateResidualsOnForecasts
        {
            get => m_calculateResidualsOnForecasts;
            set => UpdateProperty(ref m_calculateResidualsOnForecasts, value);
        }

		#endregion

		#region public PointInTime CalculationRangeEnd

		/// <summary>
		/// The end time for all the calculations.
		/// </summary>
		[ManuscriptProperty("End of estimation sample range", Default = "")]
        public PointInTime CalculationRangeEnd
        {
            get { return m_calculationRangeEnd; }
            set { UpdateProperty(ref m_calculationRangeEnd, value); }
        }

		#endregion

        #region public bool NoIntercept { get; set; }

        /// <summary>
        /// Flag to specify wether or not the model shouldn't have an intercept or not.
        /// </summary>
        [ManuscriptProperty("No intercept", Default = false)]
        public bool NoIntercept
        {
            get { return m_noIntercept; }
            set { UpdateProperty(ref m_noIntercept, value); }
        }

		#endregion

		#region public bool OutputResidualsSeries { get; set; }

		/// <summary>
		/// Should the series be output as residuals
		/// </summary>
		[ManuscriptProperty("Output the residuals as a series", Default = false)]
		public bool OutputResidualsSeries
		{
			get { return m_outputResidualsSeries; }
			set { UpdateProperty(ref m_outputResidualsSeries, value); }
		}

		#endregion

		#region public string EstimationChannelId { get; set; }

		/// <summary>
		/// The channel id of the estimation series.
		/// </summary>
		[ManuscriptProperty("Channel Id of the estimation")]
		public string EstimationChannelId
        {
            get { return m_estimationChannelId; }
            set { UpdateProperty(ref m_estimationChannelId, value); }
        }

		#endregion

		#region public string ResidualsChannelId { get; set; }

		/// <summary>
		/// The channel id of the residuals series.
		/// </summary>
		[ManuscriptProperty("Channel Id of the residuals")]
		public string ResidualsChannelId
        {
            get { return m_residualsChannelId; }
            set { UpdateProperty(ref m_residualsChannelId, value); }
        }

		#endregion

		#region public string UpperStdDevChannelId { get; set; }

		/// <summary>
		/// The channel id of the upper standard deviation series.
		/// </summary>
		[ManuscriptProperty("Channel id of the upper standard deviation")]
		public string UpperStdDevChannelId
        {
            get { return m_upperStdDevChannelId; }
            // Assigning here does not go through UpdateProperty, so no change notification is
            // raised. ShowStandardDeviation fills this id before it notifies.
            set { m_upperStdDevChannelId = value; }
        }

		#endregion

		#region public string ModelName { get; set; }

		/// <summary>
		/// The model name.
		/// </summary>
		[ManuscriptProperty("The model name", Default = "Hopefully noone ever uses this default name since if it is used, the model may disappear.")]
		public string ModelName
        {
            get { return m_modelName; }
            set { UpdateProperty(ref m_modelName, value); }
        }

		#endregion

		#region public string LowerStdDevChannelId { get; set; }

		/// <summary>
		/// The channel id of the lower standard deviation series.
		/// </summary>
		[ManuscriptProperty("Channel id of the lower standard deviation")]
		public string LowerStdDevChannelId
        {
            // Like the upper id, this is assigned directly, and its change is reported only
            // through ShowStandardDeviation's notification.
            get { return m_lowerStdDevChannelId; }
            set { m_lowerStdDevChannelId = value; }
        }

		#endregion

		#region public string UpperConfidenceBandChannelId { get; set; }

		/// <summary>
		/// The channel id of the upper confidence band.
		/// </summary>
		[ManuscriptProperty("Channel id for the upper confidence band")]
		public string UpperConfidenceBandChannelId
        {
            // This is assigned directly without notification. ShowForecastConfidenceBands fills it
            // before raising its own change.
            get { return m_upperConfidenceBandChannelId; }
            set { m_upperConfidenceBandChannelId = value; }
        }

		#endregion

		#region public string LowerConfidenceBandChannelId { get; set; }

		/// <summary>
		/// The channel id of the lower confidence band.
		/// </summary>
		[ManuscriptProperty("Channel id of the lower confidence band")]
		public string LowerConfidenceBandChannelId
        {
            // This is assigned directly without notification. ShowForecastConfidenceBands fills it
            // before raising its own change.
            get { return m_lowerConfidenceBandChannelId; }
            set { m_lowerConfidenceBandChannelId = value; }
        }

		#endregion

		#region public bool DoForecasts { get; set; }

		/// <summary>
		/// The flag to say forecasting is to be done.
		/// </summary>
		[ManuscriptProperty("Calculate forecasts", Default = false)]
		public bool DoForecasts
        {
            get { return m_doForecasts; }
            set { UpdateProperty(ref m_doForecasts, value); }
        }

		#endregion

		#region public bool DoDynamicForecasts { get; set; }

		/// <summary>
		/// The flag to say forecasting is to be done dynamically.
		/// </summary>
		[ManuscriptProperty("Allow dynamic forecasts", Default = false)]
		public bool DoDynamicForecasts
        {
            get { return m_doDynamicForecasts; }
            set { UpdateProperty(ref m_doDynamicForecasts, value); }
        }

		#endregion

		#region public string R2ChannelId { get; set; }

		/// <summary>
		/// The channel id of the R^2
		/// </summary>
		[ManuscriptProperty("Channel Id of the R2 channel id")]
		public string R2ChannelId
		{
			get { return m_r2ChannelId; }
			set { UpdateProperty(ref m_r2ChannelId, value); }
		}

		#endregion

		#region public string DurbinWatsonChannelId { get; set; }

		/// <summary>
		/// The channel id of the Durbin-Watson
		/// </summary>
		[ManuscriptProperty("Channel Id of the durbin-watson channel id")]
		public string DurbinWatsonChannelId
		{
			get { return m_durbinWatsonChannelId; }
			set { UpdateProperty(ref m_durbinWatsonChannelId, value); }
		}

		#endregion

		#region public string SchwarzChannelId { get; set; }

		/// <summary>
		/// The channel id of the Schwarz
		/// </summary>
		[ManuscriptProperty("Channel Id of the Schwarz channel id")]
		public string SchwarzChannelId
        {
            get { return m_schwarzChannelId; }
            set { UpdateProperty(ref m_schwarzChannelId, value); }
        }

        #endregion

        #region public PointInTime ForecastEndTime

        /// <summary>
        /// The end time of the dates to forecast for.
        /// </summary>
        [ManuscriptProperty("End point in time for doing forecasts", Default = "")]
        public PointInTime ForecastEndTime
        {
            get { return m_forecastEndTime; }
            set { UpdateProperty(ref m_forecastEndTime, value); }
        }

        #endregion

        #region public bool ShowStandardDeviation

        /// <summary>
        /// Flag to say if standard deviation bands are required
        /// </summary>
        [ManuscriptProperty("Show bands of standard deviation", Default = false, DirectsOtherProperties = true)]
        public bool ShowStandardDeviation
        {
            get { return m_showStandardDeviation; }
            // The ids are created before UpdateProperty runs, so listeners reacting to the flag
            // already find both band channels present.
            set
            {
                if (value)
                {
                    // Only a null id is replaced. Existing ids are kept, so toggling the bands off
                    // and on reuses the same channels. Turning the flag off leaves the ids in
                    // place.
                    if (UpperStdDevChannelId == null)
                        UpperStdDevChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                    if (LowerStdDevChannelId == null)
                        LowerStdDevChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                }

                UpdateProperty(ref m_showStandardDeviation, value);
            }
        }

        #endregion

        #region public double StandardDeviationFactor

        /// <summary>
        /// Factor to multiply the standard deviation when creating the upper and lower bands.
        /// </summary>
        [ManuscriptProperty("Factor for standard deviation bands", Default = 1.0)]
        public double StandardDeviationFactor
        {
            get { return m_standardDeviationFactor; }
            // The approximate comparison stops tiny floating-point differences from counting as a
            // change and raising notifications.
            set { UpdateProperty(ref m_standardDeviationFactor, value, NumericalUtilities.AreValuesApproximatelyEqual); }
        }

        #endregion

        #region public bool ShowForecastConfidenceBands

        /// <summary>
        /// Flag to say if confidence bands are required alongside the forecast values.
        /// </summary>
        [ManuscriptProperty("Show confidence bands with forecasted values", Default = false, DirectsOtherProperties = true)]
        public bool ShowForecastConfidenceBands
        {
            get { return m_showForecastConfidenceBands; }
            // This follows the same order as ShowStandardDeviation: missing ids first, then the
            // notifying update.
            set
            {
                if (value)
                {
                    // Only null ids are replaced, so channels created earlier keep their ids
                    // across toggles.
                    if (UpperConfidenceBandChannelId == null)
                        UpperConfidenceBandChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                    if (LowerConfidenceBandChannelId == null)
                        LowerConfidenceBandChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                }

                UpdateProperty(ref m_showForecastConfidenceBands, value);
            }
        }

        #endregion

        #region public double ConfidenceProbability

        /// <summary>
        /// Confidence probability for forecast confidence bands.
        /// </summary>
        [ManuscriptProperty("Confidence probability for forecast bands", Default = 95.0)]
        public double ConfidenceProbability
        {
            get { return m_confidenceProbability; }
            // The approximate comparison treats near-equal probabilities as unchanged, so no
            // notification is raised for them.
            set { UpdateProperty(ref m_confidenceProbability, value, NumericalUtilities.AreValuesApproximatelyEqual); }
        }

        #endregion
    }
}

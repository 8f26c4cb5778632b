using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.Regression
{
    using System;

    using ZallaRen.Analytics.Document;
    using ZallaRen.DataSeries;
    using ZallaRen.Utilities;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Numerics;

    /// <summary>
    /// The base linear regression model properties class.
    /// </summary>
    /// <seealso cref="PropertyChangedBase" />
    public abstract class BaseRegressionModel : PropertyChangedBase
    {
        /// <summary>
        /// The calculation range start.
        /// </summary>
        private PointInTime m_calculationRangeStart = PointInTime.Empty;

        /// <summary>
        /// The calculation range end.
        /// </summary>
        private PointInTime m_calculationRangeEnd = PointInTime.Empty;

        /// <summary>
        /// The forecast end time.
        /// </summary>
        private PointInTime m_forecastEndTime = PointInTime.Empty;

        /// <summary>
        /// The standard deviation factor.
        /// </summary>
        private double m_standardDeviationFactor = 1;

        /// <summary>
        /// The confidence probability.
        /// </summary>
        private double m_confidenceProbability = 95;

        #region Private Member Variables

        /// <summary>
        /// A value indicating whether to output the residuals as a series or not.
        /// </summary>
        private bool m_outputResidualsSeries;

        /// <summary>
        /// A value indicating whether to use an intercept or not.
        /// </summary>
        private bool m_noIntercept;

        /// <summary>
        /// A value indicating whether to calculate forecasts or not.
        /// </summary>
        private bool m_doForecasts;

        /// <summary>
        /// When true, then dynamic forecasts are allowed.
        /// </summary>
        private bool m_doDynamicForecasts;

        /// <summary>
        /// When true, the standard deviation bands are shown.
        /// </summary>
        private bool m_showStandardDeviation;

        /// <summary>
        /// When true, confidence bands with forecasted values are shown. 
        /// </summary>
        private bool m_showForecastConfidenceBands;

        /// <summary>
        /// The estimation channel id.
        /// </summary>
        private string m_estimationChannelId;

        /// <summary>
        /// The residuals channel id.
        /// </summary>
        private string m_residualsChannelId;

        /// <summary>
        /// The upper standard deviation channel id.
        /// </summary>
        private string m_upperStdDevChannelId;

        /// <summary>
        /// The lower standard deviation channel id.
        /// </summary>
        private string m_lowerStdDevChannelId;

        /// <summary>
        /// The upper confidence band channel id.
        /// </summary>
        private string m_upperConfidenceBandChannelId;

        /// <summary>
        /// The lower confidence band channel id.
        /// </summary>
        private string m_lowerConfidenceBandChannelId;

        /// <summary>
        /// The model name.
        /// </summary>
        private string m_modelName;

        /// <summary>
        /// The calculate residuals on forecasts.
        /// </summary>
        private bool m_calculateResidualsOnForecasts;

        /// <summary>
        /// The r 2 channel id.
        /// </summary>
        private string m_r2ChannelId;

        /// <summary>
        /// The durbin watson channel id.
        /// </summary>
        private string m_durbinWatsonChannelId;

        /// <summary>
        /// The schwarz channel id.
        /// </summary>
        private string m_schwarzChannelId;

        #endregion Private Member Variables

        /// <summary>
        /// Gets a value indicating whether this regression model is document model.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is document model; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsDocumentModel { get; }

        #region Public Properties

        /// <summary>
        /// Gets or sets the start point in time of the range of observations to be calculated.
        /// </summary>
        [ManuscriptProperty("Start of estimation sample range", Default = "")]
        public PointInTime CalculationRangeStart
        {
            get
            {
                return this.m_calculationRangeStart;
            }

            set
            {
                // UpdateProperty is handed the field by reference so it can both store the new
                // value and raise the change notification in one call; the other setters in this
                // class follow the same pattern unless noted.
                this.UpdateProperty(ref this.m_calculationRangeStart, value);
            }
        }

        /// <summary>
        /// Gets or sets the calculate residuals on forecasts.
        /// </summary>
        [ManuscriptProperty("Flag to calculate residuals on forecasts", Default = false)]
        public bool CalculateResidualsOnForecasts
        {
            get
            {
                return this.m_calculateResidualsOnForecasts;
            }

            set
            {
                this.UpdateProperty(ref this.m_calculateResidualsOnForecasts, value);
            }
        }

        /// <summary>
        /// Gets or sets the end point in time of the range of observations to be calculated.
        /// </summary>
        [ManuscriptProperty("End of estimation sample range", Default = "")]
        public PointInTime CalculationRangeEnd
        {
            get
            {
                return this.m_calculationRangeEnd;
            }

            set
            {
                this.UpdateProperty(ref this.m_calculationRangeEnd, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an intercept is excluded.
        /// </summary>
        [ManuscriptProperty("No intercept", Default = false)]
        public bool NoIntercept
        {
            get
            {
                return this.m_noIntercept;
            }

            set
            {
                this.UpdateProperty(ref this.m_noIntercept, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to output the residuals as a series.
        /// </summary>
        [ManuscriptProperty("Output the residuals as a series", Default = false)]
        public bool OutputResidualsSeries
        {
            get
            {
                return this.m_outputResidualsSeries;
            }

            set
            {
                this.UpdateProperty(ref this.m_outputResidualsSeries, value);
            }
        }

        /// <summary>
        /// Gets or sets the estimation channel id.
        /// </summary>
        [ManuscriptProperty("Channel Id of the estimation")]
        public string EstimationChannelId
        {
            get
            {
                return this.m_estimationChannelId;
            }

            set
            {
                // This setter stores and notifies on every assignment, even when the id is
                // unchanged, so assigning the same id again still raises PropertyChanged.
                this.m_estimationChannelId = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the residuals channel id.
        /// </summary>
        [ManuscriptProperty("Channel Id of the residuals")]
        public string ResidualsChannelId
        {
            get
            {
                return this.m_residualsChannelId;
            }

            set
            {
                // As with the estimation id, the value is stored and PropertyChanged raised even
                // when the id is the same as before.
                this.m_residualsChannelId = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the upper standard deviation channel id.
        /// </summary>
        /// <value>The upper standard deviation channel id.</value>
        [ManuscriptProperty("Channel id of the upper standard deviation")]
        public string UpperStdDevChannelId
        {
            get
            {
                return this.m_upperStdDevChannelId;
            }

            set
            {
                this.UpdateProperty(ref this.m_upperStdDevChannelId, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the model.
        /// </summary>
        [ManuscriptProperty("The model name", Default = "Model 1")]
        public string ModelName
        {
            get
            {
                return this.m_modelName;
            }

            set
            {
                this.UpdateProperty(ref this.m_modelName, value);
            }
        }

        /// <summary>
        /// Gets or sets the lower standard deviation channel id.
        /// </summary>
        /// <value>The lower standard deviation channel id.</value>
        [ManuscriptProperty("Channel id of the lower standard deviation")]
        public string LowerStdDevChannelId
        {
            get
            {
                return this.m_lowerStdDevChannelId;
            }

            set
            {
                this.UpdateProperty(ref this.m_lowerStdDevChannelId, value);
            }
        }

        /// <summary>
        /// Gets or sets the upper confidence band channel id.
        /// </summary>
        /// <value>The upper confidence band channel id.</value>
        [ManuscriptProperty("Channel id for the upper confidence band")]
        public string UpperConfidenceBandChannelId
        {
            get
            {
                return this.m_upperConfidenceBandChannelId;
            }

            set
            {
                this.UpdateProperty(ref this.m_upperConfidenceBandChannelId, value);
            }
        }

        /// <summary>
        /// Gets or sets the lower confidence band channel id.
        /// </summary>
        /// <value>The lower confidence band channel id.</value>
        [ManuscriptProperty("Channel id of the lower confidence band")]
        public string LowerConfidenceBandChannelId
        {
            get
            {
                return this.m_lowerConfidenceBandChannelId;
            }

            set
            {
                this.UpdateProperty(ref this.m_lowerConfidenceBandChannelId, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to do forecasts.
        /// </summary>
        [ManuscriptProperty("Calculate forecasts", Default = false)]
        public bool DoForecasts
        {
            get
            {
                return this.m_doForecasts;
            }

            set
            {
                this.UpdateProperty(ref this.m_doForecasts, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to do dynamic forecasts.
        /// </summary>
        [ManuscriptProperty("Allow dynamic forecasts", Default = false)]
        public bool DoDynamicForecasts
        {
            get
            {
                return this.m_doDynamicForecasts;
            }

            set
            {
                this.UpdateProperty(ref this.m_doDynamicForecasts, value);
            }
        }

        /// <summary>
        /// Gets or sets the r2 channel id.
        /// </summary>
        /// <value>The r2 channel id.</value>
        [ManuscriptProperty("Channel Id of the R2 channel id")]
        public string R2ChannelId
        {
            get { return this.m_r2ChannelId; }
            set
            {
                // Stored and announced on every assignment, with no check that the value differs.
                this.m_r2ChannelId = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the durbin watson channel id.
        /// </summary>
        /// <value>The durbin watson channel id.</value>
        [ManuscriptProperty("Channel Id of the durbin-watson channel id")]
        public string DurbinWatsonChannelId
        {
            get { return this.m_durbinWatsonChannelId; }
            set
            {
                this.m_durbinWatsonChannelId = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the schwarz channel id.
        /// </summary>
        /// <value>The schwarz channel id.</value>
        [ManuscriptProperty("Channel Id of the Schwarz channel id")]
        public string SchwarzChannelId
        {
            get { return this.m_schwarzChannelId; }
            set
            {
                this.m_schwarzChannelId = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the end point in time for doing forecasts.
        /// </summary>
        [ManuscriptProperty("End point in time for doing forecasts", Default = "")]
        public PointInTime ForecastEndTime
        {
            get
            {
                return this.m_forecastEndTime;
            }

            set
            {
                this.UpdateProperty(ref this.m_forecastEndTime, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show standard deviation not.
        /// </summary>
        /// <value><c>true</c> if show standard deviation; otherwise, <c>false</c>.</value>
        [ManuscriptProperty("Show bands of standard deviation", Default = false)]
        public bool ShowStandardDeviation
        {
            get
            {
                return this.m_showStandardDeviation;
            }

            set
            {
                this.UpdateProperty(ref this.m_showStandardDeviation, value);
            }
        }

        /// <summary>
        /// Gets or sets the standard deviation factor.
        /// </summary>
        [ManuscriptProperty("Factor for standard deviation bands", Default = 1d)]
        public double StandardDeviationFactor
        {
            get
            {
                return this.m_standardDeviationFactor;
            }

            set
            {
                // Doubles are compared approximately rather than with ==, so a factor that differs
                // only by rounding noise does not raise a change notification.
                if (!this.m_standardDeviationFactor.AreValuesApproximatelyEqual(value))
                {
                    this.m_standardDeviationFactor = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show forecast confidence bands].
        /// </summary>
        /// <value><c>true</c> if [show forecast confidence bands]; otherwise, <c>false</c>.</value>
        [ManuscriptProperty("Show confidence bands with forecasted values", Default = false)]
        public bool ShowForecastConfidenceBands
        {
            get
            {
                return this.m_showForecastConfidenceBands;
            }

            set
            {
                this.UpdateProperty(ref this.m_showForecastConfidenceBands, value);
            }
        }

        /// <summary>
        /// Gets or sets the confidence probability.
        /// </summary>
        /// <value>The confidence probability.</value>
        [ManuscriptProperty("Confidence probability for forecast bands", Default = 95d)]
        public double ConfidenceProbability
        {
            get
            {
                return this.m_confidenceProbability;
            }

            set
            {
                // Kept on the same scale as the default of 95, and compared approximately so
                // rounding noise does not count as a change.
                if (!this.m_confidenceProbability.AreValuesApproximatelyEqual(value))
                {
                    this.m_confidenceProbability = value;
                    this.OnPropertyChanged();
                }
            }
        }
        #endregion Public Properties

        /// <summary>
        /// Copies the properties to the destination from the source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="copyChannelIds">if set to <c>true</c> [copy channel ids].</param>
        /// <exception cref="System.ArgumentNullException">source</exception>
        public virtual void CopyProperties(BaseRegressionModel source, bool copyChannelIds)
        {
            // Every property below is read from source, so a null source is rejected before
            // anything on this instance is touched.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Each assignment goes through its public setter, so every copied value that differs
            // raises its own change notification.
            this.CalculationRangeEnd = source.CalculationRangeEnd;
            this.CalculationRangeStart = source.CalculationRangeStart;
            this.ConfidenceProbability = source.ConfidenceProbability;
            this.DoDynamicForecasts = source.DoDynamicForecasts;
            this.DoForecasts = source.DoForecasts;
            this.ForecastEndTime = source.ForecastEndTime;
            this.NoIntercept = source.NoIntercept;
            // When ids are copied, both models point at the same output channels; otherwise each
            // id that the source has set gets a freshly created id, so the copy writes to channels
            // of its own.
            if (copyChannelIds)
            {
                this.EstimationChannelId = source.EstimationChannelId;
                this.LowerConfidenceBandChannelId = source.LowerConfidenceBandChannelId;
                this.LowerStdDevChannelId = source.LowerStdDevChannelId;
                this.ResidualsChannelId = source.ResidualsChannelId;
                this.UpperConfidenceBandChannelId = source.UpperConfidenceBandChannelId;
                this.UpperStdDevChannelId = source.UpperStdDevChannelId;
                this.R2ChannelId = source.R2ChannelId;
                this.DurbinWatsonChannelId = source.DurbinWatsonChannelId;
                this.SchwarzChannelId = source.SchwarzChannelId;
            }
            else
            {
                // An id that is null or empty on the source stays as it is on this instance, so a
                // copy never gains an output channel that the source did not have.
                if (!string.IsNullOrEmpty(source.EstimationChannelId))
                {
                    this.EstimationChannelId = AnalyticsProperties.Manuscript.CreateChannelId();
                }

                if (!string.IsNullOrEmpty(source.LowerConfidenceBandChannelId))
                {
                    this.LowerConfidenceBandChannelId = AnalyticsProperties.Manuscript.CreateChannelId();
                }

                if (!string.IsNullOrEmpty(source.LowerStdDevChannelId))
                {
                    this.LowerStdDevChannelId = AnalyticsProperties.Manuscript.CreateChannelId();
                }

                if (!string.IsNullOrEmpty(source.ResidualsChannelId))
                {
                    this.ResidualsChannelId = AnalyticsProperties.Manuscript.CreateChannelId();
                }

                if (!string.IsNullOrEmpty(source.UpperConfidenceBandChannelId))
                {
                    this.UpperConfidenceBandChannelId = AnalyticsProperties.Manuscript.CreateChannelId();
                }

                if (!string.IsNullOrEmpty(source.UpperStdDevChannelId))
                {
                    this.UpperStdDevChannelId = AnalyticsProperties.Manuscript.CreateChannelId();
                }

                if (!string.IsNullOrEmpty(source.R2ChannelId))
                {
                    this.R2ChannelId = AnalyticsProperties.Manuscript.CreateChannelId();
                }

                if (!string.IsNullOrEmpty(source.DurbinWatsonChannelId))
                {
                    this.DurbinWatsonChannelId = AnalyticsProperties.Manuscript.CreateChannelId();
                }

                if (!string.IsNullOrEmpty(source.SchwarzChannelId))
                {
                    this.SchwarzChannelId = AnalyticsProperties.Manuscript.CreateChannelId();
                }
            }

            // The residuals, band and factor settings are copied whichever way the channel ids
            // were handled.
            this.ModelName = source.ModelName;
            this.OutputResidualsSeries = source.OutputResidualsSeries;
            this.ShowForecastConfidenceBands = source.ShowForecastConfidenceBands;
            this.ShowStandardDeviation = source.ShowStandardDeviation;
            this.StandardDeviationFactor = source.StandardDeviationFactor;
            // ShowForecastConfidenceBands is copied but the class's own confidence probability
            // came from ConfidenceProbability above; OutputResidualsSeries and this flag complete
            // the non-id settings.
            this.CalculateResidualsOnForecasts = source.CalculateResidualsOnForecasts;
        }
    }
}

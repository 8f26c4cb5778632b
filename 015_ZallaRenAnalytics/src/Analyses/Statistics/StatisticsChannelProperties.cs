namespace ZallaRen.Analytics.Analyses.Statistics
{
    using ZallaRen.Analytics.Document;

    /// <summary>
    /// Channel properties for element.
    /// </summary>
    public class StatisticsChannelProperties : ListChannelBase
    {
        #region Fields

        /// <summary>
        /// Backing fields start at type defaults rather than the attribute Defaults, so the Default
        /// values are not applied by this class itself.
        /// </summary>
        private StatisticsCalculationMethod m_calculationMethod;
        private bool m_calculateStdDev;
        private DisplayMethod m_displayMethod;
        private double m_confidenceInterval;
        private double m_percentile;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a method specifying what statistical tools, if any, that should be calculated.
        /// </summary>
        /// <value>
        /// The calculation method.
        /// </value>
        [ManuscriptProperty("Statistics calculation method", Default = StatisticsCalculationMethod.None, DirectsOtherProperties = true)]
        public StatisticsCalculationMethod CalculationMethod
        {
            get
            {
                return this.m_calculationMethod;
            }

            set
            {
                // Setting the same value again neither recomputes the output channel id nor raises
                // a change notice.
                if (value != this.m_calculationMethod)
                {
                    this.m_calculationMethod = value;
                    // Recomputed before the change notice, so listeners already see the matching
                    // output channel id.
                    UpdateOutputCalculationChannelId();
                    this.OnPropertyChanged("CalculationMethod");
                }
            }
        }

        /// <summary>
        /// Updates the output calculation channel identifier.
        /// </summary>
        private void UpdateOutputCalculationChannelId()
        {
            // An output channel exists only when a method is chosen and the display method is
            // Statistic; both setters call this so the rule holds whichever property changes last.
            if (this.CalculationMethod != StatisticsCalculationMethod.None && this.DisplayMethod == DisplayMethod.Statistic)
            {
                // An existing id is kept, so turning the statistic off and on keeps the same
                // channel id only while the condition stays true.
                if (OutputCalculationChannelId == null)
                {
                    OutputCalculationChannelId = CreateChannelPropertiesId();
                }
            }
            else
            {
                // Clearing drops the id, so re-enabling later creates a new one.
                OutputCalculationChannelId = null;
            }
        }

        /// <summary>
        /// Gets or sets whether the standard deviations of the inputseries should be calculated or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if [calculate standard deviation]; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Smoothing std.dev. setting", Default = false, DirectsOtherProperties = true)]
        public bool CalculateStdDev
        {
            get
            {
                return this.m_calculateStdDev;
            }

            set
            {
                if (value != this.m_calculateStdDev)
                {
                    this.m_calculateStdDev = value;
                    // Both standard deviation channel ids are created together and cleared
                    // together, so they are either both set or both null after this setter runs.
                    if (this.m_calculateStdDev)
                    {
                        // Existing ids are reused rather than replaced, so channels set up from
                        // stored settings keep their ids.
                        if (UpperStdDevChannelId == null)
                        {
                            UpperStdDevChannelId = CreateChannelPropertiesId();
                        }
                        if (LowerStdDevChannelId == null)
                        {
                            LowerStdDevChannelId = CreateChannelPropertiesId();
                        }
                    }
                    else
                    {
                        UpperStdDevChannelId = null;
                        LowerStdDevChannelId = null;
                    }
                    this.OnPropertyChanged("CalculateStdDev");
                }
            }
        }

        /// <summary>
        /// Gets or sets a method specifying how the series should be displayed.
        /// </summary>
        /// <value>
        /// The display method.
        /// </value>
        [ManuscriptProperty("Statistics display method", Default = DisplayMethod.Both, DirectsOtherProperties = true)]
        public DisplayMethod DisplayMethod
        {
            get
            {
                return this.m_displayMethod;
            }

            set
            {
                if (value != this.m_displayMethod)
                {
                    this.m_displayMethod = value;
                    // The display method is part of the output channel condition, so the id has to
                    // be recomputed here too.
                    UpdateOutputCalculationChannelId();
                    this.OnPropertyChanged("DisplayMethod");
                }
            }
        }

        /// <summary>
        /// Gets or sets the confidence interval.
        /// </summary>
        /// <value>
        /// The confidence interval.
        /// </value>
        [ManuscriptProperty("Statistics confidence interval", Default = 68.3)]
        public double ConfidenceInterval
        {
            get
            {
                return this.m_confidenceInterval;
            }

            set
            {
                // Unlike the setters above, this setter touches no child channel ids.
                UpdateProperty(ref this.m_confidenceInterval, value);
            }
        }

        /// <summary>
        /// Gets or sets the percentile.
        /// </summary>
        /// <value>
        /// The percentile.
        /// </value>
        [ManuscriptProperty("Percentile", Default = 50.0)]
        public double Percentile
        {
            get
            {
                return this.m_percentile;
            }

            set
            {
                UpdateProperty(ref this.m_percentile, value);
            }
        }
        #endregion

        #region Child channel Id's

        /// <summary>
        /// The child channel id for the statistical calculations.
        /// This serie is aggregate of the two stddev series.
        /// </summary>
        /// <value>
        /// The channel identifier for the smoothing.
        /// </value>
        [ManuscriptProperty("Channel Id for statistical calculation output.")]
        public string OutputCalculationChannelId { get; set; }

        /// <summary>
        /// Gets or sets upper standard deviation channel identifier.
        /// </summary>
        /// <value>
        /// The channel identifier for the upper threshold.
        /// </value>
        [ManuscriptProperty("Channel Id for upper std. dev.")]
        public string UpperStdDevChannelId { get; set; }

        /// <summary>
        /// Gets or sets the lower standard deviation channel identifier.
        /// </summary>
        /// <value>
        /// The channel identifier for the lower threshold.
        /// </value>
        [ManuscriptProperty("Channel Id for lower std. dev.")]
        public string LowerStdDevChannelId { get; set; }
        #endregion
    }
}

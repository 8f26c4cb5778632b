using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.Statistics2
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.DataSeries;
    using ZallaRen.Utilities;

    using System;
    using ZallaRen.Common.Entities;

    /// <summary>
    /// Properties for a single statistical method of the statistics2 calculation element.
    /// </summary>
    public class StatisticsMethodProperties : ListChannelBase
    {
        /// <summary>
        /// Field initializers below match the ManuscriptProperty Defaults, so a new instance starts
        /// at the documented defaults.
        /// </summary>
        private CalculationMethod m_method;
        private bool m_calculateStdDev;
        private bool m_isOrdinal;
        private bool m_useDefaultChannelId;
        private PointInTime m_start = PointInTime.Empty;
        private PointInTime m_end = PointInTime.Empty;
        private bool m_extrapolateValue = true;
        private double m_confidenceInterval = 68.3;
        private double m_percentile = 50.0;

        /// <summary>
        /// Constructs a new instance of the <see cref="StatisticsMethodProperties"/> class.
        /// </summary>
        public StatisticsMethodProperties()
        {
            // Only this constructor generates a fresh channel id.
            ChannelId = CreateChannelPropertiesId();
        }

        /// <summary>
        /// Constructs a new list channel for the statistics2 calculation element.
        /// </summary>
        /// <param name="listId">The Id of the list in the calculation.</param>
        public StatisticsMethodProperties(string listId)
        {
            // A null listId leaves ChannelId, AnalysisChannelId and Tag unset.
            if (listId != null)
            {
                AnalysisChannelId = listId;
                ChannelId = listId;
                // The same listId is used as analysis channel, channel and tag.
                Tag = listId;
            }
        }

        /// <summary>
        /// Builds the per-input copy of a list method; the source's marked properties are copied
        /// first and the channel ids are derived afterwards.
        /// </summary>
        public StatisticsMethodProperties(StatisticsMethodProperties source, string inputChannelId)
        {
            // Copies only properties marked with ManuscriptPropertyAttribute. IsOrdinal, ChannelId
            // and ListId are not marked this way, so they are not copied here.
            ManuscriptUtilities.ApplyProperties(
                source,
                this,
                null,
                (o, p) => Attribute.IsDefined(p, typeof(ManuscriptPropertyAttribute)));
            AnalysisChannelId = inputChannelId;
            // With UseDefaultChannelId set, the id is just the input channel id; otherwise it is
            // prefixed, for example "A" + "B" gives "AB". String concatenation treats null as
            // empty.
            ChannelId = (source.UseDefaultChannelId ? null : source.ChannelId) + inputChannelId;
            ListId = source.ListId;
            // Must run after ChannelId is set, because the derived ids are built from it.
            SetupListChannelStdDevIds(source);
        }

        public void SetupListChannelStdDevIds(StatisticsMethodProperties list)
        {
            // Appends this channel's id to the list's ids, so each input gets its own standard
            // deviation channels; a null list id results in just ChannelId.
            UpperStdDevChannelId = list.UpperStdDevChannelId + ChannelId;
            LowerStdDevChannelId = list.LowerStdDevChannelId + ChannelId;
        }

        /// <summary>
        /// The Channel id for the channel.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the selected child channel.
        /// </summary>
        /// <value>
        /// The child channel ID.
        /// </value>
        [ManuscriptProperty("The underlying channel id")]
        public string AnalysisChannelId { get; set; }
        /// <summary>
        /// The list operation tag.
        /// </summary>
        [ManuscriptProperty("The list operation tag", Default = null)]
        public string Tag { get; set; }

        #region Property Calculation Method

        /// <summary>
        /// Gets and sets The statistical method to use when resampling the series.
        /// </summary>
        [ManuscriptProperty("The statistical method", Default = CalculationMethod.None)]
        public CalculationMethod Method
        {
            get => this.m_method;

            set
            {
                this.UpdateProperty(ref this.m_method, value);
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets whether we should use the default channel id or not.
        /// </summary>
        [ManuscriptProperty("Use default channel id", Default = false)]
        public bool UseDefaultChannelId
        {
            get => this.m_useDefaultChannelId;

            set
            {
                _ = this.UpdateProperty(ref this.m_useDefaultChannelId, value);
            }
        }

        /// <summary>
        /// Gets or sets is the percentile state.
        /// </summary>
        /// <value>
        /// The percentile.
        /// </value>
        [ManuscriptProperty("Percentile", Default = 50.0)]
        public double Percentile
        {
            get => this.m_percentile;

            set
            {
                // An approximate comparison stops tiny floating-point differences from raising
                // change notices.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(value, this.m_percentile))
                {
                    this.m_percentile = value;
                    this.OnPropertyChanged(nameof(this.Percentile));
                }
            }
        }

        /// <summary>
        /// Gets and sets whether to extrapolate a value for the final time period.
        /// </summary>
        [ManuscriptProperty("Whether to extrapolate value", Default = true)]
        public bool ExtrapolateValue
        {
            get => this.m_extrapolateValue;

            set
            {
                _ = this.UpdateProperty(ref this.m_extrapolateValue, value);
            }
        }

        /// <summary>
        /// Gets and sets the PointInTime to start calculating from.
        /// </summary>
        [ManuscriptProperty("The start point for the statistical method")]
        public PointInTime Start
        {
            get => this.m_start;

            set
            {
                _ = this.UpdateProperty(ref this.m_start, value);
            }
        }

        /// <summary>
        /// Gets and sets the PointInTime to end the list at.
        /// </summary>
        [ManuscriptProperty("The end point for the statistical method")]
        public PointInTime End
        {
            get => this.m_end;

            set
            {
                _ = this.UpdateProperty(ref this.m_end, value);
            }
        }

        /// <summary>
        /// Gets and sets the confidence interval.
        /// </summary>
        [ManuscriptProperty("Statistics confidence interval", Default = 68.3)]
        public double ConfidenceInterval
        {
            get => this.m_confidenceInterval;

            set
            {
                // An approximate comparison stops tiny floating-point differences from raising
                // change notices.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(this.m_confidenceInterval, value))
                {
                    this.m_confidenceInterval = value;
                    this.OnPropertyChanged(nameof(this.ConfidenceInterval));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the standard deviations of the input list should be calculated or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if [calculate standard deviation]; otherwise, <c>false</c>.
        /// </value>
        [ManuscriptProperty("Smoothing std.dev. setting", Default = false)]
        public bool CalculateStdDev
        {
            get => this.m_calculateStdDev;

            // Unlike the channel-level property, changing this creates or clears no standard
            // deviation channel ids.
            set
            {
                _ = this.UpdateProperty(ref this.m_calculateStdDev, value);
            }
        }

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

        /// <summary>
        /// Gets or sets whether the list identifies ordinal (true) series or time series (false).
        /// </summary>
        /// <remarks>
        /// No user interaction is available to change this, and no manuscript mapping. It is relevant for the analysis element to use 
        /// correct serial type when listing.
        /// </remarks>
        [PresentationProperty]
        public bool IsOrdinal
        {
            // Marked only as a presentation property, so the attribute-based copy in the source
            // constructor skips it.
            get => this.m_isOrdinal;

            set
            {
                _ = this.UpdateProperty(ref this.m_isOrdinal, value);
            }
        }
    }
}

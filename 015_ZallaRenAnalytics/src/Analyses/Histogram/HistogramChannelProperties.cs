using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Histogram
{
	/// <summary>
	/// The histogram channel properties.
	/// </summary>
	public class HistogramChannelProperties : ListChannelBase
	{
		private PointInTime m_startRange = PointInTime.Empty;
		private PointInTime m_endRange = PointInTime.Empty;
		private bool m_isAutoBinSize = true;
		/// <summary>
		/// Keep in step with the Default = 1.06 declared on BinWidth.
		/// </summary>
		private double m_binWidth = 1.06;
		private string m_normalDistributionOutputChannelId;
		private string m_outputChannelIdXAxis;
		private string m_outputChannelIdYAxis;
		private HistogramChannelCalculationMethod m_method;
		private HistogramNormalDistributionType m_normalDistributionType;
		/// <summary>
		/// Mean and StdDev declare NaN as their stored default, while the fields start at zero.
		/// </summary>
		private double m_mean;
		private double m_stdDev;

		/// <summary>
		/// The view defined channel id where the normal distribution result from the histogram
		/// analysis should be stored.
		/// See <see cref="ChartChannelProperty"/> for more information.
		/// </summary>
		[ManuscriptProperty("Channel id for normal distribution.")]
		public string NormalDistributionOutputChannelId
		{
			get { return m_normalDistributionOutputChannelId; }
			set { UpdateProperty(ref m_normalDistributionOutputChannelId, value); }
		}

		/// <summary>
		/// Gets or sets a value that specifies where the labels should be stored.
		/// See <see cref="ChartChannelProperty"/> for more information.
		/// </summary>
		[ManuscriptProperty("Channel id for x axis.")]
		public string OutputChannelIdXAxis
		{
			get { return m_outputChannelIdXAxis; }
			set { UpdateProperty(ref m_outputChannelIdXAxis, value); }
		}

		/// <summary>
		/// Gets or sets a value that specifies where the values per section, should be stored.
		/// See <see cref="ChartChannelProperty"/> for more information.
		/// </summary>
		[ManuscriptProperty("Channel id for y axis.")]
		public string OutputChannelIdYAxis
		{
			get { return m_outputChannelIdYAxis; }
			set { UpdateProperty(ref m_outputChannelIdYAxis, value); }
		}

		/// <summary>
		/// The current selected normal distribution.
		/// </summary>
		[ManuscriptProperty("Include density/distribution series", Default = HistogramNormalDistributionType.None)]
		public HistogramNormalDistributionType NormalDistributionType
		{
			get { return m_normalDistributionType; }
			set { UpdateProperty(ref m_normalDistributionType, value); }
		}

		/// <summary>
		/// The mean.
		/// </summary>
		[ManuscriptProperty("The mean value", Default = double.NaN)]
		public double Mean
		{
			get { return m_mean; }
			set
			{
				// Near-equal doubles count as no change and raise no event, which keeps rounding
				// noise from firing notifications.
				if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_mean))
				{
					m_mean = value;
					OnPropertyChanged(nameof(Mean));
				}
			}
		}

		/// <summary>
		/// The standard deviation value.
		/// </summary>
		[ManuscriptProperty("The standard deviation value", Default = double.NaN)]
		public double StdDev
		{
			get { return m_stdDev; }
			set
			{
				// Same tolerance rule as Mean: only a change beyond approximate equality is stored
				// and raised.
				if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_stdDev))
				{
					m_stdDev = value;
					OnPropertyChanged(nameof(StdDev));
				}
			}
		}

		/// <summary>
		/// The current selected calculation method.
		/// </summary>
		[ManuscriptProperty("The start range", Default = HistogramChannelCalculationMethod.None)]
		public HistogramChannelCalculationMethod Method
		{
			get { return m_method; }
			set { UpdateProperty(ref m_method, value); }
		}

		/// <summary>
		/// Gets or sets the bin width.
		/// </summary>
		[ManuscriptProperty("The bin width", Default = 1.06)]
		public double BinWidth
		{
			get { return m_binWidth; }
			set
			{
				// A value approximately equal to the current width is dropped, so the field keeps
				// its old exact value.
				if (!NumericalUtilities.AreValuesApproximatelyEqual(value, m_binWidth))
				{
					// Set the property.
					m_binWidth = value;
					OnPropertyChanged(nameof(BinWidth));
				}
			}
		}

		/// <summary>
		/// Gets or sets whether or not to use auto calculate the bin width.
		/// </summary>
		[ManuscriptProperty("Use auto bin width", Default = true)]
		public bool IsAutoBinSize
		{
			// While this is true the bin width is calculated rather than taken from BinWidth.
			get { return m_isAutoBinSize; }
			set { UpdateProperty(ref m_isAutoBinSize, value); }
		}

		/// <summary>
		/// The start of the calculation range.
		/// </summary>
		[ManuscriptProperty("The start range", Default = "")]
		public PointInTime StartRange
		{
			get { return m_startRange; }
			set { UpdateProperty(ref m_startRange, value); }
		}

		/// <summary>
		/// The end of the calculation range.
		/// </summary>
		[ManuscriptProperty("The end range", Default = "")]
		public PointInTime EndRange
		{
			get { return m_endRange; }
			set { UpdateProperty(ref m_endRange, value); }
		}
	}
}

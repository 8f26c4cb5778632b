using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Aggregate
{
	/// <summary>
	/// Provide analysis channel properties for aggregate.
	/// </summary>
	public class AggregateChannelProperties : ListChannelBase
	{
		#region Private Fields

		/// <summary>
		/// Frequency has no declared default, so it starts at the default value of
		/// SeriesCalendarFrequency.
		/// </summary>
		private SeriesCalendarFrequency m_frequency;
		private bool m_percentage;
		private bool m_rolling;
		private PointInTime m_startDate;
		private AggregatePeriod m_period;

		#endregion

		#region · Properties ·

		/// <summary>
		/// Gets or sets the aggregate period.
		/// </summary>
		[ManuscriptProperty("Aggregate period", Default = AggregatePeriod.None)]
		public AggregatePeriod Period
		{
			get { return m_period; }
			set { UpdateProperty(ref m_period, value, nameof(Period)); }
		}
		
		/// <summary>
		/// Gets or sets the aggregate frequency.
		/// </summary>
		[ManuscriptProperty("Series calendar frequency")]
		public SeriesCalendarFrequency Frequency
		{
			get { return m_frequency; }
			set { UpdateProperty(ref m_frequency, value, nameof(Frequency)); }
		}

		/// <summary>
		/// Gets or sets the aggregate start date.
		/// </summary>
		[ManuscriptProperty("Aggregate start date", Default = "")]
		public PointInTime StartDate
		{
			get { return m_startDate; }
			set { UpdateProperty(ref m_startDate, value, nameof(StartDate)); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use percentage aggregate or not.
		/// </summary>
		[ManuscriptProperty("Aggregate to percentage", Default = false)]
		public bool Percentage
		{
			get { return m_percentage; }
			set { UpdateProperty(ref m_percentage, value, nameof(Percentage)); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use rolling aggregate or not.
		/// </summary>
		[ManuscriptProperty("Calculate a rolling aggregate", Default = false)]
		public bool Rolling
		{
			get { return m_rolling; }
			set { UpdateProperty(ref m_rolling, value, nameof(Rolling)); }
		}

		#endregion
	}
}

using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.FrequencyConversion
{
	/// <summary>
	/// Frequency conversion properties.
	/// </summary>
	public class FrequencyConversionProperties : PropertyChangedBase
	{
		/// <summary>
		/// These initial values must match the Defaults declared on MergeMode and Frequency.
		/// </summary>
		private SeriesCalendarMergeMode m_mergeMode = SeriesCalendarMergeMode.LenientSync;
		private SeriesCalendarFrequency m_frequency = SeriesCalendarFrequency.Monthly;
		private bool m_includePartialPeriods;
		
		/// <summary>
		/// The selected frequency
		/// </summary>
		[ManuscriptProperty("The selected frequency", Default = SeriesCalendarFrequency.Monthly)]
		public SeriesCalendarFrequency Frequency
		{
			get { return m_frequency; }
			set { UpdateProperty(ref m_frequency, value); }
		}

		/// <summary>
		/// The selected merge mode
		/// </summary>
		[ManuscriptProperty("The calendar merge mode", Default = SeriesCalendarMergeMode.LenientSync)]
		public SeriesCalendarMergeMode MergeMode
		{
			get { return m_mergeMode; }
			set { UpdateProperty(ref m_mergeMode, value); }
		}

		/// <summary>
		/// Rather to include partial periods.
		/// See <see cref="FrequencyConversionChannelProperties.PartialPeriodsMethod"/>.
		/// </summary>
		[ManuscriptProperty("Include partial period method", Default = false)]
		public bool IncludePartialPeriods
		{
			get { return m_includePartialPeriods; }
			// The partial period handling itself is picked per channel through
			// PartialPeriodsMethod.
			set { UpdateProperty(ref m_includePartialPeriods, value); }
		}

		/// <summary>
		/// Custom time ranges to use for weighting.
		/// </summary>
		[ManuscriptNestedProperty]
		public FrequencyConversionTimeRanges CustomTimeRanges { get; set; } = new FrequencyConversionTimeRanges();
	}
}

using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.FrequencyConversion
{
	/// <summary>
	/// Frequency conversion channel properties.
	/// </summary>
	public class FrequencyConversionChannelProperties : ListChannelBase
	{
		private ToLowerFrequencyConversionMethod m_toLowerConversionMethod;
		private ToHigherFrequencyConversionMethod m_toHigherConversionMethod;
		private PartialPeriodsToLowerMethod m_partialPeriodsMethod;

		/// <summary>
		/// The method to use when converting to a higher frequency.
		/// </summary>
		[ManuscriptProperty("To higher conversion method", Default = ToHigherFrequencyConversionMethod.Auto)]
		public ToHigherFrequencyConversionMethod ToHigherConversionMethod
		{
			// Only one of the two conversion methods applies, depending on whether the target
			// frequency is higher or lower than the source.
			get { return m_toHigherConversionMethod; }
			set { UpdateProperty(ref m_toHigherConversionMethod, value); }
		}

		/// <summary>
		/// The method to use when converting to a lower frequency.
		/// </summary>
		[ManuscriptProperty("To lower conversion method", Default = ToLowerFrequencyConversionMethod.Auto)]
		public ToLowerFrequencyConversionMethod ToLowerConversionMethod
		{
			get { return m_toLowerConversionMethod; }
			set { UpdateProperty(ref m_toLowerConversionMethod, value); }
		}

		/// <summary>
		/// The method to use for partial periods when converting to a lower frequency.
		/// </summary>
		[ManuscriptProperty("Partial periods method", Default = PartialPeriodsToLowerMethod.None)]
		public PartialPeriodsToLowerMethod PartialPeriodsMethod
		{
			// Used together with FrequencyConversionProperties.IncludePartialPeriods when
			// converting to a lower frequency.
			get { return m_partialPeriodsMethod; }
			set { UpdateProperty(ref m_partialPeriodsMethod, value); }
		}
	}
}

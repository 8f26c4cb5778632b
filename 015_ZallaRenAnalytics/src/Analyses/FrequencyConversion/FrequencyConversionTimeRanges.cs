using System.Collections.ObjectModel;

using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.FrequencyConversion
{
	/// <summary>
	/// Keeps custom time ranges used to weigh daily series.
	/// </summary>
	public class FrequencyConversionTimeRanges : PropertyChangedBase
	{
		/// <summary>
		/// Gets the time ranges.
		/// </summary>
		[ManuscriptChannelsProperty]
		public ObservableCollection<FrequencyConversionTimeRangeDefinition> TimeRanges { get; } = new ObservableCollection<FrequencyConversionTimeRangeDefinition>();
	}
}

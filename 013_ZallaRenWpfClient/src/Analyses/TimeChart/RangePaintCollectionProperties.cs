/*
 * Holds the range paint intervals of a chart pane in one get-only observable collection, created
 * together with the object.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	public class RangePaintCollectionProperties : PropertyChangedBase
	{
		[ManuscriptChannelsProperty]
		public ObservableCollection<RangePaintIntervalProperties> Intervals { get; } = new ObservableCollection<RangePaintIntervalProperties>();
	}
}

/*
 * Wraps a list of pane settings in an ObservableCollection created once in the constructor.
 * Because Channels is get-only, its contents can change but the collection instance itself never
 * does.
 */
using System.Collections.ObjectModel;

using ZallaRen.Collections;
using ZallaRen.Utilities;
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.TimeChart
{
	public class PaneCollectionProperties<TPaneProperties> : PropertyChangedBase where TPaneProperties : PaneProperties
	{
		public PaneCollectionProperties()
		{
			Channels = new ObservableCollection<TPaneProperties>();
		}

		[ManuscriptChannelsProperty]
		public ObservableCollection<TPaneProperties> Channels
		{
			get;
		}
	}
}

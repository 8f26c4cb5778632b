/*
 * Holds per-channel cell settings in an observable list, created empty by the constructor and
 * replaceable only by subclasses.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
namespace ZallaRen.Analytics.Analyses.BarChart
{
public class CellsProperties : PropertyChangedBase
		{
		public CellsProperties()
			{
			Channels = new ObservableCollection<CellProperties>();
			}
		[ManuscriptChannelsProperty]
		public ObservableCollection<CellProperties> Channels
			{
			get;
			protected set;
			}
		}
}

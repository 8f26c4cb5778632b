/*
 * Holds the selected directory of the time range view as a string.
 */
namespace ZallaRen.WpfClient.Modules.TimeRangeStore
{
	public interface ITimeRangeViewState
	{
		string SelectedDirectory { get; set; }
	}
}

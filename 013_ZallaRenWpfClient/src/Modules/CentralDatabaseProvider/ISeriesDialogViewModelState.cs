/*
 * State for the series dialog view model: the selected location, kept as a string.
 */
namespace ZallaRen.WpfClient.Modules.CentralDatabaseProvider {
	public interface ISeriesDialogViewModelState {
		string SelectedLocation { get; set; }
	}
}

/*
 * Describes an editor holding series frequency groups in a MultipleChangeObservableCollection with
 * a settable selected group. Categorize takes a series and its source group and returns a bool,
 * while the other methods check or produce names, two of them asynchronously.
 */
namespace ZallaRen.WpfClient.Modules.SeriesEditor {
    using System.Threading.Tasks;
    using ZallaRen.Common.Collections;
    using ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels;

    public interface IMultipleSeriesEditor {
        MultipleChangeObservableCollection<SeriesFrequencyGroupViewModel> Groups { get; }
        SeriesFrequencyGroupViewModel SelectedGroup { get; set; }

        bool Categorize(GroupedSeriesViewModel series, SeriesFrequencyGroupViewModel source);
        Task<string> GetUniquePrimaryName();
        bool IsSeriesNameUnique(SeriesViewModel series);
        Task<bool>IsNameWithoutPrefixUnique(string name);
    }
}

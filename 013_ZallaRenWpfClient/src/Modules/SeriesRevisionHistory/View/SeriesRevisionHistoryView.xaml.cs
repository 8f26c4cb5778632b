using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel;

namespace ZallaRen.WpfClient.Modules.SeriesRevisionHistory.View
{
    /// <summary>
    /// The revision history dialog: the series shown (and one to add), its description and
    /// revisions, and a row per revision of the table.
    /// </summary>
    public partial class SeriesRevisionHistoryView : Dialog, IDialogView<SeriesRevisionHistoryViewModel>
    {
        public SeriesRevisionHistoryView()
        {
            InitializeComponent();
        }

        public SeriesRevisionHistoryViewModel Model
        {
            get => DataContext as SeriesRevisionHistoryViewModel;
            set => DataContext = value;
        }
    }
}

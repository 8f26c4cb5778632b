using System.Collections.ObjectModel;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels
{
    /// <summary>
    /// The series of one frequency in a multiple series editor.
    /// </summary>
    public sealed class SeriesFrequencyGroupViewModel
    {
        public SeriesFrequencyGroupViewModel(SeriesCalendarFrequency frequency)
        {
            Frequency = frequency;
        }

        public SeriesCalendarFrequency Frequency { get; }

        public ObservableCollection<GroupedSeriesViewModel> Series { get; } = new ObservableCollection<GroupedSeriesViewModel>();
    }
}

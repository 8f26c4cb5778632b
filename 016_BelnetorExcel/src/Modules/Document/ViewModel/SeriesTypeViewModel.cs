/*
 * Pairs an AnalysisDataCapabilities value with its description text, both fixed at construction
 * and read-only afterwards.
 */
using System.ComponentModel;
using ZallaRen.AnalyticsProperties;

namespace Belnetor.Excel.Modules.Document.ViewModel
{
    public sealed class SeriesTypeViewModel : INotifyPropertyChanged
    {
        public SeriesTypeViewModel(AnalysisDataCapabilities value, string description)
        {
            Value = value;
            Description = description;
        }

        public string Description { get; }

        public AnalysisDataCapabilities Value { get; }

        /// <summary>
        /// Subscriptions are accepted but not stored, so no handler is ever invoked; neither
        /// property can change after construction.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            { }
            remove
            { }
        }
    }
}

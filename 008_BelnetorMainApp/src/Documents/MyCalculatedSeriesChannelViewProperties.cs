/*
 * Presents one channel of a calculated-series analysis. Some properties are hand-written and some
 * come from the toolkit's source generator. The description shown prefers the series' own
 * description over a locally stored one. Change notification is chained so that Description and
 * HasSeriesData follow SeriesDescription and Series.
 */
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Belnetor.MainApp.Documents
{
    public sealed partial class MyCalculatedSeriesChannelViewProperties : MyCalculatedSeriesChannelProperties, IListChannel, IStandardChannelView
    {
        public string AnalysisChannelId { get; set; }

        private string m_description;

        public string Description
        {
            get
            {
                // A non-empty SeriesDescription wins. m_description is returned only when
                // SeriesDescription is null or empty, so setting Description may not change what
                // is shown.
                if (!string.IsNullOrEmpty(SeriesDescription))
                    return SeriesDescription;
                return m_description;
            }
            set { UpdateProperty(ref m_description, value, nameof(Description)); }
        }

        public bool HasSeriesData => Series != null;

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Description depends on SeriesDescription, so its change is raised here as well.
            if (e.PropertyName == nameof(SeriesDescription))
                OnPropertyChanged(nameof(Description));
        }

        /// <summary>
        /// The toolkit generator strips the "m_" prefix and creates a HasInputError property with
        /// change notification.
        /// </summary>
        [ObservableProperty]
        private bool m_HasInputError;

        /// <summary>
        /// Generates Series, and also raises HasSeriesData whenever Series changes, because that
        /// property is computed from it.
        /// </summary>
        [ObservableProperty, NotifyPropertyChangedFor(nameof(HasSeriesData))]
        private Series m_Series;

        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <summary>
        /// The IListChannel members are implemented explicitly and pass through to the inherited
        /// members.
        /// </summary>
        bool IListChannel.IsList
        {
            get { return base.IsList; }
            set { base.IsList = value; }
        }

        string IListChannel.ListId
        {
            get { return base.ListId; }
            set { base.ListId = value; }
        }

        bool IListChannel.IsExpanded
        {
            get { return base.IsExpanded; }
            set { base.IsExpanded = value; }
        }

        bool IListChannel.IsCustom
        {
            get { return base.IsCustom; }
            set { base.IsCustom = value; }
        }

        bool IListChannel.LoadPropertiesFromList { get { return base.LoadPropertiesFromList; } }

        string IListChannel.SortString
        {
            get { return base.SortString; }
            set{ base.SortString = value; }
        }
    }
}

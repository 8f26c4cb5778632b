/*
 * Rolling principal component channel row for the view. It keeps a description, an input-error
 * flag and the list members shown under it. Its effective inclusion comes from its own IsIncluded
 * setting or, when that is unset, from the analysis-wide setting for new series. It reaches that
 * setting through the common properties given to Initialize.
 */
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties.Analyses.RollingPrincipalComponent;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents.RollingPrincipalComponent
{
    public sealed class RollingPrincipalComponentChannelViewProperties : RollingPrincipalComponentChannelProperties,
        IStandardChannelView, IListChannel
    {
        private RollingPrincipalComponentViewProperties m_common;
        private string m_description;
        private bool m_hasInputError;

        internal void Initialize(RollingPrincipalComponentViewProperties common)
        {
            m_common = common;
            // ViewIsIncluded depends on the common settings, so it has to be re-read once they are
            // attached.
            OnPropertyChanged("ViewIsIncluded");
        }

        public string AnalysisChannelId { get; set; }

        public string Description
        {
            get => m_description;
            set => UpdateProperty(ref m_description, value);
        }

        public bool HasInputError
        {
            get => m_hasInputError;
            set => UpdateProperty(ref m_hasInputError, value);
        }

        public ObservableCollection<IListChannel> ListChannels { get; } =
            new ObservableCollection<IListChannel>();

        public bool ViewIsIncluded
        {
            // Example: IsIncluded null with IncludeNewSeriesAutomatically false gives false; with
            // no common properties attached yet it gives true.
            get => IsIncluded ?? m_common?.IncludeNewSeriesAutomatically ?? true;
            set => IsIncluded = value;
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            // Keeps ViewIsIncluded in step with changes to its backing IsIncluded.
            if (args.PropertyName == nameof(IsIncluded))
                OnPropertyChanged(nameof(ViewIsIncluded));
        }

        /// <summary>
        /// The IListChannel members pass straight through to the base properties.
        /// </summary>
        bool IListChannel.IsList
        {
            get => base.IsList;
            set => base.IsList = value;
        }

        string IListChannel.ListId
        {
            get => base.ListId;
            set => base.ListId = value;
        }

        bool IListChannel.IsExpanded
        {
            get => base.IsExpanded;
            set => base.IsExpanded = value;
        }

        bool IListChannel.IsCustom
        {
            get => base.IsCustom;
            set => base.IsCustom = value;
        }

        bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get => base.SortString;
            set => base.SortString = value;
        }
    }
}

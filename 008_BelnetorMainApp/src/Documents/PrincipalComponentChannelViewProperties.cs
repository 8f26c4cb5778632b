/*
 * Backs a channel row of a principal component analysis view. Description, IsIncluded and
 * HasInputError raise change notifications through UpdateProperty, while AnalysisChannelId is a
 * plain property without them. The list-related members of the base class are exposed through an
 * explicit IListChannel implementation. The constructor clears LoadPropertiesFromList, and the
 * interface exposes that value read-only.
 */
using ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.ObjectModel;

namespace Belnetor.MainApp.Documents
{
    public sealed class PrincipalComponentChannelViewProperties :
        PrincipalComponentChannelProperties, IStandardChannelView, IListChannel
    {
        private string m_description;
        private bool m_hasInputError;
        private bool m_isIncluded;

        public ObservableCollection<IListChannel> ListChannels { get; } =
            new ObservableCollection<IListChannel>();

        public PrincipalComponentChannelViewProperties()
        {
            // Cleared here so that IListChannel.LoadPropertiesFromList reports false for a new
            // row; the interface offers no setter for it.
            this.LoadPropertiesFromList = false;
        }

        public string AnalysisChannelId
        {
            get;
            set;
        }

        public string Description
        {
            get => m_description;
            set => UpdateProperty(ref m_description, value);
        }

        public bool IsIncluded
        {
            get => m_isIncluded;
            set => UpdateProperty(ref m_isIncluded, value);
        }

        public bool HasInputError
        {
            get => m_hasInputError;
            set => UpdateProperty(ref m_hasInputError, value);
        }

        /// <summary>
        /// Both getter and setter reach the inherited property; the explicit implementation only
        /// maps the interface onto it. The members below follow the same pattern.
        /// </summary>
        bool IListChannel.IsList
        {
            get => base.IsList;
            set => this.IsList = value;
        }
        string IListChannel.ListId
        {
            get => base.ListId;
            set => this.ListId = value;
        }
        bool IListChannel.IsExpanded
        {
            get => base.IsExpanded;
            set => this.IsExpanded = value;
        }
        bool IListChannel.IsCustom
        {
            get => base.IsCustom;
            set => this.IsCustom = value;
        }
        bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;
        string IListChannel.SortString
        {
            get => base.SortString;
            set => this.SortString = value;
        }
    }
}

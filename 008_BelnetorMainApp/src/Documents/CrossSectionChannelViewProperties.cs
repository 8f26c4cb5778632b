/*
 * Adds editing state for one cross-section channel row on top of the stored channel properties.
 * That state is a description, an input-error flag, and whether the channel takes part in the
 * operation. Each of these raises change notifications through UpdateProperty. The explicit
 * IListChannel members forward to the inherited list properties.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class CrossSectionChannelViewProperties : CrossSectionChannelProperties, IStandardChannelView, IListChannel
    {
        private bool m_hasInputError;
        private bool m_isIncludedInOperation;
        private string m_description;

        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        public CrossSectionChannelViewProperties()
        {
            // New rows start with LoadPropertiesFromList off, which
            // IListChannel.LoadPropertiesFromList then reports.
            LoadPropertiesFromList = false;
        }

        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value); }
        }

        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }

        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value); }
        }

        /// <summary>
        /// Bindable flag; raises a change notification only through UpdateProperty.
        /// </summary>
        public bool IsIncludedInOperation
        {
            get { return m_isIncludedInOperation; }
            set { UpdateProperty(ref m_isIncludedInOperation, value); }
        }

        #region Implementation of IListChannel

        /// <summary>
        /// This and the following explicit IListChannel members only forward to the inherited
        /// properties of the same name.
        /// </summary>
        bool IListChannel.IsList
        {
            get => IsList;
            set => IsList = value;
        }

        string IListChannel.ListId
        {
            get => ListId;
            set => ListId = value;
        }

        bool IListChannel.IsExpanded
        {
            get => IsExpanded;
            set => IsExpanded = value;
        }

        bool IListChannel.IsCustom
        {
            get => IsCustom;
            set => IsCustom = value;
        }

        bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get => SortString;
            set => SortString = value;
        }

        #endregion
    }
}

using System.Collections.ObjectModel;
using System.ComponentModel;

using ZallaRen.AnalyticsProperties.Analyses.Formula;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    /// <summary>
    /// Channel view properties for a formula series alias channel.
    /// </summary>
    public sealed class FormulaSeriesAliasViewProperties : FormulaSeriesAliasProperties, IDataErrorInfo, IListChannel, IStandardChannelView
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get => m_description;

            set => UpdateProperty(ref m_description, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the series should be automatically added to the plot.
        /// </summary>
        public bool IsAuto
        {
            get => m_isAuto;

            set => UpdateProperty(ref m_isAuto, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether there is an input error.
        /// </summary>
        public bool HasInputError
        {
            get => m_hasInputError;

            set => UpdateProperty(ref m_hasInputError, value);
        }

        /// <summary>
        /// Gets or sets an error message.
        /// </summary>
        public string ErrorMessage
        {
            get => m_errorMessage;

            set
            {
                if (m_errorMessage != value)
                {
                    m_errorMessage = value;

                    // Invalidate all properties so WPF calls the [...] indexer to see if we have an error.
                    OnPropertyChanged(string.Empty);
                    OnPropertyChanged(nameof(ErrorMessage));
                }
            }
        }

        /// <inheritdoc />
        public string this[string columnName] => columnName == nameof(Alias) ? ErrorMessage : string.Empty;

        /// <inheritdoc />
        public string Error => string.Empty;

        /// <inheritdoc />
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <inheritdoc />
        bool IListChannel.IsList
        {
            get => base.IsList;
            set => base.IsList = value;
        }

        /// <inheritdoc />
        string IListChannel.ListId
        {
            get => base.ListId;
            set => base.ListId = value;
        }

        /// <inheritdoc />
        bool IListChannel.IsExpanded
        {
            get => base.IsExpanded;
            set => base.IsExpanded = value;
        }

        /// <inheritdoc />
        bool IListChannel.IsCustom
        {
            get => base.IsCustom;
            set => base.IsCustom = value;
        }

        /// <inheritdoc />
        bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;

        /// <inheritdoc />
        string IListChannel.SortString
        {
            get => base.SortString;
            set => base.SortString = value;
        }

        private string m_description;
        private bool m_isAuto;
        private bool m_hasInputError;
        private string m_errorMessage;
    }
}

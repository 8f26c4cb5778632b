/*
 * View model for one statistics method entry that can sit in a list of channels under an analysis.
 * Method drives three derived flags, which the constructor hooks to Method's change notices, while
 * ListId and IsList decide the indentation and whether new entries may be added. While a Document
 * is attached, toggling CalculateStdDev runs inside an undo transaction that also ensures the
 * upper and lower std. dev. channel ids exist.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Statistics2;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class StatisticsMethodViewProperties : StatisticsMethodProperties, IDataErrorInfo, IListChannel, IStandardChannelView
    {
        private string m_description;
        private bool m_hasInputError;
        private string m_order;

        public StatisticsMethodViewProperties()
        {
            Observe(nameof(Method), () => OnPropertyChanged(nameof(HasValidMethod)));
            Observe(nameof(Method), () => OnPropertyChanged(nameof(CanExtrapolateAndStdDev)));
            Observe(nameof(Method), () => OnPropertyChanged(nameof(IsPercentile)));
        }

        /// <summary>
        /// A null listId leaves the ids untouched; otherwise listId becomes AnalysisChannelId, and
        /// one freshly created id is assigned to both ChannelId and Tag.
        /// </summary>
        public StatisticsMethodViewProperties(string listId) : this()
        {
            if (listId == null) return;
            AnalysisChannelId = listId;
            ChannelId = Tag = Manuscript.CreateChannelId();
        }  

        public string Order
        {
            // Falls back to AnalysisChannelId until an order is set; setting null restores the
            // fallback.
            get { return m_order ?? AnalysisChannelId; }
            set { UpdateProperty(ref m_order, value); }
        }

        public IManuscriptDataViewModel Document { get; set; }

        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value); }
        }

        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value); }
        }

        public bool HasValidMethod => Method != CalculationMethod.None;
        /// <summary>
        /// None allows neither extrapolation nor standard deviation.
        /// </summary>
        public bool CanExtrapolateAndStdDev => 
            Method != CalculationMethod.None;

        public bool IsPercentile => Method == CalculationMethod.Percentile;

        /// <summary>
        /// Left indent of 20 only for an entry that belongs to a list without being one (IsList
        /// false, ListId set), so the margin is zero exactly when CanAdd is true. Example: IsList
        /// false and ListId "a" give 20 and CanAdd false.
        /// </summary>
        public Thickness Margin => new Thickness(IsList || (!IsList && ListId == null) ? 0 : 20, 0, 0, 0);
        public bool CanAdd => IsList || ListId == null;

        /// <summary>
        /// The std. dev. ids are assigned only if null, so existing ids survive repeated toggles.
        /// Raising the notice before Commit keeps the id creation and the toggle in one undo step.
        /// Any other property, and any property while no Document is attached, takes the plain path
        /// at the end.
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Document != null)
            {
                switch (e.PropertyName)
                {
                    case nameof(CalculateStdDev):
                        using (var transaction = new ManuscriptViewModelUndoTransaction(Document, "Toggle std. dev."))
                        {
                            UpperStdDevChannelId ??= Manuscript.CreateChannelId();
                            LowerStdDevChannelId ??= Manuscript.CreateChannelId();

                            base.OnPropertyChanged(e);
                            transaction.Commit();
                        }
                        return;
                }
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Same ranges as the statistics channel: ConfidenceInterval strictly between 0 and 100,
        /// Percentile from 0 to 100 inclusive.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(ConfidenceInterval):
                        if (ConfidenceInterval <= 0 || ConfidenceInterval >= 100)
                            return "Value should be a percentage > 0 and < 100";

                        break;

                    case nameof(Percentile):
                        if (Percentile < 0 || Percentile > 100)
                            return "Percentile should be a value >= 0 and <= 100";

                        break;
                }

                return string.Empty;
            }
        }

        public string Error => string.Empty;

        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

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

        bool IListChannel.LoadPropertiesFromList
            => LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get => SortString;
            set => SortString = value;
        }

        /// <summary>
        /// Exposes the inherited AnalysisChannelId through the interface, alongside the
        /// IListChannel forwards above.
        /// </summary>
        string IStandardChannelView.AnalysisChannelId
        {
            get => AnalysisChannelId;
            set => AnalysisChannelId = value;
        }
    }
}

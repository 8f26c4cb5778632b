/*
 * Holds the state the revision history grid binds to: the channel collection, table properties,
 * copy settings, the title result and a suggested row range. Initialize replaces all channels and
 * derives the ordinal flag and range from the first channel's calendar, while the suggested
 * indexes raise change notifications through UpdateProperty.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.Common.Collections;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Controls.SeriesGridControl;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel
{
    public class SeriesRevisionHistoryTableModel : ViewModelBase, ISeriesRevisionHistoryTableModel
    {
        private int? m_suggestedStartIndex;
        private int? m_suggestedEndIndex;

        public IColumnFactory ColumnFactory { get; } = new SeriesTableChannelColumnFactory();

        public SeriesRevisionHistoryTableModel(IResolver resolver, ITitleGenerator titleGenerator)
        {
            Resolver = resolver;
            TitleGenerator = titleGenerator;
            Channels = new MultipleChangeObservableCollection<ITablePresentationChannel>(false);
            CopySettings = new DefaultCopySpecialSettings();
            Properties = new TableProperties
            {
                CanSetPeriodDateKind = true,
            };
            Properties.IsDateRangesVisible = false;
        }

        public void Initialize(IEnumerable<ITablePresentationChannel> channels, TitleGeneratorResult titleResult)
        {
            // Checks thread access before touching the bound collection.
            TaskUtilities.VerifyAccess();
            Channels.ReplaceAllWith(channels);
            TitleResult = titleResult;
            // With no channels, or a first channel without a series, the ordinal flag and
            // suggested range keep their previous values.
            if (Channels.Count > 0)
            {
                var series = Channels[0].Series;
                if (series != null)
                {
                    var analysisCalendar = series.Calendar;
                    Properties.IsOrdinal = analysisCalendar.Frequency == Common.Entities.SeriesCalendarFrequency.Ordinal;
                    SuggestedStartIndex = analysisCalendar.StartIndex;
                    // The end is exclusive: StartIndex 10 and Count 4 give a range from 10 up to
                    // 14.
                    SuggestedEndIndex = analysisCalendar.StartIndex + analysisCalendar.Count;
                }
            }
        }

        public MultipleChangeObservableCollection<ITablePresentationChannel> Channels { get; }
        public IResolver Resolver { get; }
        public ITitleGenerator TitleGenerator { get; }
        public TableProperties Properties { get; set; }
        public ICopySpecialSettings? CopySettings { get; }

        /// <summary>
        /// Stays null until Initialize runs; the view model skips range recalculation while it is
        /// null.
        /// </summary>
        public TitleGeneratorResult? TitleResult { get; private set; }

        public int? SuggestedStartIndex
        {
            get { return m_suggestedStartIndex; }
            set { UpdateProperty(ref m_suggestedStartIndex, value); }
        }

        public int? SuggestedEndIndex
        {
            get { return m_suggestedEndIndex; }
            set { UpdateProperty(ref m_suggestedEndIndex, value); }
        }
    }
}

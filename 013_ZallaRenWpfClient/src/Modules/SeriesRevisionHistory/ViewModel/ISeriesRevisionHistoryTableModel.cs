/*
 * Describes a table model set up by Initialize from a sequence of presentation channels and a
 * title result, exposing the channels as a MultipleChangeObservableCollection alongside table
 * properties.
 */
namespace ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel {
    using System.Collections.Generic;

    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.Common.Collections;
    using ZallaRen.Communication.Entity;
    using ZallaRen.WpfClient.Controls.SeriesGridControl;

    public interface ISeriesRevisionHistoryTableModel {
        void Initialize(IEnumerable<ITablePresentationChannel> channels, TitleGeneratorResult titleResult);

        MultipleChangeObservableCollection<ITablePresentationChannel> Channels { get; }
        TitleGeneratorResult TitleResult { get; }

        TableProperties Properties { get; }
        /// <summary>
        /// Both suggested indices are nullable, so null can stand for no suggestion.
        /// </summary>
        int? SuggestedStartIndex { get; set; }
        int? SuggestedEndIndex { get; set; }
    }
}

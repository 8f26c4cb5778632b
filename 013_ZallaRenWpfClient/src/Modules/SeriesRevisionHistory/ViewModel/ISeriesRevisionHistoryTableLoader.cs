/*
 * Builds table presentation channels and a title generator result for a series with revisions,
 * either from a series name or from an ISeriesWithRevisions already in hand. skipIntegrityCheck
 * defaults to false in both overloads.
 */
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Controls.SeriesGridControl;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.SeriesRevisionHistory.ViewModel
{
    public interface ISeriesRevisionHistoryTableLoader
    {
        /// <summary>
        /// The result is nullable, so callers must handle null. When it is present, the tuple also
        /// carries the series, which the second overload accepts as input.
        /// </summary>
        Task<(ISeriesWithRevisions series, IEnumerable<ITablePresentationChannel> channels, TitleGeneratorResult titleGeneratorResult)?> CreateChannels(string seriesName, bool showValueErrors, bool disableAutomaticFormatting, bool skipIntegrityCheck = false);
        Task<(IEnumerable<ITablePresentationChannel> channels, TitleGeneratorResult titleGeneratorResult)> CreateChannels(ISeriesWithRevisions seriesWithRevisions, bool showValueErrors, bool disableAutomaticFormatting, bool skipIntegrityCheck = false);
    }
}

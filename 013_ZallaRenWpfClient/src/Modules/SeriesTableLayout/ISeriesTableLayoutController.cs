/*
 * Shows a table layout dialog over the given channels, with the current auto-include and
 * formatting-disabled flags, and returns a TableLayoutResult.
 */
using ZallaRen.WpfClient.Controls.SeriesGridControl;

using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.SeriesTableLayout
{
    public interface ISeriesTableLayoutController
    {
        TableLayoutResult ShowDialog(IEnumerable<ITablePresentationChannel> channels, bool currentAutomaticallyIncludeNewChannels, bool isFormattingDisabled);
    }
}

/*
 * Import and export dialogs for time ranges. Import returns a TimeRangeCollection, and export
 * takes range paint intervals.
 */
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

using System.Collections.Generic;

using ZallaRen.Analytics.TimeRange;

namespace ZallaRen.WpfClient.Modules.TimeRangeStore
{
    public interface ITimeRangeController
    {
        TimeRangeCollection ShowImportDialog();
        void ShowExportDialog(IEnumerable<RangePaintIntervalProperties> intervals);
    }
}

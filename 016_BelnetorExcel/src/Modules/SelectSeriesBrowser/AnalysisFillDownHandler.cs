/*
 * Copies one row's analysis settings to other rows when a grid column is filled down, choosing
 * what to copy by the column header's fill-down name.
 */
using System.Collections.Generic;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    public sealed class AnalysisFillDownHandler : SimpleFillDownHandler<SeriesCalculationSetting>
    {
        public AnalysisFillDownHandler(IEnumerable<SeriesCalculationSetting> items)
            : base(items)
        {
        }

        /// <inheritdoc />
        protected override void FillDown(ZallaRen.WpfClient.Controls.DataGridHeaderContainer header, SeriesCalculationSetting source, IEnumerable<SeriesCalculationSetting> targets)
        {
            // The null-forgiving operator asserts that the header has a fill-down name; a name
            // matching neither case below leaves every target unchanged.
            var dataColumn = header.FillDownName!;
            switch (dataColumn)
            {
                case "RateOfChange":
                    var rateOfChangeAnalysisSetting = source.RateOfChangeAnalysis;
                    foreach (var target in targets)
                    {
                        var rateOfChange = target.RateOfChangeAnalysis;
                        // Unit, method and length are copied one at a time into each target's own
                        // rate-of-change object, so targets never end up sharing the source's
                        // instance.
                        rateOfChange.Unit = rateOfChangeAnalysisSetting.Unit;
                        rateOfChange.Method = rateOfChangeAnalysisSetting.Method;
                        rateOfChange.Length = rateOfChangeAnalysisSetting.Length;
                    }
                    break;
                case "ScaleFactor":
                    var scaleSetting = source.ScaleSetting;
                    foreach (var target in targets)
                    {
                        target.ScaleSetting.ScaleFactor = scaleSetting.ScaleFactor;
                    }
                    break;
            }
        }
    }
}

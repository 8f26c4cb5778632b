/*
 * Two RangeSource choices: SeriesSource and AllSeriesSources.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules {
    public enum RangeSource {
        SeriesSource,
        AllSeriesSources
    }
}

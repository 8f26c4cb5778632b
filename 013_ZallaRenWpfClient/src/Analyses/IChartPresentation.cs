using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Documents;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Analyses {
  /// <summary>
  /// Marker interface for ViewModel classes that can be used as a chart presentation. This indicates that
  /// saving the style sheet for this ViewModel will include all element properties, not just the
  /// element properties used by the analysis.
  /// </summary>
  public interface IChartPresentation {
    /// <summary>
    /// When true, saving the style sheet writes every element property.
    /// </summary>
    bool SaveAllProperties { get; set; }
  }
}

/*
 * Adds a Description string to the inherited embedded-series channel properties, so a view can
 * show text for an embedded series next to its channel data.
 */
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// Description for SeriesListEmbeddedSeriesChannelViewProperties.
  /// </summary>
  public sealed class SeriesListEmbeddedSeriesChannelViewProperties : SeriesListEmbeddedSeriesChannelProperties
  {
    #region Data Members

    private string m_description;

    #endregion Data Members

    #region Public Properties

    /// <summary>
    /// Gets or sets description.
    /// </summary>
    public string Description
    {
      get
      {
        return this.m_description;
      }

      set
      {
        // Goes through UpdateProperty, like the other view-property setters in these files, rather
        // than writing the field directly.
        UpdateProperty(ref this.m_description, value);
      }
    }

    #endregion Public Properties
  }
}

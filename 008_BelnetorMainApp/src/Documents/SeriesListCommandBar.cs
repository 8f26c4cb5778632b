using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// View model for the ribbon.
  /// </summary>
  public sealed class SeriesListCommandBar : PresentationCommandBar
  {
    /// <summary>
    /// Null when no row is selected; bound by the ribbon to the selected row.
    /// </summary>
    private SeriesListChannelViewProperties m_channel;

    /// <summary>
    /// Gets or sets the channel being edited, or null if no channel is selected.
    /// </summary>
    public SeriesListChannelViewProperties Channel
    {
      get
      {
        return this.m_channel;
      }

      set
      {
        // Raises a change notification so ribbon bindings follow the selected row.
        UpdateProperty(ref this.m_channel, value);
      }
    }
  }
}

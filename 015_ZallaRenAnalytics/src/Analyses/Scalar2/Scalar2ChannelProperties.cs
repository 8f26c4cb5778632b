namespace ZallaRen.Analytics.Analyses.Scalar2
{
  using System.Linq;
  using ZallaRen.Analytics.Document;

  /// <summary>Contains properties to describe a Scalar2Channel.</summary>
  public class Scalar2ChannelProperties : ListChannelBase
  {
    /// <summary>Holds the description.</summary>
    private string m_description = null;

    /// <summary>Gets or sets the channel id of the analysis channel required from its dependent list channel.</summary>
    [ManuscriptChannelIdProperty]
    public string AnalysisChannelId { get; set; }

    /// <summary>Gets or sets the description of a Scalar2Channel.</summary>
    [PresentationProperty]
    public string Description
    {
      get
      {
        return this.m_description;
      }

      set
      {
        // Description is presentation-only and not written to the document.
        this.UpdateProperty(ref this.m_description, value, nameof(this.Description));
      }
    }
  }
}

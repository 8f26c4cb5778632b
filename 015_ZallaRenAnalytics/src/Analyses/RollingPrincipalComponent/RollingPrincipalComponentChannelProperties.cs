namespace ZallaRen.Analytics.Analyses.RollingPrincipalComponent
{
  using ZallaRen.Analytics.Document;

  /// <summary>Stores properties for a channel in the Rolling Principal Component analysis.</summary>
  public class RollingPrincipalComponentChannelProperties : ListChannelBase
  {
    /// <summary>Creates a new instance.</summary>
    public RollingPrincipalComponentChannelProperties()
      : base()
    {
      // Properties of this channel are kept on the channel itself rather than loaded from the
      // list.
      this.LoadPropertiesFromList = false;
    }

    /// <summary>The inclusion state of the channel.</summary>
    private bool? m_isIncluded;

    /// <summary>Gets or sets the inclusion state of the channel.</summary>
    [ManuscriptProperty("Is included", Default = null)]
    public bool? IsIncluded
    {
      get
      {
        return this.m_isIncluded;
      }

      set
      {
        this.UpdateProperty(ref this.m_isIncluded, value, nameof(this.IsIncluded));
      }
    }
  }
}

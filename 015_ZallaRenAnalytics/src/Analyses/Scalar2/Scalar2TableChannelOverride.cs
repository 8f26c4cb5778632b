namespace ZallaRen.Analytics.Analyses.Scalar2
{
  using ZallaRen.Analytics.Document;

  /// <summary>Stores an override for a Scalar2TableChannelProperties class while setting up channel IDs for that object.</summary>
  public class Scalar2TableChannelOverride : ZallaRen.Utilities.PropertyChangedBase
  {
    /// <summary>The value supplied as the override id.</summary>
    private string m_overrideId = null;

    /// <summary>The key we are looking for in our list channels.</summary>
    [ManuscriptChannelIdProperty]
    public string Key { get; set; }

    /// <summary>Gets or sets the ID of the channel we are going to output when we hit this override.</summary>
    [ManuscriptProperty("Id of override channel")]
    public string OverrideId
    {
      // Null until set; no override channel is then used for this Key.
      get
      {
        return this.m_overrideId;
      }

      set
      {
        this.UpdateProperty(ref this.m_overrideId, value, nameof(this.OverrideId));
      }
    }
  }
}

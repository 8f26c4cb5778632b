using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.Scalar2
{
  using System.Collections.Generic;
  using ZallaRen.Analytics.Document;
  using ZallaRen.DataSeries.FormulaLanguage;

  /// <summary>Stores the properties for a Scalar2 table channel.</summary>
  public class Scalar2TableChannelProperties : ZallaRen.Utilities.PropertyChangedBase
  {
    /// <summary>Indicates the data is used to sort the table.</summary>
    private bool m_isSortSource;

    /// <summary>Stores the value supplied for Name.</summary>
    private string m_description;

    /// <summary>Stores the value supplied for ConstantChannelId.</summary>
    private string m_constantChannelId;

    /// <summary>Stores the value supplied for ListChannelId.</summary>
    private string m_listChannelId;

    /// <summary>Gets or sets a unique ID for the channel.</summary>
    [ManuscriptChannelIdProperty]
    public string ChannelId { get; set; }

    /// <summary>Gets or sets the list channel id.</summary>
    [ManuscriptProperty("List channel id")]
    public string ListChannelId
    {
      get => this.m_listChannelId;
      set => this.UpdateProperty(ref this.m_listChannelId, value, nameof(this.ListChannelId));
    }

    /// <summary>Gets or sets the constant channel value.</summary>
    [ManuscriptProperty("Constant channel id")]
    public string ConstantChannelId
    {
      get => this.m_constantChannelId;
      set => this.UpdateProperty(ref this.m_constantChannelId, value, nameof(this.ConstantChannelId));
    }

    /// <summary>Gets or sets the description, also know as the Name.</summary>
    [ManuscriptProperty("List name")]
    public string Description
    {
      get => this.m_description;

      set => this.UpdateProperty(ref this.m_description, value, nameof(this.Description));
    }

    /// <summary>Gets or sets a value indicating whether the data is used to sort the table.</summary>
    [ManuscriptProperty("Is sort source")]
    public bool IsSortSource
    {
      get => this.m_isSortSource;
      set => this.UpdateProperty(ref this.m_isSortSource, value, nameof(this.IsSortSource));
    }

    /// <summary>Gets or sets the ChannelMergeMap index for our list channel.</summary>
    [PresentationProperty]
    public int MergeMapIndex { get; set; }

    /// <summary>Gets the override structures to be used by formula in this channel.</summary>
    [ManuscriptNestedProperty]
    public NestedItems<Scalar2TableChannelOverride> Overrides { get; } = new NestedItems<Scalar2TableChannelOverride>();

    /// <summary>Gets or sets the table containing this channel.</summary>
    [PresentationProperty]
    public Scalar2TableProperties Parent { get; set; }

    /// <summary>Gets or sets list meta for us.</summary>
    [PresentationProperty]
    public ListMetadata ListMeta { get; set; }
  }
}

namespace ZallaRen.Analytics.Analyses.Scalar2
{
  using System;
  using System.Collections.Generic;
  using ZallaRen.Analytics.Document;

  /// <summary>Stores the properties for a table in Scalar2.</summary>
  public class Scalar2TableProperties : ZallaRen.Utilities.PropertyChangedBase
  {
    /// <summary>Stores the value supplied for Name.</summary>
    private string m_name = null;

    /// <summary>Stores the value supplied for Key.</summary>
    private string m_key = null;

    /// <summary>Stores the value supplied for Error.</summary>
    private string m_error;

    /// <summary>Stores the value supplied for SelectedMissingInputMode.</summary>
    private MissingInputMode m_selectedMissingInputMode;

    /// <summary>Gets or sets a unique ID for channel.</summary>
    [ManuscriptChannelIdProperty]
    public string ChannelId { get; set; }

    /// <summary>Gets or sets the name of the table.</summary>
    [ManuscriptProperty("The name of the table", Default = null)]
    public string Name
    {
      get => this.m_name;
      set => this.UpdateProperty(ref this.m_name, value, nameof(this.Name));
    }

    /// <summary>Gets or sets the attribute key the table is based on.</summary>
    [ManuscriptProperty("The attribute key for the table, or null if custom keyed", Default = null)]
    public string Key
    {
      get => this.m_key;
      set => this.UpdateProperty(ref this.m_key, value, nameof(this.Key));
    }

    /// <summary>Gets or sets the error of this table, if any.</summary>
    [PresentationProperty]
    public string Error
    {
      get => this.m_error;
      set => this.UpdateProperty(ref this.m_error, value, nameof(this.Error));
    }

    /// <summary>Gets or sets the mode for missing input.</summary>
    [ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
    public MissingInputMode SelectedMissingInputMode
    {
      get => this.m_selectedMissingInputMode;
      set => this.UpdateProperty(ref this.m_selectedMissingInputMode, value, nameof(this.SelectedMissingInputMode));
    }

    /// <summary>Gets the labels to show in the table.</summary>
    [ManuscriptNestedProperty]
    public NestedItems<Scalar2Label> Labels { get; } = new NestedItems<Scalar2Label>();

    /// <summary>Gets the channels in the table.</summary>
    [ManuscriptNestedProperty]
    public NestedItems<Scalar2TableChannelProperties> Channels { get; } = new NestedItems<Scalar2TableChannelProperties>();

    /// <summary>Gets or sets a map indicating which channels are related to which list channels.</summary>
    [PresentationProperty]
    public IReadOnlyList<Nullable<int>[]> MergeMap { get; set; }

    /// <summary>Gets or sets a dummy property that leads to the serialization to write an empty table definition.</summary>
    [ManuscriptProperty("Dummy property to save empty tables that the user has added.", Default = false)]
    public bool Dummy { get; set; } = true;
  }
}

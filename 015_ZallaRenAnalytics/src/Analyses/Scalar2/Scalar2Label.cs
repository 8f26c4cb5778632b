namespace ZallaRen.Analytics.Analyses.Scalar2
{
  using System;
  using System.Linq;
  using ZallaRen.Analytics.Document;

  /// <summary>Holds details displayed for a label in a table showing that label.</summary>
  public class Scalar2Label : ZallaRen.Utilities.PropertyChangedBase
  {
    /// <summary>Stores the value supplied for Label.</summary>
    private string m_label = null;

    /// <summary>Stores the value supplied for ListChannelKey.</summary>
    private string m_listChannelKey = null;

    /// <summary>Stores the value supplied for DefaultLabel.</summary>
    private string m_defaultLabel = null;

    /// <summary>Stores the value supplied for Index.</summary>
    private int m_index;

    /// <summary>The parameter used as a property to retrieve the label from an attribute list.</summary>
    [ManuscriptChannelIdProperty]
    public string Key { get; set; }

    /// <summary>An index used in place of the key if, for some reason, it is not possible to get the key.</summary>
    [ManuscriptProperty("Index for key", Default = -1)]
    public int Index
    {
      // -1, the declared default, marks that no index fallback is set.
      get
      {
        return this.m_index;
      }

      set
      {
        this.UpdateProperty(ref this.m_index, value, nameof(this.Index));
      }
    }

    /// <summary>Gets or sets the value supplied for Label.</summary>
    [ManuscriptProperty("Label for key", Default = null)]
    public string Label
    {
      get
      {
        return this.m_label;
      }

      // A null Label means nothing is configured; DefaultLabel is then what is shown.
      set
      {
        this.UpdateProperty(ref this.m_label, value, nameof(this.Label));
      }
    }

    /// <summary>Gets or sets the link to the list channel, if any, that the user wants to use instead of the label.</summary>
    [ManuscriptProperty("User defined list channel key", Default = null)]
    public string ListChannelKey
    {
      get
      {
        return this.m_listChannelKey;
      }

      set
      {
        this.UpdateProperty(ref this.m_listChannelKey, value, nameof(this.ListChannelKey));
      }
    }

    /// <summary>The label used when no label is configured.</summary>
    [PresentationProperty]
    public string DefaultLabel
    {
      // Presentation-only: recomputed at run time and never saved.
      get
      {
        return this.m_defaultLabel;
      }

      set
      {
        this.UpdateProperty(ref this.m_defaultLabel, value, nameof(this.DefaultLabel));
      }
    }

    /// <summary>The column and the channel in the analysis that receives the date.</summary>
    [PresentationProperty]
    public int CalculationIndex { get; set; }
  }
}

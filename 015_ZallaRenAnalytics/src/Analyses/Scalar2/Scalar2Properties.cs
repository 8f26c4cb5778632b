namespace ZallaRen.Analytics.Analyses.Scalar2
{
  using ZallaRen.Analytics.Analyses.Scalar;
  using ZallaRen.Analytics.Document;

  /// <summary>Contains properties controlling Scalar2.</summary>
  public class Scalar2Properties : ZallaRen.Utilities.PropertyChangedBase
  {
    /// <summary>Stores the output type in force for these properties.</summary>
    private Scalar2OutputType m_outputType;

    /// <summary>Stores the name of the scalar analysis configured to use in the case where a single embedded scalar analysis is not to be used.</summary>
    private string m_scalarAnalysisName;

    /// <summary>Gets or sets the output type in force for these properties.</summary>
    [ManuscriptProperty("How to generate output", Default = Scalar2OutputType.PerCalculation)]
    public Scalar2OutputType OutputType
    {
      // A new instance holds the enum's zero value until the document loads; the declared default
      // PerCalculation applies only at serialization.
      get
      {
        return this.m_outputType;
      }

      set
      {
        this.UpdateProperty(ref this.m_outputType, value, nameof(this.OutputType));
      }
    }

    /// <summary>Gets or sets the name of the scalar analysis configured to use in the case where a single embedded scalar analysis is not to be used.</summary>
    [ManuscriptProperty("Scalar analysis name", Default = "cross sampling")]
    public string ScalarAnalysisName
    {
      // The field starts null even though the saved default is "cross sampling".
      get
      {
        return this.m_scalarAnalysisName;
      }

      set
      {
        this.UpdateProperty(ref this.m_scalarAnalysisName, value, nameof(this.ScalarAnalysisName));
      }
    }

    /// <summary>Gets or sets a value signifying whether it is necessary to complete calculations for all dates.</summary>
    [PresentationProperty]
    public bool NeedsSaveAll { get; set; }

    /// <summary>Gets the scalar calculation definitions.</summary>
    [ManuscriptNestedProperty]
    public ScalarOperations Operations { get; }
      = new ScalarOperations();

    /// <summary>Gets the list of scalar table properties.</summary>
    [ManuscriptNestedProperty]
    public NestedItems<Scalar2TableProperties> TableProperties { get; }
      = new NestedItems<Scalar2TableProperties>();

    /// <summary>Gets the scalar title components.</summary>
    [ManuscriptNestedProperty]
    public ScalarTitleComponents TitleComponents { get; }
      = new ScalarTitleComponents();
  }
}

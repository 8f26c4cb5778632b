using System.ComponentModel;

using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;


namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// This class provides properties and state for a start up value that defines the
  /// index from last from which a calculation should start.
  /// </summary>
  public sealed class ScalarIndexFromLastOperationViewModel
    : ScalarOperationViewModel,
      IDataErrorInfo
  {
    /// <summary>
    /// A minvalue for the index
    /// </summary>
    private readonly int? m_minValue;

    /// <summary>
    /// Creates a new <see cref="ScalarIndexFromLastOperationViewModel"/> object based
    /// on the supplied value.
    /// </summary>
    /// <param name="baseOperation">The base operation.</param>
    /// <param name="minValue">The optional minimum value of the index.</param>
    public ScalarIndexFromLastOperationViewModel(
      ScalarOperation baseOperation,
      int? minValue = default)
      : base(baseOperation)
    {
      m_minValue = minValue;
    }

    /// <summary>
    /// Event procedure for the BaseOperationPropertyChanged event of the base calss.
    /// </summary>
    /// <param name="propertyName">The name of the changed base operation property.</param>
    protected override void OnBaseOperationPropertyChanged(string propertyName)
    {
      base.OnBaseOperationPropertyChanged(propertyName);
      if (propertyName == nameof(Periods))
      {
        // An outside change to the operation's Periods, such as an undo, is passed on so the
        // binding and its validation refresh.
        OnPropertyChanged(propertyName);
      }
    }

    /// <summary>
    /// Provides or sets the value of the index from last property.
    /// </summary>
    public int Periods
    {
      get { return this.BaseOperation.Periods; }
      set
      {
        // Equal values are ignored so the operation raises no change notice for them.
        if (value != this.Periods)
        {
          this.BaseOperation.Periods = value;

          OnPropertyChanged(nameof(this.Periods));
        }
      }
    }

    /// <summary>
    /// Validates the specified value.
    /// </summary>
    /// <param name="columnName">Name of the column.</param>
    /// <returns>An empty string if the value is valid; otherwise a valid error
    /// message.</returns>
    public string this[string columnName]
    {
      get
      {
        // Without a minimum, and for any column other than Periods, the value is always valid. For
        // example, with a minimum of 1, a Periods value of 0 returns the error text.
        if (m_minValue.HasValue && columnName == nameof(this.Periods))
        {
          if (this.Periods < m_minValue.GetValueOrDefault() && m_minValue.HasValue)
          {
            return "Value must be set to " + m_minValue + " or higher";
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Provides a string indicating that an error has occured.
    /// </summary>
    public string Error
    {
      // Errors are reported per column through the indexer only, so the object-level error is
      // always empty.
      get { return string.Empty; }
    }
  }
}

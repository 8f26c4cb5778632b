using System.ComponentModel;

using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common.Entities;

using CommunityToolkit.Mvvm.ComponentModel;


namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// This class provides operation data for an ScalarPercentileOperationViewModel operation.
  /// </summary>
  public sealed class ScalarPercentileOperationViewModel
    : ScalarOperationViewModel,
      IDataErrorInfo
  {
    /// <summary>
    /// Creates a new <see cref="ScalarPercentileOperationViewModel"/> object.
    /// </summary>
    /// <param name="baseOperation">The base operation.</param>
    public ScalarPercentileOperationViewModel(
      ScalarOperation baseOperation)
      : base(baseOperation)
    {
    }

    /// <summary>
    /// Event procedure for the BaseOperationPropertyChanged event of the base class.
    /// </summary>
    /// <param name="propertyName">The name of the changed base operation property.</param>
    protected override void OnBaseOperationPropertyChanged(string? propertyName)
    {
      base.OnBaseOperationPropertyChanged(propertyName);
      switch (propertyName)
      {
        // The model's property names are mapped to the names used here; only Percentile has the
        // same name in both.
        case nameof(Percentile):
          OnPropertyChanged(propertyName);
          break;
        case nameof(BaseOperation.CalculationRangeStart):
          OnPropertyChanged(nameof(RangeStart));
          break;
        case nameof(BaseOperation.CalculationRangeEnd):
          OnPropertyChanged(nameof(RangeEnd));
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Provides or sets the percentile value.
    /// </summary>
    public double Percentile
    {
      get { return this.BaseOperation.Percentile; }
      set { this.BaseOperation.Percentile = value; }
    }

    /// <summary>
    /// Provides or sets the start date of the range included as part of the calculation.
    /// </summary>
    public PointInTime RangeStart
    {
      get { return this.BaseOperation.CalculationRangeStart; }
      set { this.BaseOperation.CalculationRangeStart = value; }
    }

    /// <summary>
    /// Provides or sets the end date of the range included as part of the calculation.
    /// </summary>
    public PointInTime RangeEnd
    {
      get { return this.BaseOperation.CalculationRangeEnd; }
      set { this.BaseOperation.CalculationRangeEnd = value; }
    }

    /// <summary>
    /// Provides a string indicating that an error has occured.
    /// </summary>
    public string Error
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// Validates the specified value.
    /// </summary>
    /// <param name="columnName">Name of the column.</param>
    /// <returns>An empty string if the value is valid; otherwise an error message.</returns>
    public string this[string columnName]
    {
      get
      {
        if (columnName == nameof(Percentile))
        {
          // The bounds are inclusive: 0 and 100 are valid, but -0.1 and 100.1 are not. An invalid
          // value is still stored; this check only reports it.
          if (Percentile < 0 || Percentile > 100)
          {
            return "Percentile should be a value >= 0 and <= 100";
          }
        }

        return string.Empty;
      }
    }
  }
}

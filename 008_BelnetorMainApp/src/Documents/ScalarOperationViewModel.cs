using System;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;


namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// This class provides an implementation for <see cref="IScalarOperationViewModel"/>
  /// </summary>
  public class ScalarOperationViewModel
    : PropertyChangedBase,
      IScalarOperationViewModel
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ScalarOperationViewModel"/> class.
    /// </summary>
    /// <param name="baseOperation">The base operation.</param>
    public ScalarOperationViewModel(
      ScalarOperation baseOperation)
    {
      this.BaseOperation = baseOperation ?? throw new ArgumentNullException(nameof(baseOperation));

      // The handler is never removed, so the operation keeps this view model alive for as long as
      // the operation itself lives.
      this.BaseOperation.PropertyChanged += HandleOperationChanged;
    }

    /// <summary>
    /// Event procedure for the PropertyChanged event of the base operation.
    /// </summary>
    /// <param name="sender">the sender.</param>
    /// <param name="e">the event arguments.</param>
    private void HandleOperationChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      OnBaseOperationPropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// Event procedure for base operation property changed.
    /// </summary>
    /// <param name="propertyName">The name of the changed base operation property</param>
    protected virtual void OnBaseOperationPropertyChanged(string? propertyName)
    {
      switch (propertyName)
      {
        case nameof(this.ChannelId):
        case nameof(this.FunctionDescription):
          OnPropertyChanged(propertyName);
          break;
        case nameof(this.BaseOperation.Function):
          // The model's Function property shows up here as ScalarFunction, so its name is mapped.
          OnPropertyChanged(nameof(ScalarFunction));
          break;
      }

      // The labels come from the function and other settings, so they are raised after every
      // change.
      OnPropertyChanged(nameof(Label));
      OnPropertyChanged(nameof(DefaultLabel));
    }

    /// <summary>
    /// Provides or sets the unique id for the operation.
    /// </summary>
    public string? ChannelId
    {
      get { return this.BaseOperation.ChannelId; }
      set { this.BaseOperation.ChannelId = value; }
    }

    /// <summary>
    /// Provides or sets the operation function.
    /// </summary>
    public ScalarFunction ScalarFunction
    {
      get { return this.BaseOperation.Function; }
      set { this.BaseOperation.Function = value; }
    }

    /// <summary>
    /// Provides the description of the base operation function.
    /// </summary>
    public string? FunctionDescription
    {
      get { return this.BaseOperation.FunctionDescription; }
    }

    /// <summary>
    /// Provides the base operation.
    /// </summary>
    public ScalarOperation BaseOperation { get; }

    /// <summary>
    /// Provides the custom label for the operation
    /// </summary>
    public string? Label
    {
      get { return this.BaseOperation.Label ?? this.BaseOperation.DefaultOperationDescription; }
      // A label equal to the default is stored as null, so it keeps following the function if the
      // function changes later.
      set { this.BaseOperation.Label = value == this.DefaultLabel ? null : value; }
    }

    /// <summary>
    /// Provides the default label based on the Function.
    /// </summary>
    public string? DefaultLabel
    {
      get { return this.BaseOperation.DefaultOperationDescription; }
    }
  }
}

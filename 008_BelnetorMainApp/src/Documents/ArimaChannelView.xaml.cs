namespace Belnetor.MainApp.Documents
{
  using System.Collections.Generic;
  using System.ComponentModel;
  using ZallaRen.AnalyticsProperties;
  using ZallaRen.AnalyticsProperties.Analyses.Arima;
  using ZallaRen.Common.Extensions;
  using ZallaRen.WpfClient.ViewModels;
  using JetBrains.Annotations;

  /// <summary>
  /// Channel row for ARIMA settings; validation always reports no error.
  /// </summary>
  [UsedImplicitly]
  public sealed class ArimaChannelViewProperties : ArimaChannelProperties, IStandardChannelView, IDataErrorInfo
  {
    #region IStandardChannelView Properties

    public string AnalysisChannelId { get; set; }

    public string Description { get; set; }

    public bool HasInputError { get; set; }

    #endregion

    #region IDataErrorInfo Members

    /// <summary>
    /// IDataInfoError Interface - verifies user input.
    /// </summary>
    /// <param name="columnName">Which field in the window to verify.</param>
    /// <returns>Error message (empty indicates no errors).</returns>
    public string this[string columnName] => string.Empty;

    /// <summary>
    /// Gets an error message indicating what is wrong with this object.
    /// </summary>
    public string Error => string.Empty;

    #endregion

    /// <summary>
    /// Built on each access, so every read returns new ValueDescription instances.
    /// </summary>
    [NotNull]
    public IEnumerable<ValueDescription<ArimaMethod>> Methods => AllMethods.Wrap();

    /// <summary>
    /// Offers only None and Gaussian to the user.
    /// </summary>
    [NotNull]
    private static ValueDescription<ArimaMethod>[] AllMethods => new[]
    {
      new ValueDescription<ArimaMethod>(ArimaMethod.None, "None", null), 
      new ValueDescription<ArimaMethod>(ArimaMethod.Gaussian, "Gaussian", null)
    };
  }
}

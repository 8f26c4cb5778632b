/*
 * Backs the ARIMA analysis view by holding one editable row per channel, filling the rows from the
 * document's calculation result and sending user edits back to the document. Initialize must run
 * first, because it stores the analysis id and document that the change handlers use, subscribes
 * to document changes and does the first fill. Routed commands such as Help reach the helper
 * through the ICommandTarget members.
 */
namespace Belnetor.MainApp.Documents
{
  using System;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Windows.Input;
  using ZallaRen;
  using ZallaRen.Analytics.Analyses;
  using ZallaRen.AnalyticsProperties.Analyses;
  using ZallaRen.AnalyticsProperties.Analyses.Arima;
  using ZallaRen.Common;
  using ZallaRen.WpfClient.Utilities;
  using ZallaRen.WpfClient.ViewModels;
  using JetBrains.Annotations;

  [UsedImplicitly]
  public sealed class ArimaViewProperties : ArimaProperties, IAnalysisViewModel, ICommandTarget
  {
    [NotNull]
    private readonly IConverter m_converter;

    [CanBeNull]
    private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();

    private bool m_isInitializedWithData;
    private Guid m_analysisId;
    private IManuscriptDataViewModel m_document;

    public ArimaViewProperties([NotNull] IConverter converter, [NotNull] IShowHelpTopic showHelp, [NotNull] IViewPropertiesState state)
    {
      this.m_converter = converter;

      // The Help command opens the "arimaanalysis" topic, and the helper is consulted by the
      // ICommandTarget members below.
      this.m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("arimaanalysis"));
      this.State = state;
    }

    [NotNull]
    public ObservableCollection<ArimaChannelViewProperties> Channels { get; } = new ObservableCollection<ArimaChannelViewProperties>();

    [CanBeNull]
    public FillDownHandler<ArimaChannelViewProperties> FillDownHandler { get; private set; }

    public IViewPropertiesState State { get; }

    public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
    {
      this.m_analysisId = analysisId;
      this.m_document = document ?? throw new ArgumentNullException(nameof(document));
      // Fill-down edits on Channels are wrapped in an undo transaction on the current document,
      // using the description the handler supplies.
      this.FillDownHandler = new FillDownHandler<ArimaChannelViewProperties>(this.Channels, description => new ManuscriptViewModelUndoTransaction(this.m_document, description));
      // Later recalculations of the document reach ManuscriptChanged through this subscription.
      ManuscriptDataChangedEventManager.AddHandler(this.m_document, this.ManuscriptChanged);

      var calculationResult = this.m_document.GetCalculationResult(this.m_analysisId);
      this.UpdateChannels(calculationResult);
      // This is set only after the first fill, so property changes raised while the rows are being
      // created are not sent back to the document as user edits. The setter also raises a change
      // notification.
      this.IsInitializedWithData = true;
    }

    private void ManuscriptChanged(object sender, PartialCalculationResult e)
    {
      // A ready result for this analysis only refreshes the row titles. Any other result for it
      // rebuilds the rows, and results for other analyses are ignored.
      if (e.IsReadyFor(this.m_analysisId))
      {
        AnalysisViewHelper.UpdateTitlesAfterCalculate(e.Result, this.Channels);
      }
      else if (e.IsFor(this.m_analysisId))
      {
        this.UpdateChannels(e.Result);
      }
    }

    private void UpdateChannels([CanBeNull] FullReadOnlyCalculationResult calculationResult)
    {
      // A null result, or one without analysis properties, leaves the existing rows unchanged.
      var analysisProperties = calculationResult?.AnalysisProperties;
      if (analysisProperties != null)
      {
        AnalysisViewHelper.UpdateChannelsFromPreparedResult(calculationResult, this.Channels, ChannelPropertiesChanged, this.m_converter);
      }
    }

    private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
    {
      if (this.m_isInitializedWithData)
      {
        this.m_document.ChannelPropertiesChanged(this.m_analysisId, this, (IStandardChannelView)sender, e.PropertyName);
      }
    }

    #region Implementation of IAnalysisView

    public bool IsBusyDuringCalculate => false;

    public bool IsInitializedWithData
    {
      get => this.m_isInitializedWithData;
      private set => this.UpdateProperty(ref this.m_isInitializedWithData, value);
    }

    public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;
    #endregion

    #region Implementation of ICommandTarget

    void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
    {
      this.m_routedCommandHelper.PreviewExecute(e);
    }

    void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
    {
      this.m_routedCommandHelper.Execute(e);
    }

    void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
    {
      this.m_routedCommandHelper.CanExecute(e);
    }

    #endregion
  }
}

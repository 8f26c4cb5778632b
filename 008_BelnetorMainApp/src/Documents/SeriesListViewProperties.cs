using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.CommonDialogs;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Documents.Lists;
using AP = ZallaRen.AnalyticsProperties.Analyses.SeriesList;

namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// View model of the series list analysis. Its channels follow the document's calculation
  /// result; the input view properties, the series information panel and the command bar reach the
  /// analysis through it.
  /// </summary>
  public sealed class SeriesListViewProperties : SeriesListProperties, IAnalysisViewModel, ICommandBarSource, ICommandTarget
  {
    private readonly IConverter m_converter;
    private readonly RecordFactory m_recordFactory;
    private readonly IUsageCounter m_usageCounter;
    private readonly Lazy<ICommonDialogController> m_dialogController;
    private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
    private readonly SeriesListCommandBar m_commandBar = new SeriesListCommandBar();
    private readonly InProgressFlag m_isUpdating = new InProgressFlag();
    private IManuscriptDataViewModel m_document;
    private Guid m_analysisId;
    private bool m_isInitializedWithData;
    private int m_selectedTabIndex;
    private string m_commonTitle;

    public SeriesListViewProperties(
      IViewPropertiesState state,
      IConverter converter,
      RecordFactory recordFactory,
      IUsageCounter usageCounter,
      Lazy<ICommonDialogController> dialogController,
      IShowHelpTopic showHelp,
      SeriesListSeriesInfoViewProperties seriesInfo)
    {
      State = state;
      m_converter = converter;
      m_recordFactory = recordFactory;
      m_usageCounter = usageCounter;
      m_dialogController = dialogController;
      SeriesInfo = seriesInfo;

      m_routedCommandHelper.AddHandler(ApplicationCommands.Help, _ => showHelp.Show("serieslistanalysis"));

      // The input view properties are created by the document's record factory; each gets this
      // analysis, which it tells about forecast edits.
      recordFactory.RegisterCreatedCallback<IRequiresObject<SeriesListViewProperties>>(x => x.Requirement = this);
      recordFactory.RegisterType<SeriesListInputProperties, SeriesListInputViewProperties>();
      recordFactory.RegisterType<SeriesListInputChannelProperties, SeriesListInputChannelViewProperties>();
      recordFactory.RegisterType<SeriesListEmbeddedSeriesProperties, SeriesListEmbeddedSeriesViewProperties>();
      recordFactory.RegisterType<SeriesListEmbeddedSeriesChannelProperties, SeriesListEmbeddedSeriesChannelViewProperties>();
      // The lists panel and its lists, which create and add lists to this series list and make
      // its list variables.
      recordFactory.RegisterCreatedCallback<ListsViewProperties>(x => x.SeriesList = this);
      recordFactory.RegisterType<ListsProperties, ListsViewProperties>();
      recordFactory.RegisterType<ListProperties, ListViewProperties>();
      recordFactory.RegisterType<ListChannelProperties, ListChannelViewProperties>();
      recordFactory.RegisterType<ChildListProperties, ChildListViewProperties>();
      recordFactory.RegisterType<ChildListChannelProperties, ChildListChannelViewProperties>();
    }

    public IViewPropertiesState State { get; }

    [ManuscriptChannelsProperty]
    public ObservableCollection<SeriesListChannelViewProperties> Channels { get; } = new ObservableCollection<SeriesListChannelViewProperties>();

    public SeriesListSeriesInfoViewProperties SeriesInfo { get; }

    /// <summary>
    /// The title shared by all series of the list, as the last calculation made it.
    /// </summary>
    public string CommonTitle
    {
      get => m_commonTitle;
      private set => UpdateProperty(ref m_commonTitle, value);
    }

    /// <summary>
    /// The tab shown in the series list view (the series, or the series information).
    /// </summary>
    public int SelectedTabIndex
    {
      get => m_selectedTabIndex;
      set => UpdateProperty(ref m_selectedTabIndex, value);
    }

    public IReadOnlyList<ICommandBar> CommandBars => new ICommandBar[] { m_commandBar };

    /// <summary>
    /// Lets the user type a description for one series; a cancelled dialog changes nothing.
    /// </summary>
    public void EditCustomDescription(SeriesListChannelViewProperties channel)
    {
      if (channel == null || channel.IsNewItem)
        return;

      m_usageCounter.Increment("MainApp.AnalyticsActivity.SeriesList.EditDescription");
      var description = m_dialogController.Value.ShowTextDialog("Custom description", "Enter new custom description", "customdescriptiondialog", (channel.Description ?? string.Empty).Replace("\r\n", " ").Replace("\n", " "));
      if (description != null)
      {
        using var undoTransaction = new ManuscriptViewModelUndoTransaction(m_document, "Edit description");
        channel.CustomDescription = description;
        channel.ExpressionDescriptionMode = AP.ExpressionDescriptionMode.Custom;
        undoTransaction.Commit();
      }
    }

    /// <summary>
    /// A variable made for this series list (by its lists panel) joins the document's variables.
    /// </summary>
    public override void CreateNewVariable(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable variable)
    {
      Variables.Items.Add(variable);
    }

    /// <summary>
    /// Called by the input view properties once the forecasts of one input series are replaced, so
    /// that the document records the change once.
    /// </summary>
    public void NotifyForecastsChanged(SeriesListInputChannelProperties channel)
    {
      m_document.PropertiesChanged(m_analysisId, channel, nameof(SeriesListInputChannelProperties.Forecast), "Edit forecast");
    }

    #region Implementation of IAnalysisViewModel

    public void Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
    {
      m_analysisId = analysisId;
      m_document = document ?? throw new ArgumentNullException(nameof(document));
      ManuscriptDataChangedEventManager.AddHandler(m_document, ManuscriptChanged);

      UpdateChannels(m_document.GetCalculationResult(m_analysisId));
      // The edits of the series list's own settings and of its nested properties go to the
      // document; the channels report theirs in ChannelPropertiesChanged.
      PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
      {
        if (m_isInitializedWithData && !m_isUpdating.IsClaimed && source is not SeriesListChannelViewProperties)
          m_document.PropertiesChanged(m_analysisId, path, itemsInPath, source, propertyName);
      });
      // Set after the first channel load, so the handlers attached while loading do not report
      // those changes back to the document.
      IsInitializedWithData = true;
    }

    public bool IsBusyDuringCalculate => false;

    public bool IsInitializedWithData
    {
      get => m_isInitializedWithData;
      private set => UpdateProperty(ref m_isInitializedWithData, value);
    }

    public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

    #endregion

    private void ManuscriptChanged(object sender, PartialCalculationResult e)
    {
      // A finished result refreshes titles and the series information; a prepared result for this
      // analysis rebuilds the channels. Results for other analyses are ignored.
      if (e.IsReadyFor(m_analysisId))
      {
        AnalysisViewHelper.UpdateTitlesAfterCalculate(e.Result, Channels);
        UpdateFromInternalData(e.Result);
      }
      else if (e.IsFor(m_analysisId))
      {
        UpdateChannels(e.Result);
      }
    }

    /// <summary>
    /// Does nothing when the result or its analysis properties are null.
    /// </summary>
    private void UpdateChannels(FullReadOnlyCalculationResult calculationResult)
    {
      if (calculationResult?.AnalysisProperties == null)
        return;

      using var updating = m_isUpdating.Claim();
      calculationResult.AnalysisProperties.LoadRecord(this, m_converter, m_recordFactory);
      AnalysisViewHelper.UpdateChannelsFromPreparedResult(calculationResult, Channels, ChannelPropertiesChanged, m_converter);
      foreach (var channel in Channels)
      {
        channel.Manuscript = m_document;
        channel.SeriesListViewProperties = this;
      }

      UpdateFromInternalData(calculationResult);
    }

    private void UpdateFromInternalData(ReadOnlyCalculationResult calculationResult)
    {
      if (calculationResult?.InternalSettings is not SeriesListInternalData data)
        return;

      CommonTitle = data.CommonTitle;
      foreach (var channel in Channels)
      {
        channel.EntityReferences = channel.AnalysisChannelId != null && data.ChannelIdToEntityReferences?.TryGetValue(channel.AnalysisChannelId, out var references) == true
          ? references
          : null;
      }

      if (InputProperties != null && data.Processor?.Results is { } results)
      {
        // Each input series gets what processing it gave: its series, title and the automatic
        // methods that the conversion columns suggest.
        using var updating = m_isUpdating.Claim();
        foreach (var channel in InputProperties.Channels.OfType<SeriesListInputChannelViewProperties>())
        {
          var result = results.FirstOrDefault(r => r.PrimarySeriesName == channel.PrimaryName && r.Revision == channel.Revision);
          channel.Result = result;
          channel.Title = result?.Title;
          channel.OriginalSeries = result?.OriginalSeries;
          channel.AutomaticMissingValueMethod = result?.AutoMissingValueSuggestion;
          channel.AutomaticToLowerFrequencyMethod = result?.AutoToLowerSuggestion;
          channel.AutomaticToHigherFrequencyMethod = result?.AutoToHigherSuggestion;
          channel.AutomaticPartialPeriodsToLowerMethod = result?.AutoPartialPeriodsSuggestion;
          channel.AutomaticCurrencyConversionMethod = result?.AutoCurrencyConversionSuggestion;
        }
      }

      if (Lists != null && data.CalculationProperties.Lists is { } preparedLists)
      {
        // Each list and child list gets what preparing the lists gave it: its identifier (which
        // the lists panel adds to the series list), its name's error and whether it is in use;
        // each child list its list.
        using var updating = m_isUpdating.Claim();
        var prepared = preparedLists.Lists.SelectMany(l => l.ChildLists.Items.Cast<ListPropertiesBase>().Append(l)).ToDictionary(l => l.Id);
        foreach (var list in Lists.Lists)
        {
          foreach (var child in list.ChildLists.Items)
            child.Parent = list;
          foreach (var item in list.ChildLists.Items.Cast<ListPropertiesBase>().Append(list))
          {
            if (!prepared.TryGetValue(item.Id, out var preparedList))
              continue;
            item.FullName = preparedList.FullName;
            item.NameError = preparedList.NameError;
            item.HasError = preparedList.HasError;
            item.ToolTipError = preparedList.ToolTipError;
            item.InUse = preparedList.InUse;
          }
        }
      }

      if (m_document is IManuscriptViewModel manuscript && InputProperties != null)
        SeriesInfo.UpdateFromChannels(manuscript, this, InputProperties.Channels.OfType<SeriesListInputChannelViewProperties>(), CancellationToken.None);
    }

    private void ChannelPropertiesChanged(object sender, PropertyChangedEventArgs e)
    {
      if (m_isInitializedWithData)
      {
        m_document.ChannelPropertiesChanged(m_analysisId, this, (IStandardChannelView)sender, e.PropertyName);
      }
    }

    #region Implementation of ICommandTarget

    void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e)
    {
      m_routedCommandHelper.PreviewExecute(e);
    }

    void ICommandTarget.Execute(ExecutedRoutedEventArgs e)
    {
      m_routedCommandHelper.Execute(e);
    }

    void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e)
    {
      m_routedCommandHelper.CanExecute(e);
    }

    #endregion
  }
}

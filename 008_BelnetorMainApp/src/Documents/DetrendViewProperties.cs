/*
 * View model for detrend analysis properties. The constructor routes the Help command to a fixed
 * help topic and stores the converter and state. IAnalysisViewModel.Initialize must be called
 * before FillDownHandler and Helper are used, because it creates both and then sets
 * IsInitializedWithData. The three ICommandTarget methods delegate to the routed command helper.
 */
using System;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Detrend;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents;

public sealed class DetrendViewProperties : DetrendProperties, IAnalysisViewModel, ICommandTarget
{
    private readonly IConverter m_converter;

    private Guid m_analysisId;

    private IManuscriptDataViewModel m_document;

    private bool m_isInitializedWithData;

    public System.Collections.ObjectModel.ObservableCollection<DetrendChannelViewProperties> VisibleChannels { get; } = [];

    private readonly RoutedCommandHelper m_routedCommandHelper = new();

    public DetrendViewProperties(IConverter converter, IShowHelpTopic showHelp, IViewPropertiesState state)
    {
        this.m_converter = converter;
        // Only ApplicationCommands.Help is registered here.
        this.m_routedCommandHelper.AddHandler(ApplicationCommands.Help, x => showHelp.Show("statisticsanalysis"));
        this.State = state;
    }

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

    public FillDownHandler<DetrendChannelViewProperties> FillDownHandler { get; private set; }

    public IViewPropertiesState State { get; }

    void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
    {
        this.m_analysisId = analysisId;
        // A null document throws. The analysis id has already been stored by then, but
        // FillDownHandler and Helper stay unset.
        this.m_document = document ?? throw new ArgumentNullException(nameof(document));

        this.FillDownHandler = new FillDownHandler<DetrendChannelViewProperties>(this.m_document);

        // The factory lambda binds each new channel to the same document, so undo transactions
        // from CurrentMethod land on that document.
        this.Helper = new AnalysisViewHelperInstance<DetrendChannelViewProperties>(this.m_document, this.m_converter, this.VisibleChannels, this.m_analysisId,
 () => new DetrendChannelViewProperties(this.m_document));
 
        // Set last, so anything reacting to this notification sees FillDownHandler and Helper
        // already assigned.
        this.IsInitializedWithData = true;
    }

    /// <summary>
    /// Fixed values: the view never reports being busy during calculation, and it advertises no
    /// capabilities.
    /// </summary>
    public bool IsBusyDuringCalculate => false;

    public bool IsInitializedWithData
    {
        get { return this.m_isInitializedWithData; }
        private set { this.UpdateProperty(ref this.m_isInitializedWithData, value, nameof(this.IsInitializedWithData)); }
    }

    public AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.None;

    public AnalysisViewHelperInstance<DetrendChannelViewProperties> Helper { get; private set; }
}

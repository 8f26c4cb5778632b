using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.MainApp.Activities;

/// <summary>
/// The activity in which style sheets are edited, each as a style sheet document whose charts show
/// the styles. New starts from the default style sheet, or from a given one; Open (and a recently
/// used style sheet) applies a style sheet file to a new document; Save and Save as store the
/// charts' styles as a style sheet, which becomes the most recently used one.
/// </summary>
public abstract class StyleSheetActivityBase : DocumentActivityBase
{
    private readonly IUsageCounter m_usageCounter;
    private readonly IErrorSink m_errorSink;
    private readonly IProgressTrackerController m_progressTracker;
    private readonly IMostRecentlyUsedStyleSheetService m_styleSheetMru;
    private readonly IStyleSheetController m_controller;

    protected StyleSheetActivityBase(
        IResolver resolver,
        IActionSource actionSource,
        IDocumentCollection documentCollection,
        IShowHelpTopic showHelpTopic,
        IUsageCounter usageCounter,
        IErrorSink errorSink,
        ICommandBarService commandBarService,
        IProgressTrackerController progressTrackerController,
        IStyleSheetState styleSheetState,
        IMostRecentlyUsedStyleSheetService styleSheetMru,
        IStyleSheetController controller)
        : base(resolver, "StyleSheet", actionSource, documentCollection, commandBarService)
    {
        m_usageCounter = usageCounter;
        m_errorSink = errorSink;
        m_progressTracker = progressTrackerController;
        m_styleSheetMru = styleSheetMru;
        m_controller = controller;

        AddHandler(ApplicationCommands.New, _ => Track(CreateNew(null), "Creating style sheet"));
        AddHandler(ApplicationCommands.Open, _ => Open(m_controller.ShowSelectDialog()?.Path));
        AddHandler(CommonCommands.OpenStyleSheet, path => Open(path as Mri));
        AddHandler(ApplicationCommands.Save, _ => ActiveStyleSheet!.Save(), _ => ActiveStyleSheet != null);
        AddHandler(ApplicationCommands.SaveAs, _ => SaveAs(ActiveStyleSheet!), _ => ActiveStyleSheet != null);
        AddHandler(CommonCommands.CloseDocument, ExecuteClose, p => (p as IDocument ?? Documents.ActiveDocument) != null);
        AddHandler(ApplicationCommands.Help, _ => showHelpTopic.Show(WellKnownHelpTopics.StyleSheetActivity));
    }

    /// <summary>
    /// Prefix of this activity's usage counter names.
    /// </summary>
    protected abstract string CounterRoot { get; }

    /// <summary>
    /// Brings the activity to the front.
    /// </summary>
    protected abstract void Activate();

    private StyleSheetDocument? ActiveStyleSheet => Documents.ActiveDocument as StyleSheetDocument;

    /// <summary>
    /// A new style sheet document: the default style sheet, then the source's style sheet on its charts.
    /// </summary>
    public async Task CreateNew(AnalysisStyleSheetSource? source)
    {
        var document = await m_controller.CreateNewDefaultDocument().ConfigureAwait(true);
        if (source != null)
            document.ManuscriptView.ApplyAnalysisStyleSheetToAllChartsInDocument(source.StyleSheet, true, false);
        Show(document);
        m_usageCounter.Increment(CounterRoot + "StyleSheet.New");
    }

    public override CancelResult Closing(CloseMode mode)
    {
        foreach (var document in Documents.ToList())
        {
            if (Close(document) == CancelResult.Cancel)
                return CancelResult.Cancel;
        }

        return CancelResult.DoNotCancel;
    }

    private void Open(Mri? path)
    {
        if (path != null)
            Track(OpenCore(path), "Opening style sheet");
    }

    private async Task OpenCore(Mri path)
    {
        var styleSheet = await m_controller.LoadStyleSheet(path, CancellationToken.None).ConfigureAwait(true);
        var document = await m_controller.CreateNewDefaultDocument().ConfigureAwait(true);
        document.ManuscriptView.ApplyAnalysisStyleSheetToAllChartsInDocument(styleSheet, true, false);
        document.Name = path.FileNameWithoutExtension;
        Show(document);
        m_styleSheetMru.SetUsed(path);
        m_usageCounter.Increment(CounterRoot + "StyleSheet.Open");
    }

    private void Show(StyleSheetDocument document)
    {
        document.SaveRequestAction = d => SaveAs((StyleSheetDocument)d);
        Documents.Add(document);
        Documents.ActiveDocument = document;
        Activate();
    }

    private CancelResult SaveAs(StyleSheetDocument document)
    {
        var charts = document.ManuscriptData.GetAllChartTreeNodes().Select(n => document.ManuscriptData.GetAnalysisProperties(n.AnalysisId)).ToList();
        var path = m_controller.ShowSaveAsDialog(true, charts, document.Name);
        if (path == null)
            return CancelResult.Cancel;

        var cancellation = new CancellationTokenSource();
        if (!m_errorSink.TryCatchFile(() => m_progressTracker.Await(document.Save(path, null, cancellation.Token), cancellation, "Saving style sheet"), cancellation))
            return CancelResult.Cancel;
        m_styleSheetMru.SetUsed(path);
        m_usageCounter.Increment(CounterRoot + "StyleSheet.SaveAs");
        return CancelResult.Success;
    }

    private void ExecuteClose(object? parameter)
    {
        if ((parameter as IDocument ?? Documents.ActiveDocument) is { } document)
            Close(document);
    }

    private CancelResult Close(IDocument document)
    {
        if (document.IsDocumentDirty && document is IFileDocument fileDocument && TryCloseDocument(fileDocument) == CancelResult.Cancel)
            return CancelResult.Cancel;
        using (document)
            Documents.Remove(document);
        return CancelResult.Success;
    }

    private void Track(Task task, string message)
    {
        m_progressTracker.ShowProgressTracker(ReportErrors(task, message), null, message);
    }

    private async Task ReportErrors(Task task, string message)
    {
        try
        {
            await task.ConfigureAwait(true);
        }
        catch (Exception ex)
        {
            m_errorSink.ReportError(ex, message + " failed");
        }
    }
}

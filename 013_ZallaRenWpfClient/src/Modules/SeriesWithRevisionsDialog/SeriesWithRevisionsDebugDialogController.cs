/*
 * Opens the series-with-revisions debug dialog modally. Each call resolves a new view model from
 * the resolver and passes it to the modal dialog host, which pairs it with the registered dialog
 * view and the window position settings. The series-specific entry point differs only in that it
 * initializes the view model with the given primary names before showing it.
 */
using System.Collections.Generic;
using ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog.View;
using ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog.ViewModel;

namespace ZallaRen.WpfClient.Modules.SeriesWithRevisionsDialog;

public sealed class SeriesWithRevisionsDebugDialogController : ISeriesWithRevisionsDebugDialogController
{
    private readonly IModalDialogHost m_modalDialogHost;
    private readonly IResolver m_resolver;

    public SeriesWithRevisionsDebugDialogController(IResolver resolver, IModalDialogHost modalDialogHost)
    {
        m_resolver = resolver;
        m_modalDialogHost = modalDialogHost;
    }

    void ISeriesWithRevisionsDebugDialogController.ShowDialog()
    {
        var dialogViewModel = m_resolver.Resolve<SeriesWithRevisionsDebugDialogViewModel>();
        m_modalDialogHost.ShowDialog<IDialogView<SeriesWithRevisionsDebugDialogViewModel>, IWindowPositionConfiguration>(dialogViewModel);
    }

    void ISeriesWithRevisionsDebugDialogController.ShowDialogForSeries(IEnumerable<string> primaryNames)
    {
        var dialogViewModel = m_resolver.Resolve<SeriesWithRevisionsDebugDialogViewModel>();
        // Initialize has to run before ShowDialog, because the modal call does not return until
        // the dialog closes.
        dialogViewModel.Initialize(primaryNames);
        m_modalDialogHost.ShowDialog<IDialogView<SeriesWithRevisionsDebugDialogViewModel>, IWindowPositionConfiguration>(dialogViewModel);
    }
}

/*
 * Backs a toolbar whose "open as analytics" command opens either the active template binder
 * document or the presentation selected in a preview binder document. The view model watches the
 * document collection's ActiveDocument. On each change it finds the preview view model behind the
 * document region's first active view and moves a SelectedItem listener onto it. Changes to both
 * the active document and the selection re-evaluate whether the command can run. Execution prefers
 * the template binder; otherwise it opens the selected presentation's document path with its
 * presentation id, reporting failures and counting the use.
 */
using ZallaRen.Analytics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using Prism.Commands;
using System;
using System.ComponentModel;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using Belnetor.MainApp.Modules.AnalyticsActivity.Views;
using Prism.Regions;
using static ZallaRen.WpfClient.CommonCommands;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public sealed class ToolBarViewModel : ZallaRen.WpfClient.ViewModels.ViewModel<IView<ToolBarViewModel>>
    {
        private readonly IErrorSink m_errorSink;
        private readonly IUsageCounter m_usageCounter;
        private readonly IDocumentCollection m_documents;
        private readonly IRegionManager m_regionManager;
        private readonly IDocumentManager m_documentManager;

        public ToolBarViewModel(
            IView<ToolBarViewModel> view,
            IErrorSink errorSink,
            IUsageCounter usageCounter,
            IDocumentCollection documents,
            IRegionManager regionManager,
            IDocumentManager documentManager)
            : base(view)
        {
            view.Model = this;
            m_errorSink = errorSink;
            m_usageCounter = usageCounter;
            m_documents = documents;
            m_regionManager = regionManager;
            m_documentManager = documentManager;

            // PropertyChangedEventManager holds the handler weakly and passes on only
            // ActiveDocument changes.
            PropertyChangedEventManager.AddHandler(m_documents, ActiveDocumentChanged, nameof(m_documents.ActiveDocument));
            OpenAsAnalyticsCommand = new DelegateCommand<object>(ExecuteOpenAsAnalytics, CanExecuteOpenAsAnalytics);
        }

        private void ActiveDocumentChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // When the first active view is not a PreviewBinderDocumentView, PreviewDocument
            // becomes null and the selection listener is removed.
            var view = m_regionManager.Regions["DocumentRegion"].ActiveViews.FirstOrDefault() as PreviewBinderDocumentView;
            PreviewDocument = view?.DataContext as PreviewBinderDocumentViewModel;
            OpenAsAnalyticsCommand.RaiseCanExecuteChanged();
        }

        public DelegateCommand<object> OpenAsAnalyticsCommand { get; }
        private PreviewBinderDocumentViewModel? m_previewDocument;
        private PreviewBinderDocumentViewModel? PreviewDocument
        {
            get => m_previewDocument;
            set
            {
                // The listener is removed from the previous selection before the value is
                // replaced, so a document that is no longer shown cannot keep refreshing the
                // command.
                if (m_previewDocument != null)
                {
                    PropertyChangedEventManager.RemoveHandler(m_previewDocument.Selection, SelectionChanged, nameof(m_previewDocument.Selection.SelectedItem));
                }
                m_previewDocument = value;
                if (m_previewDocument != null)
                {
                    PropertyChangedEventManager.AddHandler(m_previewDocument.Selection, SelectionChanged, nameof(m_previewDocument.Selection.SelectedItem));
                }
            }
        }

        public void SelectionChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OpenAsAnalyticsCommand.RaiseCanExecuteChanged();
        }

        private bool CanExecuteOpenAsAnalytics(object arg)
        {
            return m_previewDocument?.Selection.SelectedItem is PresentationViewProperties
                   || m_documents.ActiveDocument is TemplateBinderDocument;
        }

        private void ExecuteOpenAsAnalytics(object obj)
        {
            // The template binder check comes first, so it wins when both conditions hold.
            if (m_documents.ActiveDocument is TemplateBinderDocument doc)
            {
                OpenDocument.Execute(doc, null);
            }
            else if (m_previewDocument?.Selection.SelectedItem is PresentationViewProperties p && p.ActualDocumentPath != null)
            {
                try
                {
                    // With a null ActualDocumentPath nothing is opened and no use is counted, even
                    // though the command may be enabled.
                    m_documentManager.OpenDocument(p.ActualDocumentPath, p.PresentationId);
                }
                catch (Exception e)
                {
                    m_errorSink.ReportError(e, "Open as analytics failed.");
                }
                // The count is taken after the catch, so a failed open is still counted.
                m_usageCounter.Increment("MainApp.AnalyticsActivity.OpenAsAnalytics");
            }
        }
    }
}

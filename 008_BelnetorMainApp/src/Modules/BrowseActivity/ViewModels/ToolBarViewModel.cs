/*
 * Drives the toolbar's open-as-analytics command, which is enabled only while the active document
 * is a BrowseDocument. The constructor subscribes to the document collection's property changes,
 * so the command's enabled state is refreshed whenever ActiveDocument changes. Running the command
 * passes the browse document's ManuscriptData to the activity manager to create an analytics
 * document. Any exception is sent to the error sink rather than thrown, and the usage counter is
 * incremented whether or not creation succeeded.
 */
using System;

using ZallaRen.Common;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;

using Prism.Commands;

namespace Belnetor.MainApp.Modules.BrowseActivity.ViewModels
{
    /// <summary>
    /// The <see cref="ToolBarViewModel"/> manages the toolbar commands of the browse activity.
    /// </summary>
    public class ToolBarViewModel : ViewModel<IView<ToolBarViewModel>>
    {
        private readonly IDocumentCollection m_documentCollection;
        private readonly IActivityManager m_activityManager;
        private readonly IErrorSink m_errorSink;
        private readonly ZallaRen.UsageStatistics.IUsageCounter m_usageCounter;

        /// <summary>Initializes a new instance of the <see cref="ToolBarViewModel" /> class.</summary>
        /// <param name="view">The view.</param>
        /// <param name="documentCollection">The documentCollection.</param>
        /// <param name="activityManager">The activity manager.</param>
        /// <param name="errorSink">The error sink.</param>
        /// <param name="usageCounter">The usage counter</param>
        public ToolBarViewModel(IView<ToolBarViewModel> view, IDocumentCollection documentCollection, IActivityManager activityManager, IErrorSink errorSink, ZallaRen.UsageStatistics.IUsageCounter usageCounter)
            : base(view)
        {
            m_documentCollection = documentCollection;
            m_activityManager = activityManager;
            m_errorSink = errorSink;
            m_usageCounter = usageCounter;

            OpenAsAnalyticsCommand = new DelegateCommand<object>(ExecuteOpenAsAnalytics, CanExecuteOpenAsAnalytics);

            view.Model = this;

            // Without this subscription the button would keep the enabled state from the last
            // evaluation after switching documents.
            documentCollection.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(IDocumentCollection.ActiveDocument))
                {
                    OpenAsAnalyticsCommand.RaiseCanExecuteChanged();
                }
            };
        }

        public DelegateCommand<object> OpenAsAnalyticsCommand { get; }

        private bool CanExecuteOpenAsAnalytics(object? arg)
        {
            return m_documentCollection.ActiveDocument is BrowseDocument;
        }

        private void ExecuteOpenAsAnalytics(object? obj)
        {
            // The type is checked again because Execute can be invoked without a preceding
            // CanExecute check, or after the active document has changed.
            if (m_documentCollection.ActiveDocument is BrowseDocument browseDoc)
            {
                try
                {
                    m_activityManager.CreateAnalyticsDocument(browseDoc.ManuscriptData);
                }
                catch (Exception ex)
                {
                    m_errorSink.ReportError(ex, "Open as analytics failed.");
                }

                // This is reached after the catch, so a failed attempt is counted the same as a
                // successful one.
                m_usageCounter.Increment("MainApp.BrowseActivity.OpenAsAnalytics");
            }
        }
    }
}

/*
 * Builds a browse document from a downloaded template and either adds it to the open documents or
 * swaps it in for the active one. Execute picks a free document name, starts the private Create
 * task and hands it to the progress tracker, then uses the finished document. Create downloads and
 * validates the template data, loads it, applies a style sheet and adds each given entity name.
 * BeginHighlight and EndHighlight preview the same add-or-replace choice that Execute makes, by
 * flagging either the "new" slot or the active document.
 */
namespace Belnetor.MainApp.Modules.BrowseActivity.Actions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using static ZallaRen.Analytics.Document.ManuscriptDataModel;
    using ZallaRen.Browse.Actions;
    using ZallaRen.Common;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Common.Logging;
    using ZallaRen.Communication;
    using ZallaRen.Communication.EntityLocations;
    using ZallaRen.Templates;
    using ZallaRen.UsageStatistics;
    using ZallaRen.Utilities.Async;
    using ZallaRen.WpfClient.Activities;
    using ZallaRen.WpfClient.Documents;
    using ZallaRen.WpfClient.Infrastructure;
    using ZallaRen.WpfClient.Modules.MruBrowser;
    using Belnetor.MainApp.Activities;
    using Prism.Events;

    /// <summary>
    /// Each instance is bound to one template and one set of entity names. It offers both creating
    /// a new document and replacing the current one.
    /// </summary>
    public sealed class CreateOrReplaceCommand : IActionCommand
    {
        private readonly ILogger m_logger;
        private readonly IDocumentCollection m_documents;
        private readonly IActivity m_activity;
        private readonly IActivityManager m_activityManager;
        private readonly IFileLoader m_fileLoader;
        private readonly IDocumentFactory m_documentFactory;
        private readonly IUsageCounter m_usageCounter;
        private readonly IProgressTrackerController m_progressTrackerController;
        private readonly IEventAggregator m_eventAggregator;
        private readonly TemplateReference m_template;
        private readonly IEnumerable<string> m_names;

        public CreateOrReplaceCommand(
            ILogger logger,
            IDocumentCollection documents,
            IActivity activity,
            IActivityManager activityManager,
            IFileLoader fileLoader,
            IDocumentFactory documentFactory,
            IUsageCounter usageCounter,
            IProgressTrackerController progressTrackerController,
            IEventAggregator eventAggregator,
            TemplateReference template,
            IEnumerable<string> names)
        {
            m_logger = logger;
            m_documents = documents;
            m_activity = activity;
            m_activityManager = activityManager;
            m_fileLoader = fileLoader;
            m_documentFactory = documentFactory;
            m_usageCounter = usageCounter;
            m_progressTrackerController = progressTrackerController;
            m_eventAggregator = eventAggregator;
            m_template = template;
            m_names = names;
        }

        string IActionCommand.ActionText => m_template.Definition.Name;

        string IActionCommand.ActionDescription => m_template.Definition.Description;

        string IActionCommand.GroupId => m_template.Definition.Group;

        int IActionCommand.Importance => m_template.Definition.Importance;

        bool IActionCommand.SupportCreateNew => true;

        bool IActionCommand.CanExecute(ActionTarget target) => true;

        /// <summary>
        /// The activity is always highlighted. Document highlights are only touched when that
        /// activity is already current.
        /// </summary>
        void IActionCommand.BeginHighlight(ActionTarget target)
        {
            m_activityManager.BeginHighlight(m_activity);

            if (m_activity == m_activityManager.Current)
            {
                // All highlights are cleared first so that exactly one target stays marked. The
                // condition below matches the add-versus-replace test in Execute.
                m_documents.IsNewHighlighted = false;
                m_documents.ForEach(doc => doc.IsHighlighted = false);
                if (null == m_documents.ActiveDocument || (ActionTarget.Create == target))
                {
                    m_documents.IsNewHighlighted = true;
                }
                else
                {
                    m_documents.ActiveDocument.IsHighlighted = true;
                }
            }
        }

        void IActionCommand.EndHighlight()
        {
            // Clears every document highlight that BeginHighlight may have set, whichever branch
            // it took.
            m_activityManager.EndHighlight(m_activity);
            m_documents.IsNewHighlighted = false;
            m_documents.ForEach(doc => doc.IsHighlighted = false);
        }

        public void Execute(ActionTarget target)
        {
            m_logger.LogDebug($"Executing action. TemplateName={m_template.Definition.Name}, EntityPrimNames={m_names}");

            // Spaces become underscores for the usage counter key, so "Balance Sheet" gives
            // "MainApp.Actions.CreateBrowseDocument.Balance_Sheet".
            var templateName = m_template.Definition.Name.Replace(" ", "_");
            var documentName = m_template.Definition.Name;
            // The suffix starts at 1 and counts up until no open document has the name. With
            // "Balance Sheet" and "Balance Sheet 1" already open, the result is "Balance Sheet 2".
            // The check runs before any removal, so the active document's name also counts when it
            // is about to be replaced.
            var i = 1;
            while (m_documents.Any(d => d.Name == documentName))
            {
                documentName = string.Format(CultureInfo.InvariantCulture, "{0} {1}", m_template.Definition.Name, i++);
            }

            var cancellationTokenSource = new CancellationTokenSource();
            var createTask = this.Create(cancellationTokenSource.Token);
            // The progress tracker gets the token source so the user can cancel. A cancelled task
            // ends the action with nothing added or removed.
            m_progressTrackerController.ShowProgressTracker(createTask, cancellationTokenSource, "Executing action");
            if (createTask.IsCanceled)
            {
                return;
            }

            int index;
            try
            {
                // If Create faulted, reading Result throws here. The catch then disposes the task
                // and rethrows, so the existing documents stay as they were.
                createTask.Result.Name = documentName;

                if (null == m_documents.ActiveDocument || (ActionTarget.Create == target))
                {
                    m_logger.LogDebug("Adding document.");
                    // The document is appended at the end when there is no active document or the
                    // target asks for a new one.
                    index = m_documents.Count;
                    m_usageCounter.Increment($"MainApp.Actions.CreateBrowseDocument.{templateName}");
                }
                else
                {
                    m_logger.LogDebug("Replacing document.");
                    // When replacing, the old document is removed and disposed, and its index is
                    // kept so the new document lands in the same position.
                    index = m_documents.IndexOf(m_documents.ActiveDocument);
                    var old = m_documents.ActiveDocument;
                    m_documents.RemoveAt(index);
                    old.Dispose();
                    m_usageCounter.Increment($"MainApp.Actions.ReplaceBrowseDocument.{templateName}");
                }
            }
            catch (Exception)
            {
                createTask.Dispose();
                throw;
            }

            // The new document is inserted, the entity names are published to the
            // recent-expressions list, and then it is made active and its activity is activated.
            m_documents.Insert(index, createTask.Result);
            m_eventAggregator.GetEvent<AddRecentExpressionsEvent>().Publish(m_names);
            m_documents.ActiveDocument = createTask.Result;
            m_activityManager.Activate(m_activity);
        }

        /// <summary>
        /// If any step fails, the half-built document is disposed and the exception is rethrown, so
        /// callers never receive a partial document.
        /// </summary>
        private async Task<BrowseDocument> Create(CancellationToken cancellationToken)
        {
            TaskUtilities.VerifyAccess();
            var document = m_documentFactory.Create<BrowseDocument>();
            try
            {
                document.TemplateReference = m_template;
                // ConfigureAwait(true) brings the continuation back to the captured context before
                // the document is touched again.
                var loadData = await this.ReturnTemplateData(cancellationToken).ConfigureAwait(true);
                document.ManuscriptData.LoadFromData(loadData);
                // This must come after LoadFromData, because the style sheet id is read from the
                // loaded manuscript data.
                await ApplyDefaultStyleSheet(document, cancellationToken).ConfigureAwait(true);
                foreach (var name in m_names)
                {
                    document.ManuscriptData.AddTemplateEntity(name);
                }

                document.ManuscriptView.InitializePresentation(true);
                return document;
            }
            catch (Exception)
            {
                document.Dispose();
                throw;
            }
        }

        private static Task ApplyDefaultStyleSheet(DataDocumentBase document, CancellationToken cancellationToken)
        {
            // A document with no primary analysis id (Guid.Empty) gets no style sheet, and an
            // already completed task is returned.
            var id = document.ManuscriptData.PrimaryAnalysisId;
            if (id == Guid.Empty)
            {
                return TaskUtilities.CompletedTrue;
            }

            return document.ManuscriptView.ApplyDefaultStyleSheet(id, cancellationToken);
        }

        /// <summary>
        /// Unlike Create, this method never touches the document, so its awaits use
        /// ConfigureAwait(false).
        /// </summary>
        private async Task<ManuscriptLoadData> ReturnTemplateData(CancellationToken cancellationToken)
        {
            var downloadResult =
                await
                    m_fileLoader.DownloadXmlFileAndDeserializeAsync<ManuscriptLoadData>(
                    m_template.Source,
                    CachePreference.DownloadIfExpired,
                    null,
                    "config.general",
                    cancellationToken).ConfigureAwait(false);
            // The download result is unwrapped with a failure message. The data is then validated
            // before it is handed to LoadFromData.
            var data = downloadResult.Result("Failed to download document template. ");
            await data.Validate().ConfigureAwait(false);
            return data;
        }

    }
}

/*
 * Adds the selected metadata collections to the active BrowseDocument, then activates the injected
 * activity and counts the use. Initialize stores the collections and must run before any other
 * member, since Execute, CanExecute and BeginHighlight all read them. Highlighting first clears
 * the flags on every document, then marks the active one only when it can take the metadata.
 * EndHighlight clears the same flags and ends the activity highlight.
 */
using System.Collections.Generic;
using System.Linq;

using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.BrowseActivity.Actions
{
    public sealed class AddToActiveCommand : IActionCommand
    {
        private readonly ILogger m_logger;
        private readonly IActivityManager m_activityManager;
        private readonly IActivity m_activity;
        private readonly IDocumentCollection m_documents;
        private readonly IUsageCounter m_usageCounter;

        public AddToActiveCommand(
            ILogger logger,
            IActivityManager activityManager,
            IActivity activity,
            IDocumentCollection documents,
            IUsageCounter usageCounter)
        {
            m_logger = logger;
            m_activityManager = activityManager;
            m_activity = activity;
            m_documents = documents;
            m_usageCounter = usageCounter;
        }

        public AddToActiveCommand Initialize(IEnumerable<MetaAttributeCollection> metaCollections)
        {
            Meta = metaCollections;

            return this;
        }

        public string ActionText => "Add to active";

        public string ActionDescription => "Adds the selected entity to the active tab";

        public string GroupId => "browse";

        int IActionCommand.Importance => 0;

        bool IActionCommand.SupportCreateNew => false;

        /// <summary>
        /// Does nothing unless a BrowseDocument is active. The document is added to before the
        /// activity is activated, and the usage counter is only reached on that path.
        /// </summary>
        public void Execute(ActionTarget target)
        {
            if (m_documents.ActiveDocument is not BrowseDocument document)
            {
                return;
            }

            // The name list is only built when debug logging is on. GetFirstValue is used here,
            // not the Try form used elsewhere.
            if (m_logger.IsDebugEnabled)
            {
                var primNames = string.Join(", ", Meta.Select(m => m.GetFirstValue<string>("PrimName")));
                m_logger.LogDebug($"Executing action. Document={m_documents.ActiveDocument.Name}, EntityPrimNames={primNames}");
            }

            document.Add(Meta);
            m_activityManager.Activate(m_activity);
            m_usageCounter.Increment("MainApp.Actions.AddToActive");
        }

        public bool CanExecute(ActionTarget target)
        {
            var document = m_documents.ActiveDocument as BrowseDocument;

            // A missing or non-browse active document yields false rather than throwing.
            return document?.CanAdd(Meta) == true;
        }

        public void BeginHighlight(ActionTarget target)
        {
            // Clears every existing highlight first, so only the document that can accept the
            // metadata ends up highlighted.
            m_documents.IsNewHighlighted = false;
            m_documents.ForEach(doc => doc.IsHighlighted = false);
            m_activityManager.BeginHighlight(m_activity);

            if (m_documents.ActiveDocument is BrowseDocument document && document.CanAdd(Meta))
            {
                m_documents.ActiveDocument.IsHighlighted = true;
            }
        }

        public void EndHighlight()
        {
            m_documents.IsNewHighlighted = false;
            m_documents.ForEach(doc => doc.IsHighlighted = false);
            m_activityManager.EndHighlight(m_activity);
        }

        private IEnumerable<MetaAttributeCollection> Meta { get; set; }
    }
}

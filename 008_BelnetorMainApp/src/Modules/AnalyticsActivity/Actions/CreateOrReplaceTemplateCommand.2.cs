/*
 * Opens a template file as a quick view with a fixed set of entities, as an action-browser
 * command. Execute publishes an OpenTemplateEvent carrying the template path after
 * PruneTemplateVersion, the entities, and a replace flag read from the Ctrl keys. It then counts
 * two usage keys and activates the activity. Highlighting points at the first open
 * TemplateBinderDocument, or at the "new document" slot if there is none. GroupId comes from the
 * template's metadata group, normalised by ConvertToActionGroup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.ActionBrowser.ViewModel;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Actions
{
    public sealed class CreateOrReplaceTemplateCommand : IActionCommand, IDontWrapWithReportingActionCommand
    {
        private readonly IFileItem m_item;
        private readonly IEnumerable<IEntityIdentifier> m_entities;
        private readonly ILogger m_logger;
        private readonly IDocumentCollection m_documents;
        private readonly IActivityManager m_activityManager;
        private readonly IUsageCounter m_usageCounter;
        private readonly IEventAggregator m_eventAggregator;
        private readonly Activity m_activity;

        public CreateOrReplaceTemplateCommand(IFileItem item, IEnumerable<IEntityIdentifier> entities, ILogger logger,
            IDocumentCollection documents, IActivityManager activityManager, IUsageCounter usageCounter,
            IEventAggregator eventAggregator, Activity activity)
        {
            m_item = item;
            m_entities = entities;
            m_logger = logger;
            m_documents = documents;
            m_activityManager = activityManager;
            m_usageCounter = usageCounter;
            m_eventAggregator = eventAggregator;
            m_activity = activity;
        }

        public string ActionText => Name;

        public string ActionDescription => "Open quick view with the active series.\nCtrl+Click to change quick view without replacing the series.";

        /// <summary>
        /// If there is no template metadata or no group, the value falls back to "presentation".
        /// That value is already lowercase and passes through the mapping unchanged.
        /// </summary>
        public string GroupId => ConvertToActionGroup(m_item.Metadata.TemplateFileMeta?.Group ?? "presentation");

        /// <summary>
        /// This has no setter or initializer, so it is always 0.
        /// </summary>
        public int Importance { get; }

        public bool SupportCreateNew => false;

        private string Name => m_item.TemplateName();

        public void BeginHighlight(ActionTarget target)
        {
            m_activityManager.BeginHighlight(m_activity);
            // All highlights are reset before one target is chosen, so a previous BeginHighlight
            // leaves nothing behind.
            m_documents.IsNewHighlighted = false;
            m_documents.ForEach(doc => doc.IsHighlighted = false);

            // Only the first TemplateBinderDocument is highlighted, because that is the one the
            // template would go into; when none is open, the new-document slot is highlighted
            // instead.
            var document = m_documents.FirstOrDefault(d => d is TemplateBinderDocument);

            if (document != null)
            {
                document.IsHighlighted = true;
                return;
            }

            m_documents.IsNewHighlighted = true;
        }

        public void EndHighlight()
        {
            m_activityManager.EndHighlight(m_activity);
            m_documents.IsNewHighlighted = false;
            m_documents.ForEach(doc => doc.IsHighlighted = false);
        }

        public bool CanExecute(ActionTarget target)
        {
            return true;
        }

        public void Execute(ActionTarget target)
        {
            m_logger.LogDebug($"Executing action. TemplateName={Name}, EntityPrimNames={m_entities}");

            // Replacing is the default. Holding either Ctrl key sets forceReplace to false; for
            // example, LeftCtrl down gives false, and no Ctrl key gives true.
            bool forceReplace = !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl);

            m_eventAggregator.GetEvent<OpenTemplateEvent>()
                .Publish(new OpenTemplateData(m_item.Path.PruneTemplateVersion(), m_entities, forceReplace));
            // Each execution increments two counters, both suffixed with the template name.
            m_usageCounter.Increment($"MainApp.Actions.CreateAnalyticsDocument.{Name}");
            m_usageCounter.Increment($"MainApp.Actions.OpenQuickView.{Name}");
            
            // Activation comes after publishing, so the event is sent while the previous activity
            // is still active.
            m_activityManager.Activate(m_activity);
        }

        private static string ConvertToActionGroup(string s)
        {
            // Matching is exact and case-sensitive. "Transformations" becomes "transformations",
            // and any group not listed, such as "transformations" in lowercase, is returned as it
            // is.
            return s switch
            {
                "Presentation" => "presentation",
                "Transformations" => "transformations",
                "Dynamic table 12 latest observations" => "dynamictable",
                _ => s
            };
        }
    }
}

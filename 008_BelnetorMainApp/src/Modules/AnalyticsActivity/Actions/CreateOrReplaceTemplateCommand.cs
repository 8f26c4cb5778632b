/*
 * An action that opens the template described by a file item with a fixed set of entities, by
 * publishing OpenTemplateEvent and then activating the analytics activity. While the action is
 * hovered, BeginHighlight marks the activity and either the first TemplateBinderDocument or the
 * new-document slot, and EndHighlight clears those marks. GroupId maps the template's group
 * metadata onto lowercase action group ids. When either Ctrl key is held at execution, the
 * published data has replaceInQuickView set to false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.ActionBrowser.ViewModel;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using JetBrains.Annotations;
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

        public CreateOrReplaceTemplateCommand(
            [NotNull] IFileItem item,
            [NotNull] IEnumerable<IEntityIdentifier> entities,
            [NotNull] ILogger logger,
            [NotNull] IDocumentCollection documents,
            [NotNull] IActivityManager activityManager,
            [NotNull] IUsageCounter usageCounter,
            [NotNull] IEventAggregator eventAggregator,
            [NotNull] Activity activity)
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
        /// With no template metadata or no group, the fallback "presentation" is already an action
        /// group id; other groups pass through ConvertToActionGroup.
        /// </summary>
        public string GroupId => ConvertToActionGroup(m_item.Metadata.TemplateFileMeta?.Group ?? "presentation");

        public int Importance { get; }

        public bool SupportCreateNew => false;

        private string Name => m_item.TemplateName();

        public void BeginHighlight(ActionTarget target)
        {
            m_activityManager.BeginHighlight(m_activity);
            m_documents.IsNewHighlighted = false;
            // Every document is cleared first so that only one target ends up highlighted: the
            // first TemplateBinderDocument, or else the new-document placeholder.
            m_documents.ForEach(doc => doc.IsHighlighted = false);
            var templateDocument = m_documents.FirstOrDefault(d => d is TemplateBinderDocument);
            if (templateDocument != null)
            {
                templateDocument.IsHighlighted = true;
            }
            else
            {
                m_documents.IsNewHighlighted = true;
            }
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

            // Read at the moment of execution; pressing either Ctrl key means the series already
            // in the quick view are kept.
            var replaceInQuickView = !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl);

            // Handlers of OpenTemplateEvent do the opening from the pruned template path, the
            // entities and the replace flag; the activity is activated only after publishing.
            m_eventAggregator.GetEvent<OpenTemplateEvent>().Publish(new OpenTemplateData(m_item.Path.PruneTemplateVersion(), m_entities, replaceInQuickView));
            // Two counters go up on each execution, both keyed by the template name.
            m_usageCounter.Increment($"MainApp.Actions.CreateAnalyticsDocument.{Name}");
            m_usageCounter.Increment($"MainApp.Actions.OpenQuickView.{Name}");
            m_activityManager.Activate(m_activity);
        }

        /// <summary>
        /// Exact, case-sensitive match: "Presentation" gives "presentation" and "Dynamic table 12
        /// latest observations" gives "dynamictable"; any other string, including an already
        /// lowercase one, is returned unchanged.
        /// </summary>
        private static string ConvertToActionGroup(string s)
        {
            switch (s)
            {
                case "Presentation":
                    return "presentation";

                case "Transformations":
                    return "transformations";

                case "Dynamic table 12 latest observations":
                    return "dynamictable";
            }

            return s;
        }
    }
}

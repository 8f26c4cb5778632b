/*
 * Adds a set of entities to one open analytics document, then brings that document and its
 * activity to the front. The command is resolved without arguments and must be bound with
 * Initialize before any other member is used, because the document and names start unset. While
 * hovered it highlights only its target document, and its label follows the document's name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.ActionBrowser.ViewModel;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Documents;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Actions
{
	public sealed class AddToDocumentCommand : PropertyChangedBase, IActionCommand, IDontWrapWithReportingActionCommand
	{
		readonly ILogger m_logger;
		readonly IActivityManager m_activityManager;
		readonly IActivity m_activity;
		readonly IDocumentCollection m_documents;
		readonly IDocumentController m_documentController;
		readonly IUsageCounter m_usageCounter;

		AnalyticsDocument m_document = null!;

		public AddToDocumentCommand(ILogger logger, IActivityManager activityManager, IActivity activity, IDocumentCollection documents, IDocumentController documentController, IUsageCounter usageCounter)
		{
			m_logger = logger;
			m_activityManager = activityManager;
			m_activity = activity;
			m_documents = documents;
			m_documentController = documentController;
			m_usageCounter = usageCounter;
		}

		/// <summary>
		/// Returns the same instance so a resolver call can be chained with Initialize.
		/// </summary>
		public AddToDocumentCommand Initialize(AnalyticsDocument document, IEnumerable<IEntityIdentifier> names)
		{
			Names = names;
			// The weak-event manager raises ActionText whenever the document's Name changes, so
			// the displayed label follows renames without the document keeping this command alive.
			PropertyChangedEventManager.AddHandler(document, (o, e) => OnPropertyChanged("ActionText"), nameof(AnalyticsDocument.Name));

			m_document = document;
			return this;
		}

		public string ActionText => m_document.Name;

		public string ActionDescription => $"Adds the selected entity to '{m_document.Name}'";

		public string GroupId => "analytics";

		int IActionCommand.Importance => 0;

		bool IActionCommand.SupportCreateNew => false;

		/// <summary>
		/// The activity is activated before the document, so the document is shown inside an
		/// already active activity.
		/// </summary>
		public void Execute(ActionTarget target)
		{
			m_logger.LogDebug($"Executing action. Document={m_document.Name}, EntityPrimNames={Names}");
			m_document.AddExpressions(Names!);
			m_activityManager.Activate(m_activity);
			m_documentController.Activate(m_document);
			m_usageCounter.Increment("MainApp.Actions.AddToDocument");
		}

		/// <summary>
		/// Whether the action is enabled is decided entirely by the document's CanAdd check.
		/// </summary>
		public bool CanExecute(ActionTarget target) => m_document.CanAdd(Names!);

		/// <summary>
		/// Clears every document highlight and the new-document highlight first, so only this
		/// command's target remains marked.
		/// </summary>
		public void BeginHighlight(ActionTarget target)
		{
			m_documents.IsNewHighlighted = false;
			m_documents.ForEach(doc => doc.IsHighlighted = false);
			m_activityManager.BeginHighlight(m_activity);
			m_document.IsHighlighted = true;
		}

		public void EndHighlight()
		{
			m_documents.IsNewHighlighted = false;
			m_documents.ForEach(doc => doc.IsHighlighted = false);
			m_activityManager.EndHighlight(m_activity);
		}

		IEnumerable<IEntityIdentifier> Names { get; set; } = null!;
	}
}

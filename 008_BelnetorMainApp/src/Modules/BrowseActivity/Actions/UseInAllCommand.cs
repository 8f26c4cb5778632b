/*
 * Puts a set of entity metadata collections into every unlocked browse document that accepts them,
 * then activates the owning activity and records one usage count. Initialize must run before the
 * other members, since they all read Meta. CanExecute and BeginHighlight use the same test:
 * unlocked, a BrowseDocument, and CanReplaceWith accepts Meta.
 */
using ZallaRen.Browse.Actions;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Activities;
using System.Collections.Generic;
using System.Linq;

namespace Belnetor.MainApp.Modules.BrowseActivity.Actions;

public sealed class UseInAllCommand : IActionCommand {
	private readonly ILogger m_logger;
	private readonly IActivityManager m_activityManager;
	private readonly IActivity m_activity;
	private readonly IDocumentCollection m_documents;
	private readonly IUsageCounter m_usageCounter;

	/// <summary>
	/// Set only by Initialize; the other members depend on it having been called.
	/// </summary>
	private IReadOnlyCollection<MetaAttributeCollection> Meta { get; set; }

	public UseInAllCommand(ILogger logger, IActivityManager activityManager, IActivity activity, IDocumentCollection documents, IUsageCounter usageCounter) {
		m_logger = logger;
		m_activityManager = activityManager;
		m_activity = activity;
		m_documents = documents;
		m_usageCounter = usageCounter;
	}

	/// <summary>
	/// Returns this so construction and initialization can be chained.
	/// </summary>
	public UseInAllCommand Initialize(IReadOnlyCollection<MetaAttributeCollection> metaCollections) {
		Meta = metaCollections;
		return this;
	}

	public string ActionText => "Use in tabs";
	public string ActionDescription => "Use the entity as the primary entity in all applicable tabs";
	public string GroupId => "browse";
	int IActionCommand.Importance => 0;
	bool IActionCommand.SupportCreateNew => false;

	/// <summary>
	/// True when at least one unlocked browse document accepts Meta; the target argument is
	/// ignored.
	/// </summary>
	public bool CanExecute(ActionTarget target) => m_documents.Any(document => !document.IsLocked && CanReplace(document));

	public void Execute(ActionTarget target) {
		if (m_logger.IsDebugEnabled) {
			// The name list is built only when debug logging is on.
			string entityPrimNameString = string.Join(", ", Meta.Select(m => m.GetFirstValue<string>("PrimName")));
			m_logger.LogDebug($"Executing action. EntityPrimNames={entityPrimNameString}");
		}

		// Locked documents are skipped, and OfType drops any document that is not a
		// BrowseDocument.
		foreach (var document in m_documents.Where(document => !document.IsLocked).OfType<BrowseDocument>()) {
			if (document.CanReplaceWith(Meta)) {
				if (m_logger.IsDebugEnabled) {
					m_logger.LogDebug($"Replacing entities in {document.Name}.");
				}
				document.ReplaceWith(Meta);
			}
		}

		// Runs even when no document accepted the entities.
		m_activityManager.Activate(m_activity);
		m_usageCounter.Increment("MainApp.Actions.UseInAll");
	}

	public void BeginHighlight(ActionTarget target) {
		// Every highlight, including the new-document marker, is cleared first, so only documents
		// matching now end up highlighted.
		m_documents.IsNewHighlighted = false;
		m_documents.ForEach(doc => doc.IsHighlighted = false);

		m_activityManager.BeginHighlight(m_activity);

		foreach (var document in m_documents.Where(document => !document.IsLocked && CanReplace(document))) {
			document.IsHighlighted = true;
		}
	}

	public void EndHighlight() {
		m_documents.IsNewHighlighted = false;
		m_documents.ForEach(doc => doc.IsHighlighted = false);

		m_activityManager.EndHighlight(m_activity);
	}

	private bool CanReplace(IDocument document) {
		var browseDoc = document as BrowseDocument;
		// A document that is not a BrowseDocument yields false instead of failing a cast.
		return browseDoc is not null && browseDoc.CanReplaceWith(Meta);
	}
}

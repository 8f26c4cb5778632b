/*
 * Sends a set of entities to the quick view, taken to be the first TemplateBinderDocument among
 * the open documents. If one exists, the entities are added to it in a mode chosen from the
 * modifier keys held during execution. Otherwise the activity creates a new document from a
 * template while a progress tracker is shown. Unlike AddToDocumentCommand, it receives its names
 * through the constructor, and CanExecute always returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ActionBrowser.ViewModel;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Documents;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Actions
{
	public sealed class AddToQuickViewCommand : IActionCommand, IDontWrapWithReportingActionCommand
	{
		/// <summary>
		/// The resolver passes the entity names as the last argument alongside the injected
		/// services.
		/// </summary>
		public AddToQuickViewCommand(ILogger logger, IErrorSink errorSink, IActivityManager activityManager, Activity activity, IDocumentCollection documents, IDocumentController m_documentController, IUsageCounter usageCounter, IProgressTrackerController progressTrackerController, IEnumerable<IEntityIdentifier> names)
		{
			m_logger = logger;
			m_errorSink = errorSink;
			m_activityManager = activityManager;
			m_activity = activity;
			m_documents = documents;
			this.m_documentController = m_documentController;
			m_usageCounter = usageCounter;
			m_progressTrackerController = progressTrackerController;
			m_names = names;
		}

		public string ActionText => "Quick view";

		public string ActionDescription => "Opens the default quick view or replaces the series in quick view\nCtrl + click to add\nAlt + click to replace last";

		public string GroupId => "analytics";

		int IActionCommand.Importance => 2;

		bool IActionCommand.SupportCreateNew => false;

		public void Execute(ActionTarget target)
		{
			m_logger.LogDebug($"Executing action. EntityPrimNames={m_names}");
			// The choice between adding to an existing document and creating one is made fresh at
			// each execution.
			var defaultQuickViewDocument = m_documents.OfType<TemplateBinderDocument>().FirstOrDefault();
			if (defaultQuickViewDocument != null)
			{
				// Add mode examples: Ctrl gives Append, Alt gives ReplaceLast, and no modifier
				// gives ReplaceAll.
				defaultQuickViewDocument.ManuscriptView.AddTemplateExpressions(m_names, GetOption());
				m_documentController.Activate(defaultQuickViewDocument);
			}
			else
			{
				// The token source is handed to the progress tracker together with the creation
				// task.
				var cts = new CancellationTokenSource();
				var task = m_activity.CreateTemplate(m_names);
				m_progressTrackerController.ShowProgressTracker(task, cts, "Creating document");

				// On cancellation or failure the method returns before activating the activity or
				// counting usage; a failure goes to the error sink.
				if (task.IsCanceled)
					return;

				if (task.IsFaulted)
				{
					m_errorSink.ReportError(task.Exception!, "Failed to create new document");
					return;
				}
			}

			// Both branches that reach here activate the activity and count a single usage under
			// the same key.
			m_activityManager.Activate(m_activity);
			m_usageCounter.Increment("MainApp.Actions.OpenQuickView.Default");

			// The keyboard is read when the method runs, so the held modifiers decide the mode.
			static ZallaRen.Analytics.Document.AddOption GetOption()
			{
				// Ctrl is checked first, so Ctrl and Alt held together append.
				if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
					return ZallaRen.Analytics.Document.AddOption.Append;
				if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
					return ZallaRen.Analytics.Document.AddOption.ReplaceLast;
				return ZallaRen.Analytics.Document.AddOption.ReplaceAll;
			}
		}

		public bool CanExecute(ActionTarget target) => true;

		/// <summary>
		/// The highlight mirrors the Execute branch: the existing quick-view document if there is
		/// one, otherwise the new-document marker.
		/// </summary>
		public void BeginHighlight(ActionTarget target)
		{
			m_documents.ForEach(doc => doc.IsHighlighted = false);
			var defaultQuickViewDocument = m_documents.OfType<TemplateBinderDocument>().FirstOrDefault();
			if (defaultQuickViewDocument != null)
				defaultQuickViewDocument.IsHighlighted = true;
			else
				m_documents.IsNewHighlighted = true;
			m_activityManager.BeginHighlight(m_activity);
		}

		/// <summary>
		/// Resets both the new-document marker and every document highlight, whichever one
		/// BeginHighlight set.
		/// </summary>
		public void EndHighlight()
		{
			m_documents.IsNewHighlighted = false;
			m_documents.ForEach(doc => doc.IsHighlighted = false);
			m_activityManager.EndHighlight(m_activity);
		}

		readonly ILogger m_logger;
		readonly IErrorSink m_errorSink;
		readonly IActivityManager m_activityManager;
		readonly Activity m_activity;
		readonly IDocumentCollection m_documents;
		readonly IDocumentController m_documentController;
		readonly IUsageCounter m_usageCounter;
		readonly IProgressTrackerController m_progressTrackerController;
		/// <summary>
		/// The names are fixed at construction and used for both adding and creating.
		/// </summary>
		readonly IEnumerable<IEntityIdentifier> m_names;
	}
}

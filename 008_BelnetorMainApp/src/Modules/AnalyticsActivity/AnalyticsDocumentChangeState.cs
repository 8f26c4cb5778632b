/*
 * Turns outside changes to an open analytics document into a notification state, and later carries
 * out the action the user picks from it. HandleDocumentChanged maps each storage update to a
 * private builder. The builder reads metadata for the affected path, writes the detail text and
 * calls SetState with a status, an optional new path and two text sets. Execute then acts on the
 * State and NewPath held by the base class: it reloads, reopens at the new path, or opens Save As.
 * The constructor's PropertyChanged subscription keeps the base preview flag in step with the
 * document, and every event, dismissal and action bumps a usage counter keyed by its status.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.AnalyticsProperties.Services;
using EventSubscription = ZallaRen.AnalyticsProperties.Services.EventSubscription;
using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.EventSubscriptions;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.MainApp.Modules.AnalyticsActivity {
  public sealed class AnalyticsDocumentChangeState : WpfDocumentChangeState {
    /// <summary>
    /// The document whose IsPreview and LastModified this state mirrors, and which Execute reloads
    /// or saves.
    /// </summary>
    private readonly AnalyticsDocument m_document;
    private readonly IUsageCounter m_usageCounter;
    private readonly IErrorSink m_errorSink;

    /// <summary>
    /// The base class gets the document's current IsPreview value here, and the handler subscribed
    /// below keeps it current after that.
    /// </summary>
    public AnalyticsDocumentChangeState(IForeground foreground, IStorageRepository storageRepository, AnalyticsDocument document, IUsageCounter usageCounter, IErrorSink errorSink) : base(foreground, storageRepository, document.IsPreview) {
      m_document = document;
      m_usageCounter = usageCounter;
      m_errorSink = errorSink;
      m_document.PropertyChanged += Document_PropertyChanged;
    }
    protected override DateTimeOffset? LastModified => m_document.LastModified;

    /// <summary>
    /// Only IsPreview changes are copied to the base class, and every other property name is
    /// ignored.
    /// </summary>
    private void Document_PropertyChanged(object? sender, PropertyChangedEventArgs e) {
      if (e.PropertyName == nameof(m_document.IsPreview)) {
        IsPreview = m_document.IsPreview;
      }
    }

    /// <summary>
    /// The counter key ends with the current status name, for example "...DismissByUser.Modified",
    /// and then the state is dismissed.
    /// </summary>
    public override void DismissByUser() {
      m_usageCounter.Increment("MainApp.Document.AnalyticsDocumentChangeState.WpfDocumentChangeState.DismissByUser." + State.ToString());
      Dismiss();
    }

    [SuppressMessage("Usage", "CA2219:Do not raise exceptions in exception clauses")]
    public override void Execute() {
      m_usageCounter.Increment("MainApp.Document.AnalyticsDocumentChangeState.WpfDocumentChangeState.Execute." + State.ToString());
      switch (State) {
        case DocumentChangeStatus.Moved:
        case DocumentChangeStatus.Renamed:
          if (NewPath == null) {
            m_errorSink.ReportWarning("NewPath is null.");
            return;
          }

          // A clean document reloads with no prompt, because the dialog is shown only when
          // IsDocumentDirty is true.
          if (m_document.IsDocumentDirty && !ShowDialogForReload()) {
            return;
          }

          // The dirty flag is read again and passed to Reload along with the new location.
          m_document.Reload(m_document.IsDocumentDirty, newPath: NewPath);
          break;
        case DocumentChangeStatus.Deleted:
        case DocumentChangeStatus.DeletedSoftly:
          m_document.SaveAs();
          break;
        case DocumentChangeStatus.Modified:
          if (m_document.IsDocumentDirty && !ShowDialogForReload()) {
            return;
          }

          // Reloads from the current path, since a modification keeps the document in place.
          m_document.Reload(m_document.IsDocumentDirty);
          break;
        default:
          break;
      }

      // Returns true only when the dialog answers "reload", which is also the default button, so
      // any other answer, including Cancel, keeps the local edits.
      bool ShowDialogForReload() {
        const string no = "";
        return m_document.Resolver.Resolve<IMessageBoxFacade>().ShowDialog("Reloading the document will discard your local changes. You can get them back using the Edit|Undo command.", "Quanovel", new[] { ("Reload", "reload"), ("Cancel", no) }, "reload", no, TaskDialogIcon.Warning) == "reload";
      }
    }

    /// <summary>
    /// Update and Add both lead to the Modified state. Rename and Move assert that the payload
    /// carries NewPath. A soft Delete looks up metadata with a null path, while HardDelete passes
    /// the payload's path and uses the Deleted status. Update types with no case here are only
    /// counted.
    /// </summary>
    protected override async Task HandleDocumentChanged(ItemUpdatedPayload payload) {
      m_usageCounter.Increment("MainApp.Document.AnalyticsDocumentChangeState.WpfDocumentChangeState.HandleDocumentChanged." + payload.Update.ToString());
      switch (payload.Update) {
        case EventSubscription.UpdateType.Update:
        case EventSubscription.UpdateType.Add:
          await Updated().ConfigureAwait(false);

          break;
        case EventSubscription.UpdateType.Rename:
          await Renamed(payload.NewPath!).ConfigureAwait(false);

          break;
        case EventSubscription.UpdateType.Move:
          await Moved(payload.NewPath!).ConfigureAwait(false);

          break;
        case EventSubscription.UpdateType.Delete:
          await DeletedOrHardDeleted(null, DocumentChangeStatus.DeletedSoftly).ConfigureAwait(false);

          break;
        case EventSubscription.UpdateType.HardDelete:
          await DeletedOrHardDeleted(payload.NewPath, DocumentChangeStatus.Deleted).ConfigureAwait(false);

          break;
      }
    }

    /// <summary>
    /// Leaves the state unchanged if the document has no path yet. When no metadata comes back, the
    /// text omits the author and time.
    /// </summary>
    private async Task Updated() {
      var path = m_document.Path;
      if (path == null) {
        return;
      }

      var meta = await GetMetaData(path).ConfigureAwait(false);

      string detailText;
      if (meta == null) {
        detailText = "The document has been updated since you opened it. Click to reload.";
      } else {
        // The GetLastSavedBy result is inserted straight after "Last saved" with no separator, and
        // the time is shown in local time.
        detailText = $"The document has been updated since you opened it. Last saved{GetLastSavedBy(meta)} at {meta.LastModified?.LocalDateTime}. Click to reload.";
      }

      // The two text sets differ only in the reload hint, where the first adds the note that local
      // changes can be recovered with Undo.
      var first = new TextState("Ignore this warning and keep working. Keep in mind that if this document is saved it will overwrite the changes done by the other user.", "Reload the document to fetch the updated version. Any local changes will be discarded, but can be retrieved using the Edit|Undo command.", detailText, "Document updated. Click to reload.");
      var second = new TextState("Ignore this warning and keep working. Keep in mind that if this document is saved it will overwrite the changes done by the other user.", "Reload the document to fetch the updated version.", detailText, "Document updated. Click to reload.");
      // No new path is given, because a reload uses the document's existing path.
      await SetState(DocumentChangeStatus.Modified, null, first, second).ConfigureAwait(false);
    }

    /// <summary>
    /// Metadata is read from the renamed item, and the message shows only its new file name.
    /// </summary>
    private async Task Renamed(Mri newPath) {
      var (lastSavedBy, meta) = await GetMetaDataAndLastSavedBy(newPath).ConfigureAwait(false);

      string detailText;
      if (meta is null) {
        detailText = $"The document has been renamed to '{newPath.FileName}'. Click to open.";
      } else {
        detailText = $"The document has been renamed to '{newPath.FileName}'. Last saved{lastSavedBy} at {meta.LastModified?.LocalDateTime}. Click to open.";
      }

      var first = new TextState("Ignore this warning and keep working.", "Open the new document. Any local changes will be discarded, but can be retrieved using the Edit|Undo command.", detailText, "Document renamed. Click to open.");
      var second = new TextState("Ignore this warning and keep working.", "Open the new document.", detailText, "Document renamed. Click to open.");
      await SetState(DocumentChangeStatus.Renamed, newPath, first, second).ConfigureAwait(false);
    }

    private async Task Moved(Mri newPath) {
      var (lastSavedBy, meta) = await GetMetaDataAndLastSavedBy(newPath).ConfigureAwait(false);
      // Unlike a rename, a move shows the whole new location, formatted for display by the storage
      // repository.
      var formatPath = await m_storageRepository.FormatPath(newPath).ConfigureAwait(false);

      string detailText;
      if (meta is null) {
        detailText = $"The document has been moved to '{formatPath}'. Click to open.";
      } else {
        detailText = $"The document has been moved to '{formatPath}'. Last saved{lastSavedBy} at {meta.LastModified?.LocalDateTime}. Click to open.";
      }

      var first = new TextState("Ignore this warning and keep working.", "Open the document from the new location. Any local changes will be discarded, but can be retrieved using the Edit|Undo command.", detailText, "Document moved. Click to open.");
      var second = new TextState("Ignore this warning and keep working.", "Open the document from the new location.", detailText, "Document moved. Click to open.");

      await SetState(DocumentChangeStatus.Moved, newPath, first, second).ConfigureAwait(false);
    }

    /// <summary>
    /// The path is null for a soft delete and the hard-delete path otherwise. Without metadata the
    /// text is generic, and with it the last-saved name and time are reused as the deletion
    /// details. Both text sets are the same, and no new path is given because Execute answers a
    /// deletion with Save As.
    /// </summary>
    private async Task DeletedOrHardDeleted(Mri? path, DocumentChangeStatus state) {
      var (lastSavedBy, meta) = await GetMetaDataAndLastSavedBy(path).ConfigureAwait(false);

      string detailText;
      if (meta is null) {
        detailText = "The document has been deleted. Click to save as a new document.";
      } else {
        detailText = $"The document has been deleted. Deleted{lastSavedBy} at {meta.LastModified?.LocalDateTime}. Click to save as a new document.";
      }

      var first = new TextState("Ignore this warning.", "Save the document.", detailText, "Document deleted. Click to save as.");
      var second = new TextState("Ignore this warning.", "Save the document.", detailText, "Document deleted. Click to save as.");
      await SetState(state, null, first, second).ConfigureAwait(false);
    }
  }
}

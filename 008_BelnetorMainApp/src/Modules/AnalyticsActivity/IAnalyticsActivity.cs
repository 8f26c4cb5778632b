using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.Activities;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.WpfClient.Documents;

/// <summary>
/// Combines document activity with auto-save through IAutoSaveUser and IAutoSaver. CreateNew is
/// asynchronous and takes a cancellation token, while CreateNewFromMacro and ForceCloseDocument are
/// synchronous. Passing a null source to CreateNewFromMacro selects a default source, and isDirty
/// decides whether a new document starts out dirty.
/// </summary>
public interface IAnalyticsActivity : IDocumentActivity, IAutoSaveUser, IAutoSaver
{
    /// <summary>
    /// Determines whether the analysis tree is collapsed (true) or not (false).
    /// </summary>
    bool IsAnalysisTreeCollapsed { get; set; }

    /// <summary>
    /// Creates a new analytics activity.
    /// </summary>
    /// <param name="primNames">The series name.</param>
    /// <param name="isDirty">Determines whether the created document is dirty.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    Task CreateNew(
        IEnumerable<IEntityIdentifier> primNames,
        bool isDirty,
        CancellationToken cancellationToken);

    /// <summary>
    /// Creates a new analytics activity from a macro document.
    /// </summary>
    /// <param name="model">the manuscript data model.</param>
    /// <param name="name">The name of the new analytics document.</param>
    /// <param name="originalName">The original name of the macro the analytics document has been created from.</param>
    /// <param name="source">the source the analytics document will be derived from, null to select a default source</param>
    /// <param name="vintage">The vintage</param>
    void CreateNewFromMacro(ManuscriptDataModel model, String name, String originalName, AnalyticsDocument? source,
        DateTimeOffset? vintage);

    /// <summary>
    /// Forces analytics activity to close.
    /// </summary>
    /// <param name="document">Document to close.</param>
    void ForceCloseDocument(IDocument document);
}

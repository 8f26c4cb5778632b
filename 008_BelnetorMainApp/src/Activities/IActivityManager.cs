using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.MainApp.Activities;

using System.Collections;
using ZallaRen.Analytics.Document;

/// <summary>
/// Coordinates the open activities and also serves as a command target and an activity register.
/// </summary>
public interface IActivityManager : ICommandTarget, IActivityRegister
{
    void Activate(IActivity activity);
    void Activate(int index);
    /// <summary>
    /// BeginHighlight and EndHighlight take the same activity and form a pair around one highlight.
    /// </summary>
    void BeginHighlight(IActivity activity);
    void EndHighlight(IActivity activity);
    IEnumerable<IActivity> Activities { get; }
    void CreateAnalyticsDocument(ManuscriptDataModel manuscriptDataModel);

    /// <summary>
    /// Creates a new style sheet activity.
    /// </summary>
    /// <param name="source">
    /// The sources for the new style sheet if desired. The passed object will not be directly used in
    /// the style sheet model. Will be considered the master source: While newly added components will be
    /// matched against the passed definition, already existing components will not be updated when the
    /// source is updated afterwards.
    /// </param>
    /// <returns>
    /// A <see cref="Task"/> that can be awaited to know when the operation has been completed.
    /// </returns>
    Task CreateNew(AnalysisStyleSheetSource? source);

    void OpenShell(IReadOnlyCollection<Mri> links);
    CancelResult Closing();
    /// <summary>
    /// BeginInitialize and EndInitialize form a pair that brackets the initialization phase.
    /// </summary>
    void BeginInitialize();
    void EndInitialize();
    /// <summary>
    /// Nullable, so null means that no non-primary activity is reported as visible. Changes are
    /// raised through VisibleNonPrimaryActivityChanged.
    /// </summary>
    string? VisibleNonPrimaryActivity { get; }
    event EventHandler<VisibleNonPrimaryActivityEventArgs> VisibleNonPrimaryActivityChanged;
}

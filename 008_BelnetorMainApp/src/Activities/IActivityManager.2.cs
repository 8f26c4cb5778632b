/*
 * Contract for the object that runs the main window's activities. It exposes the registered
 * activities and switches the active one by instance or by index. It pairs highlighting and
 * initialization into begin and end calls, creates analytics and style sheet documents, opens
 * links, and answers closing with a CancelResult.
 */
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Activities;

/// <summary>
/// Defines an application-global activity used for managing the main <see cref="ActivityManager"/> app window.
/// </summary>
public interface IActivityManager : ICommandTarget, IActivityRegister
{
    void Activate(IActivity activity);

    void Activate(int index);

    void BeginHighlight(IActivity activity);

    void EndHighlight(IActivity activity);

    IEnumerable<IActivity> Activities
    {
        get;
    }

    void CreateAnalyticsDocument(ManuscriptDataModel manuscriptDataModel);

    /// <summary>
    /// Returns a Task, unlike CreateAnalyticsDocument, so callers must await it before relying on
    /// the new style sheet document.
    /// </summary>
    Task CreateNew(AnalysisStyleSheetSource source);

    void OpenShell(IReadOnlyCollection<Mri> links);

    CancelResult Closing();

    void BeginInitialize();

    void EndInitialize();

    string VisibleNonPrimaryActivity
    {
        get;
    }

    event EventHandler<VisibleNonPrimaryActivityEventArgs> VisibleNonPrimaryActivityChanged;
}

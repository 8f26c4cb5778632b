using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.WpfClient.Activities;

namespace Belnetor.MainApp.Activities;

using Modules.StyleSheetActivity;
using System.Threading.Tasks;

/// <summary>
/// Describes an activity that is used to view and edit analysis
/// style sheet.  This is mostly needed so that we can switch from
/// one style sheet activity to another using activity manager.
/// </summary>
public interface IStyleSheetActivity : IDocumentActivity
{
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
}

/*
 * Base view model that lazily creates a search source for the RegionKey attribute. The first read
 * of SearchableAttributeSource starts the lazy task. Until that task finishes, the property
 * returns null and schedules a foreground continuation that raises a change notification. Bindings
 * then read the property again and get the finished source. If the attribute dictionary has no
 * RegionKey, the source stays null and an error is logged.
 */
#nullable enable
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Communication;
using ZallaRen.WpfClient.Controls;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.EntityList;
using ZallaRen.Translations;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels;

public class SearchableRegionKeySourceViewModel : PropertyChangedBase
{
    protected readonly IDbLanguageAccessor m_dbLanguageAccessor;
    private readonly IForeground m_foreground;
    protected EntityListEvaluationContext Context;

    public SearchableRegionKeySourceViewModel(ILogger logger, IForeground foreground, EntityListEvaluationContext context, IDbLanguageAccessor dbLanguageAccessor)
    {
        Logger = logger;
        m_foreground = foreground;
        Context = context;
        m_dbLanguageAccessor = dbLanguageAccessor;
        // Creating LazyTask here does not run Initialize yet; that waits for the first read of the
        // property.
        m_lazyTask = new LazyTask<SearchableAttributeSource>(Initialize);
    }

    private async Task<SearchableAttributeSource?> Initialize()
    {
        if (!(await Context.AttributeDictionarySource.AttributeCollectionAsync.ConfigureAwait(false)).TryGetValue("RegionKey", out var attribute))
        {
            Logger.LogError("RegionKey attribute not present.");
            return null;
        }
        return new SearchableAttributeSource(Context, attribute, m_dbLanguageAccessor, Logger);
    }

    private readonly LazyTask<SearchableAttributeSource> m_lazyTask;

    public SearchableAttributeSource? SearchableAttributeSource
    {
        get
        {
            var task = m_lazyTask.Value;
            if (task.IsCompleted)
            {
                return task.Result;
            }

            // Every read while the task is pending adds another continuation, and each one runs on
            // the UI scheduler when the task ends.
            task.ContinueWith((_, _) => OnValueCreated(), TaskContinuationOptions.None, m_foreground.TaskScheduler);
            return null;
        }
    }

    private void OnValueCreated()
    {
        OnPropertyChanged(nameof(SearchableAttributeSource));
    }

    protected ILogger Logger { get; }
}

/*
 * Supplies the list of action groups as a task, held in a LazyTask created from the download
 * method. The constructor and each ReloadConfiguration event from an optional reset manager
 * replace that lazy task, so the next read downloads again, while InitializationCompleted forces
 * the download early. Loader failures surface as DownloadException through the task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Communication.Download;
using ZallaRen.Utilities.Async;
using Unity;
using ZallaRen.Common;

namespace ZallaRen.Browse.Actions;

public class ActionGroupsSource : IActionGroupsSource
{
    private readonly IActionGroupsLoader m_loader;
    private LazyTask<IReadOnlyList<ActionGroup>> m_actionGroups;
    private IResetManager? m_resetManager;

    public ActionGroupsSource(IActionGroupsLoader loader)
    {
        m_loader = loader;
        // Creates the first lazy task so ActionGroups is usable even if no reset manager is ever
        // assigned.
        Reset(null, null);
    }

    [OptionalDependency]
    public IResetManager? ResetManager
    {
        get
        {
            return m_resetManager;
        }
        set
        {
            // Handlers are detached from the previous manager first, so replacing it leaves the
            // old one unable to reset or preload this source.
            if (m_resetManager != null)
            {
                m_resetManager.ReloadConfiguration -= Reset;
                m_resetManager.InitializationCompleted -= BeginPreLoad;
            }
            m_resetManager = value;
            if (m_resetManager != null)
            {
                m_resetManager.ReloadConfiguration += Reset;
                m_resetManager.InitializationCompleted += BeginPreLoad;
            }
        }
    }

    private void BeginPreLoad(object? sender, EventArgs e)
    {
        PreLoadAsync();
    }

    private void Reset(object? sender, EventArgs? e)
    {
        m_actionGroups = LazyTask.Create(DownloadedActionGroups);
    }

    private void PreLoadAsync()
    {
        m_actionGroups.Force();
    }

    public Task<IReadOnlyList<ActionGroup>> ActionGroups => m_actionGroups.Value;

    private async Task<IReadOnlyList<ActionGroup>> DownloadedActionGroups()
    {
        try
        {
            return await m_loader.DownloadGroups().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // The original exception is kept as the inner exception and its message is appended.
            throw new DownloadException("Failed to download action groups. " + ex.Message, ex);
        }
    }
}

public interface IActionGroupsSource
{
    Task<IReadOnlyList<ActionGroup>> ActionGroups { get; }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.Watchlist.Service;

namespace ZallaRen.WpfClient.Modules.Watchlist
{
    /// <summary>
    /// Starts the program of an alerted item: the program itself, or for Python and R the
    /// interpreter with the script, with the command's arguments in the working directory given.
    /// An item whose program does not start is marked as failed.
    /// </summary>
    public sealed class ExecuteProgramHandler : IExecuteProgramHandler
    {
        private readonly IProcessStart m_processStart;

        public ExecuteProgramHandler(IProcessStart processStart)
        {
            m_processStart = processStart;
        }

        public async Task RunPrograms(IReadOnlyCollection<(WatchlistAlertActions actions, IWatchlistItem item)> actionsList)
        {
            foreach (var (actions, item) in actionsList)
            {
                await RunProgram(actions, item).ConfigureAwait(false);
            }
        }

        public async Task RunProgram(WatchlistAlertActions actions, IWatchlistItem item)
        {
            if (actions.ExecutableType == WatchListAlertActionExecutableType.NotFound)
            {
                item.ActionsFailed = true;
                return;
            }

            var startInfo = actions.ExecutableType is WatchListAlertActionExecutableType.Python or WatchListAlertActionExecutableType.R
                ? new ProcessStartInfo(actions.InterpreterPath ?? string.Empty, $"\"{actions.ExecuteProgramPath}\" {actions.ExecuteProgramCommand}")
                : new ProcessStartInfo(actions.ExecuteProgramPath ?? string.Empty, actions.ExecuteProgramCommand ?? string.Empty);
            startInfo.WorkingDirectory = actions.ExecuteProgramWorkingDirectory ?? string.Empty;
            startInfo.UseShellExecute = false;

            try
            {
                await m_processStart.StartAsync(startInfo, CancellationToken.None).ConfigureAwait(false);
                item.ActionsFailed = false;
            }
            catch (Exception e)
            {
                item.ActionsFailed = true;
                DebugOutput.WriteExceptionInformation(e);
            }
        }
    }
}

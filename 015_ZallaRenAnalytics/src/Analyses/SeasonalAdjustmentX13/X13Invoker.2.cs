/*
 * Launches the x13 executable as a hidden child process on the spec in a given folder, logs the
 * start and the exit code, and returns that code unchanged to the caller.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Logging;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public class X13Invoker : IX13Invoker
    {
        private readonly IProcessStart m_processStart;
        private readonly ILogger m_logger;

        public X13Invoker(IProcessStart processStart, ILogger logger)
        {
            m_processStart = processStart;
            m_logger = logger;
        }

        public async Task<int> Invoke(
            string x13Path,
            string specPath,
            CancellationToken cancellationToken)
        {
            // The spec base path is quoted so folders with spaces stay one argument; specPath
            // C:\tmp\a gives "C:\tmp\a\x13" -w -p -q.
            var arguments =
                $"\"{Path.Combine(specPath, "x13")}\" -w -p -q";

            m_logger.LogDebug($"Starting seasonal adjustment '{x13Path}' {arguments}");

            // UseShellExecute must be false for CreateNoWindow to take effect.
            var processStartInfo = new ProcessStartInfo(x13Path, arguments)
            {
                UseShellExecute = false,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            };

            using (var process =
                await m_processStart.StartAsync(
                        processStartInfo,
                        cancellationToken)
                    .ConfigureAwait(false))
            {
                m_logger.LogDebug($"The x13as exited with code {process.ExitCode}");

                return process.ExitCode;
            }
        }
    }
}

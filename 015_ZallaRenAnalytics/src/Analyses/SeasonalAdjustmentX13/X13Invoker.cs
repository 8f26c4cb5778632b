/*
 * Runs the external x13as executable on a spec file set and returns its exit code.
 */
using System.Diagnostics;
using System.IO;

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

        public async Task<int> Invoke(string x13Path, string specPath, CancellationToken cancellationToken)
        {
            // The spec base path is quoted so that a path with spaces stays one argument; for
            // example, specPath /tmp/run gives "/tmp/run/x13" followed by -w -p -q.
            var arguments = '"' + Path.Combine(specPath, "x13") + "\" -w -p -q";

            var logger = m_logger;
            logger.LogDebug($"Starting seasonal adjustment '{x13Path}' {arguments}");
            // No shell and a hidden, windowless process keep the run in the background.
            var startInfo = new ProcessStartInfo(x13Path, arguments)
            {
                UseShellExecute = false,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true
            };

            using var process = await m_processStart.StartAsync(startInfo, cancellationToken).ConfigureAwait(false);

            // The exit code is logged and passed back unchanged; this method does not treat a
            // non-zero code as a failure.
            logger.LogDebug($"The x13as exited with code {process.ExitCode}");
            return process.ExitCode;
        }
    }
}

/*
 * A trace listener that, on a failed assert, writes a report with the message, the detail, a stack
 * trace with file information and the application's informational version, then breaks into the
 * debugger when AssertUiEnabled is set.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace ZallaRen.Common.Utilities
{
    public class DebugTraceListener : DefaultTraceListener
    {
        public override void Fail(string message, string detailMessage)
        {
            var stackTrace = new StackTrace(true);
            string stackTraceString;
            try
            {
                // If formatting the stack trace throws, the report is still written, with an empty
                // trace.
                stackTraceString = stackTrace.ToString();
            }
            catch
            {
                stackTraceString = string.Empty;
            }

            WriteAssert(stackTraceString, message, detailMessage);
            // AssertUiEnabled is inherited from DefaultTraceListener; when it is off, the assert
            // is only logged.
            if (!AssertUiEnabled)
            {
                return;
            }

            Debugger.Break();
        }

        private void WriteAssert(string stackTrace, string message, string detailMessage)
        {
            // Falls back to this class's assembly when there is no entry assembly. If the version
            // attribute is missing, the version is null and the concatenation adds nothing.
            var application = (Assembly.GetEntryAssembly() ?? typeof(DebugTraceListener).Assembly)
                .GetCustomAttribute<AssemblyInformationalVersionAttribute>()
                ?.InformationalVersion;

            WriteLine("Debug Assert"
                      + Environment.NewLine
                      + "Short Message"
                      + Environment.NewLine
                      + message
                      + Environment.NewLine
                      + "Long Message"
                      + Environment.NewLine
                      + detailMessage
                      + Environment.NewLine
                      + stackTrace
                      + Environment.NewLine
                      + application);
        }
    }
}

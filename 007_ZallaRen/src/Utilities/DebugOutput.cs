using System;
using System.Diagnostics;

namespace ZallaRen.Utilities
{
    /// <summary>
    /// Writes to the debugger's output what a background job caught and did not hand on.
    /// </summary>
    public static class DebugOutput
    {
        public static void WriteExceptionInformation(Exception exception)
        {
            Debug.WriteLine(exception.ToString());
        }
    }
}

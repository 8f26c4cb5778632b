using System.Runtime.InteropServices;

namespace Belnetor.MainApp.Activities
{
    /// <summary>
    /// Calls into the Windows shell.
    /// </summary>
    public static class OperatingSystemShell
    {
        private const uint SHARD_PATHW = 0x00000003;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern void SHAddToRecentDocs(uint flags, string path);

        /// <summary>
        /// Adds the file to the operating system's list of recently used documents (the jump
        /// list of the application and the Recent folder).
        /// </summary>
        public static void AddToRecentDocs(string path)
        {
            SHAddToRecentDocs(SHARD_PATHW, path);
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Provides access to a .msi database.
    /// </summary>
    public sealed class WindowsInstallerDatabase : IDisposable
    {
        /// <summary>
        /// Owns the handle returned by MsiOpenDatabase; Dispose closes it. Views opened from this
        /// database are passed this handle.
        /// </summary>
        private readonly WindowsInstallerHandle m_handle;

        public WindowsInstallerDatabase(string fileName, OpenMode mode)
        {
            // The open mode is cast to a pointer-sized value because MsiOpenDatabase takes it in
            // the place of a persist path. On a nonzero status the constructor throws, and no
            // instance is returned.
            CheckError(NativeMethods.MsiOpenDatabase(fileName, (IntPtr)(int)mode, out m_handle));
        }

        /// <summary>
        /// Gets the underlying handle referencing the .msi database.
        /// </summary>
        public WindowsInstallerHandle Handle => m_handle;

        /// <summary>
        /// Disposes the underlying unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            m_handle.Dispose();
        }

        #region Utility

        private static void CheckError(uint result)
        {
            if (result != 0)
            {
                throw new System.ComponentModel.Win32Exception((int)result);
            }
        }
        #endregion

        /// <summary>
        /// Opens a view with the given SQL statement.
        /// </summary>
        /// <param name="sql">The SQL statement.</param>
        /// <returns>An opened view.</returns>
        public WindowsInstallerView OpenView(string sql)
        {
            return new WindowsInstallerView(this, sql);
        }

        #region Native methods

        private static class NativeMethods
        {
            [DllImport("msi.dll", CharSet = CharSet.Unicode)]
            public static extern uint MsiOpenDatabase(string path, IntPtr openMode, out WindowsInstallerHandle database);
        }
        #endregion
    }
}

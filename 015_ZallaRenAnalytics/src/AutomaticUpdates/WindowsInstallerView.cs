using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Provides a view on a .msi database.
    /// </summary>
    /// <example>
    ///   <code lang="C#">
    /// using (WindowsInstallerDatabase database = new WindowsInstallerDatabase(...)) {
    ///     using (WindowsInstallerView view = database.OpenView("SELECT Value FROM Property WHERE Property='ProductName'")) {
    ///         view.Execute();
    ///         string productName = view.FetchFirstRecord();
    ///     }
    /// }
    /// </code>
    /// </example>
    public sealed class WindowsInstallerView : IDisposable
    {
        private readonly WindowsInstallerHandle m_handle;

        public WindowsInstallerView(WindowsInstallerDatabase db, string sql)
        {
            // Any nonzero status from MsiDatabaseOpenView, such as for malformed SQL, throws a
            // Win32Exception.
            CheckError(NativeMethods.MsiDatabaseOpenView(db.Handle, sql, out m_handle));
        }

        /// <summary>
        /// Executes the view.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This method passes a zero handle as the second (optional) argument to <c>MsiViewExecute</c>.
        /// </para>
        /// </remarks>
        public void Execute()
        {
            // The zero handle means the query takes no parameters; a query with ? markers would
            // need a record here.
            CheckError(NativeMethods.MsiViewExecute(m_handle, WindowsInstallerHandle.Zero));
        }

        /// <summary>
        /// Status MsiViewFetch returns when no rows remain. It is tested before CheckError, so an
        /// empty result gives null instead of an exception.
        /// </summary>
        private const int ErrorNoMoreItems = 259;

        /// <summary>
        /// Buffer size in characters, including the terminating null. A longer value makes
        /// MsiRecordGetString report more data, which CheckError turns into an exception.
        /// </summary>
        private const int ValueBuilderSize = 255;
        
        /// <summary>
        /// Fetches the first record of the view.
        /// </summary>
        /// <returns>The first field of the first record, or <see langword="null"/> if there are no records.</returns>
        /// <remarks>
        /// This is the first record of the result obtained after a <see cref="Execute()"/> is
        /// executed on the view.
        /// </remarks>
        [return: System.Diagnostics.CodeAnalysis.MaybeNull]
        public string FetchFirstRecord()
        {
            // Only the first row is fetched; later rows stay unread.
            uint result = NativeMethods.MsiViewFetch(m_handle, out WindowsInstallerHandle record);
            if (result == ErrorNoMoreItems)
            {
                return null;
            }

            CheckError(result);

            // The record handle is released once its first field has been copied.
            using (record)
            {
                StringBuilder data = new StringBuilder(ValueBuilderSize);
                uint count = ValueBuilderSize;
                // Field 1 is the first column of the SELECT. count comes back as the length
                // written.
                CheckError(NativeMethods.MsiRecordGetString(record, 1, data, ref count));

                return data.ToString();
            }
        }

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

        #region Native methods

        private static class NativeMethods
        {
            [DllImport("msi.dll", CharSet = CharSet.Unicode)]
            public static extern uint MsiDatabaseOpenView(WindowsInstallerHandle database, string query, out WindowsInstallerHandle view);

            [DllImport("msi.dll", CharSet = CharSet.Unicode)]
            public static extern uint MsiViewExecute(WindowsInstallerHandle view, WindowsInstallerHandle record);

            [DllImport("msi.dll", CharSet = CharSet.Unicode)]
            public static extern uint MsiViewFetch(WindowsInstallerHandle view, out WindowsInstallerHandle record);

            [DllImport("msi.dll", CharSet = CharSet.Unicode)]
            public static extern uint MsiRecordGetString(WindowsInstallerHandle record, uint field, StringBuilder data, ref uint count);
        }
        #endregion
    }
}

namespace ZallaRen.Analytics.AutomaticUpdates
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using System.Text;

  /// <summary>
  /// Summary view of a Windows Installer database.
  /// </summary>
  public sealed class WindowsInstallerView : IDisposable
  {
    /// <summary>
    /// The operation did not complete because there are no more records. This value is retrieved regardless of the status of the UILevel property.
    /// </summary>
    /// <see href="https://msdn.microsoft.com/en-us/library/windows/desktop/aa371260.aspx"/>
    private const int ErrorNoMoreItems = 259;

    /// <summary>
    /// The underlying handle.
    /// </summary>
    private readonly WindowsInstallerHandle m_handle;

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowsInstallerView"/> class.
    /// </summary>
    /// <param name="db">The database for which to create a view.</param>
    /// <param name="sql">SQL statement to perform on the database.</param>
    public WindowsInstallerView(WindowsInstallerDatabase db, string sql)
    {
      // The view handle is owned by this instance, while the database handle is only borrowed and
      // must remain open as long as the view is in use.
      CheckError(NativeMethods.MsiDatabaseOpenView(db.Handle, sql, out m_handle));
    }

    /// <summary>
    /// Executes the view.
    /// </summary>
    public void Execute()
    {
      // Passing the zero handle executes the query without parameters.
      CheckError(NativeMethods.MsiViewExecute(m_handle, WindowsInstallerHandle.Zero));
    }

    /// <summary>
    /// Returns the first record of this view, and then closes it.
    /// </summary>
    /// <returns>The string value of the field 1 in the first row in the view. If the view contains no rows, returns null.</returns>
    [return: MaybeNull]
    public string FetchFirstRecord()
    {
      uint result = NativeMethods.MsiViewFetch(m_handle, out WindowsInstallerHandle recordHandle);
      // A view with no rows is not an error and returns null; only other nonzero codes throw.
      if (result == ErrorNoMoreItems)
      {
        return null;
      }

      CheckError(result);

      // The record handle is released on every path after a successful fetch, including a failed
      // string read.
      using (recordHandle)
      {
        var sb = new StringBuilder(255);
        uint count = 255;
        // The buffer holds 255 characters; a longer field value causes a nonzero result, which
        // throws here instead of returning a truncated string.
        CheckError(NativeMethods.MsiRecordGetString(recordHandle, 1, sb, ref count));

        return sb.ToString();
      }
    }

    /// <inheritdoc />
    public void Dispose()
    {
      m_handle.Dispose();
    }

    /// <summary>
    /// Checks that the result of calling a native code API returned no error.
    /// </summary>
    /// <param name="result">The result code from executing an API.</param>
    private static void CheckError(uint result)
    {
      if (result != 0) // SUCCESS
      {
        throw new Win32Exception((int)result);
      }
    }

    /// <summary>
    /// P/Invoke method wrappers.
    /// </summary>
    private static class NativeMethods
    {
      /// <summary>
      /// The "Windows API" method MsiDatabaseOpenView.
      /// </summary>
      /// <param name="database">The open database handle for which a view is required.</param>
      /// <param name="query">Query to apply to the database.</param>
      /// <param name="view">Pointer to the new view returned.</param>
      /// <returns>
      /// Returns zero (ERROR_SUCCESS) if the function succeeds. A nonzero value indicates failure, see
      /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa370581.aspx for values.
      /// </returns>
      [DllImport("msi.dll", EntryPoint = "MsiDatabaseOpenView", CharSet = CharSet.Unicode)]
      public static extern uint MsiDatabaseOpenView(WindowsInstallerHandle database, string query, out WindowsInstallerHandle view);

      /// <summary>
      /// The "Windows API" method MsiViewExecute.
      /// </summary>
      /// <param name="view">View to execute.</param>
      /// <param name="record">New parameters.</param>
      /// <returns>
      /// Returns zero (ERROR_SUCCESS) if the function succeeds. A nonzero value indicates failure, see
      /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa371502.aspx for values.
      /// </returns>
      [DllImport("msi.dll", EntryPoint = "MsiViewExecute", CharSet = CharSet.Unicode)]
      public static extern uint MsiViewExecute(WindowsInstallerHandle view, WindowsInstallerHandle record);

      /// <summary>
      /// The "Windows API" method MsiViewFetch.
      /// </summary>
      /// <param name="view">View with rows to return.</param>
      /// <param name="record">Returned fetch handle.</param>
      /// <returns>
      /// Returns zero (ERROR_SUCCESS) if the function succeeds. A nonzero value indicates failure, see
      /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa371506.aspx for values.
      /// </returns>
      [DllImport("msi.dll", EntryPoint = "MsiViewFetch", CharSet = CharSet.Unicode)]
      public static extern uint MsiViewFetch(WindowsInstallerHandle view, out WindowsInstallerHandle record);

      /// <summary>
      /// The "Windows API" method MsiRecordGetString.
      /// </summary>
      /// <param name="record">The record containing the field to retrieve.</param>
      /// <param name="field">The field of interest.</param>
      /// <param name="data">Buffer to copy data into.</param>
      /// <param name="count">Characters in the target buffer is provided, and out on exit the number of bytes written.</param>
      /// <returns>
      /// Returns zero (ERROR_SUCCESS) if the function succeeds. A nonzero value indicates failure, see
      /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa370962.aspx for values.
      /// </returns>
      [DllImport("msi.dll", EntryPoint = "MsiRecordGetString", CharSet = CharSet.Unicode)]
      public static extern uint MsiRecordGetString(WindowsInstallerHandle record, uint field, StringBuilder data, ref uint count);
    }
  }
}

namespace ZallaRen.Analytics.AutomaticUpdates
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Windows Installer database.
  /// </summary>
  public sealed class WindowsInstallerDatabase : IDisposable
  {
    #region Fields

    /// <summary>
    /// The underlying handle.
    /// </summary>
    private readonly WindowsInstallerHandle m_handle;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowsInstallerDatabase"/>.
    /// </summary>
    /// <param name="fileName">The Windows Installer database file name (.msi).</param>
    /// <param name="mode">The open database mode.</param>
    public WindowsInstallerDatabase(string fileName, OpenMode mode)
    {
      // A nonzero MsiOpenDatabase result throws Win32Exception from the constructor, so a caller
      // only ever gets an instance whose open call succeeded.
      CheckError(NativeMethods.MsiOpenDatabase(fileName, (IntPtr)mode, out m_handle));
    }

    #endregion

    #region Properties

    /// <summary>
    /// Handle to the opened database.
    /// </summary>
    public WindowsInstallerHandle Handle => m_handle;

    #endregion

    #region Methods

    /// <inheritdoc />
    public void Dispose()
    {
      // Releasing the handle closes the database through MsiCloseHandle; views opened from it each
      // own their own handle and need disposing separately.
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
        // The Windows Installer error code becomes the Win32Exception's NativeErrorCode, which
        // keeps the cause available to callers.
        throw new Win32Exception((int)result);
      }
    }

    /// <summary>
    /// Gets a database view to operate on.
    /// </summary>
    /// <param name="sql">SQL statement to perform on the database.</param>
    /// <returns>
    /// The database view.
    /// </returns>
    public WindowsInstallerView OpenView(string sql)
    {
      return new WindowsInstallerView(this, sql);
    }

    #endregion

    #region Nested types

    /// <summary>
    /// P/Invoke method wrappers.
    /// </summary>
    private static class NativeMethods
    {
      /// <summary>
      /// The "Windows API" method MsiOpenDatabase.
      /// </summary>
      /// <param name="path">Path to a .msi-file to open.</param>
      /// <param name="openMode">The predefined open modes are listed in the enumeration <see cref="OpenMode"/>.</param>
      /// <param name="database">On exit, a handle to the open database is written.</param>
      /// <returns>
      /// Returns zero (ERROR_SUCCESS) if the function succeeds. A nonzero value indicates failure, see
      /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa372028.aspx for values.
      /// </returns>
      [DllImport("msi.dll", EntryPoint = "MsiOpenDatabase", CharSet = CharSet.Unicode)]
      public static extern uint MsiOpenDatabase(
        string path, IntPtr openMode, [Out] out WindowsInstallerHandle database);
    }

    #endregion
  }
}

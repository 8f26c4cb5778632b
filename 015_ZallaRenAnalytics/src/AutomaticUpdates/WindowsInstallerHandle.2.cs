namespace ZallaRen.Analytics.AutomaticUpdates
{
  using System.Runtime.ConstrainedExecution;
  using System.Runtime.InteropServices;

  using Microsoft.Win32.SafeHandles;

  /// <summary>
  /// Represents a handle to a Windows Installer COM object.
  /// </summary>
  public sealed class WindowsInstallerHandle : SafeHandleZeroOrMinusOneIsInvalid
  {
    /// <summary>
    /// Well-known zero handle (null pointer).
    /// </summary>
    public static readonly WindowsInstallerHandle Zero = new WindowsInstallerHandle();

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowsInstallerHandle"/> class.
    /// </summary>
    public WindowsInstallerHandle() : base(ownsHandle: true)
    {
    }

    /// <inheritdoc/>
    /// <remarks>
    /// ReleaseHandle is not exposed to partially trusted code. It is called either from Dispose, from the
    /// finalizer, or from the P/Invoke marshaling layer when the SafeBuffer is used as a [SafeHandle] parameter (i.
    /// e. is not called directly).
    /// </remarks>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    protected override bool ReleaseHandle()
    {
      // Only ERROR_SUCCESS counts as a successful release; any other code is reported as a failed
      // release to the SafeHandle machinery.
      return NativeMethods.MsiCloseHandle(handle) == 0; // ERROR_SUCCESS
    }

    /// <summary>
    /// P/Invoke method wrappers.
    /// </summary>
    private static class NativeMethods
    {
      /// <summary>
      /// The "Windows API" method MsiCloseHandle.
      /// </summary>
      /// <param name="any">The closing object handle.</param>
      /// <returns>
      /// Returns zero (ERROR_SUCCESS) if the function succeeds. A nonzero value indicates failure, see
      /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa371844.aspx for values.
      /// </returns>
      [DllImport("msi.dll", EntryPoint = "MsiCloseHandle", CharSet = CharSet.Unicode)]
      [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
      public static extern uint MsiCloseHandle(nint any);
    }
  }
}

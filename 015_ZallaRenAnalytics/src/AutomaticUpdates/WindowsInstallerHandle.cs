using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

#nullable disable

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Represents a native Windows Installer handle.
    /// </summary>
    public sealed class WindowsInstallerHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Represents a zero handle.
        /// </summary>
        public static readonly WindowsInstallerHandle Zero = new WindowsInstallerHandle();

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsInstallerHandle"/> class.
        /// </summary>
        public WindowsInstallerHandle()
            : base(true)
        {
        }

        /// <summary>
        /// Called only for a valid handle, because the base class treats 0 and -1 as invalid. Zero
        /// is never given a handle, so it is never closed. Returns false when MsiCloseHandle
        /// reports a nonzero status.
        /// </summary>
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        protected override bool ReleaseHandle()
        {
            return NativeMethods.MsiCloseHandle(handle) == 0;
        }

        #region Native methods

        private static class NativeMethods
        {
            [DllImport("msi.dll", CharSet = CharSet.Unicode), ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
            public static extern uint MsiCloseHandle(IntPtr any);
        }

        #endregion
    }
}

namespace ZallaRen.Analytics.AutomaticUpdates
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Static class enabling verification of embedded file signatures. Uses Wintrust.
  /// </summary>
  public static class WinTrust
  {
    /// <summary>
    /// This is the generic Authenticode verification action passed to WinVerifyTrust.
    /// </summary>
    private static readonly Guid WintrustActionGenericVerifyV2 = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");

    // Success is indicated by a return value of zero
    private const uint Success = 0;

    /// <summary>
    /// Represents an invalid handle.
    /// </summary>
    public static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

    /// <summary>
    /// Check whether a file has a valid signature.
    /// </summary>
    /// <param name="fileName">Path and filename.</param>
    /// <param name="parentHandle">Handle to window. The border of this window will have the focus. Use <see cref="InvalidHandleValue"/> if you don't care about the focus.</param>
    /// <param name="uiChoice">Specifies the level of user interface displayed to the user when a file is examined. Use <see cref="WinTrustDataUIChoice.None"/> to hide all UI.</param>
    /// <returns>True if the fileName has a verified (and not revoked) signature.</returns>
    public static bool VerifyEmbeddedSignature(string fileName, IntPtr parentHandle, WinTrustDataUIChoice uiChoice)
    {
      // The two objects are disposed in reverse order, and ProviderData only holds a marshaled
      // copy of fileInfo, so fileInfo must stay alive while the call runs because that copy still
      // points at its path string.
      using (var fileInfo = new NativeMethods.WinTrustFileInfo(fileName))
      using (var data = new NativeMethods.ProviderData(fileInfo, uiChoice))
      {
        // Only a zero result counts as verified; every nonzero trust or error code yields false.
        return NativeMethods.WinVerifyTrust(parentHandle, WintrustActionGenericVerifyV2, data) == Success;
      }
    }

    /// <summary>
    /// P/Invoke method wrappers.
    /// </summary>
    private static class NativeMethods
    {
      private const uint UIContextInstall = 1;
      private const uint SaferFlag = 0x100;
      private const uint ChoiceFile = 1;
      private const uint RevokeWholeChain = 1;

      /// <summary>
      /// The "Windows API" method WinVerifyTrust.
      /// </summary>
      /// <param name="hwnd">Reference to a handle of the owner window for displaying any UI.
      /// If hwnd is <see cref="InvalidHandleValue"/>, then WinVerifyTrust uses the desktop as the owner window.
      /// If hwnd is NULL, then WinVerifyTrust uses the active window as the owner.</param>
      /// <param name="actionId">A reference to the GUID of the action to be performed.</param>
      /// <param name="data">Reference to a <see cref="ProviderData"/> object that specifies the action verification data.</param>
      /// <returns>S_OK (0) on success, a bitmask of errors otherwise.</returns>
      [DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
      public static extern uint WinVerifyTrust([In] IntPtr hwnd, [In, MarshalAs(UnmanagedType.LPStruct)] Guid actionId, [In] ProviderData data);

      /// <summary>
      /// Declares a data structure that contains information about a file.
      /// Wintrust.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
      internal sealed class WinTrustFileInfo : IDisposable
      {
        // The size, in bytes, of a WinTrustFileInfo structure. 
        private uint m_structSize = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));

        // Pointer to the file name. 
        private IntPtr m_filePath;

        // This field is optional. 
        private IntPtr m_file = IntPtr.Zero;

        // This field is optional. 
        private IntPtr m_knownSubject = IntPtr.Zero;

        /// <summary>Initializes a new instance of the <see cref="WinTrustFileInfo"/> class.</summary>
        /// <param name="filePath">The path of the file of interest.</param>
        public WinTrustFileInfo(string filePath)
        {
          // The path is copied into unmanaged memory that this object owns and releases in
          // DisposeCore, whether that happens through Dispose or the finalizer.
          m_filePath = Marshal.StringToCoTaskMemAuto(filePath);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="WinTrustFileInfo"/> is reclaimed by garbage collection.
        /// </summary>
        ~WinTrustFileInfo()
        {
          // The finalizer frees the path string when Dispose was never called.
          this.DisposeCore();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
          this.DisposeCore();
          // After an explicit Dispose the finalizer is suppressed, so the path is not freed a
          // second time.
          GC.SuppressFinalize(this);
        }

        private void DisposeCore()
        {
          Marshal.FreeCoTaskMem(m_filePath);
        }
      }

      /// <summary>
      /// Contains context information for the trust provider.
      /// To perform this verification we populate the WinTrustData structure with required data, 
      /// and calls the WinVerifyTrust() API function to verify the trust.
      /// </summary>
      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
      internal sealed class ProviderData : IDisposable
      {
        // The size, in bytes, of a WinTrustData structure. 
        private uint m_structSize = (uint)Marshal.SizeOf(typeof(ProviderData));

        // Optional.  This field is best left as NULL. 
        private IntPtr m_policyCallbackData = IntPtr.Zero;

        // Optional.  This field is best left as NULL. 
        private IntPtr m_sipClientData = IntPtr.Zero;

        // One of the <see cref="WinTrustDataUIChoice"/> values that specifies whether the trust provider displays UI during verification.
        private uint m_uiChoice;

        // Specifies the type of revocation check to perform.
        private uint m_revocationChecks = RevokeWholeChain; // do a full revocation check

        // One of the <see cref="m_unionChoice"/> enumeration values that specifies which structure to use for trust verification.
        private uint m_unionChoice = ChoiceFile;

        // Pointer to the file. 
        private IntPtr m_file;

        // One of the <see cref="StateAction"/> enumeration values that specifies the action to take. 
        private uint m_stateAction;

        // Optional. Most trust providers do not use state data. This field is best left as NULL. 
        private IntPtr m_stateData = IntPtr.Zero;

        // Optional. This parameter is used for URL retrievals. 
        // This member is supplied by the calling application and used by the trust provider during the URL retrieval. 
        // This member is only used when the UIChoice member is set to WTD_UI_NONE and the TrustProvider member 
        // specifies WINTRUST_ACTION_GENERIC_VERIFY_V2 from the Wintrust.h header file; otherwise, this member 
        // must be NULL.
        [MarshalAs(UnmanagedType.LPWStr)]
        private string m_urlReference;

        // One or more of the following <see cref="ProvFlags"/> bit flags.
        private uint m_provFlags = SaferFlag;

        // Specifies whether the action is being performed as part of an installation.
        // One of the <see cref="UIContextValue"/> enumeration values.
        private uint m_uiContext = UIContextInstall;

        /// <summary>Initializes a new instance of the <see cref="ProviderData"/> class.</summary>
        /// <param name="fileInfo">Context information for a WinVerifyTrust operation.</param>
        /// <param name="uiChoice">User interface choice.</param>
        public ProviderData(WinTrustFileInfo fileInfo, WinTrustDataUIChoice uiChoice)
        {
          // The field order of this class mirrors the native WINTRUST_DATA layout, so fields must
          // not be reordered or removed.
          m_uiChoice = (uint)uiChoice;

          // wire structure to point to the files
          // WinTrustFile
          m_file = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
          // Passing false means no earlier contents are freed; the buffer was just allocated, so
          // there is nothing to release. The copy shares fileInfo's path pointer rather than
          // owning it.
          Marshal.StructureToPtr(fileInfo, m_file, false);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="ProviderData"/> is reclaimed by garbage collection.
        /// </summary>
        ~ProviderData()
        {
          this.DisposeCore();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
          this.DisposeCore();
          GC.SuppressFinalize(this);
        }

        private void DisposeCore()
        {
          // Only the structure block is freed here; the path string it points to remains owned by
          // WinTrustFileInfo.
          Marshal.FreeCoTaskMem(m_file);
        }
      }
    }
  }
}

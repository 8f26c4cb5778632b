using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// The files that the Windows Internet cache (WinINet) holds, by their URL.
    /// </summary>
    internal static class InternetCache
    {
        private const int ErrorInsufficientBuffer = 122;

        /// <summary>
        /// Returns the local path of the cached copy of the URL; throws when the cache holds none.
        /// </summary>
        public static string GetPathForCachedFile(Uri uri)
        {
            string url = uri.AbsoluteUri;
            int size = 0;
            // The first call only asks for the size of the entry.
            if (!NativeMethods.GetUrlCacheEntryInfo(url, IntPtr.Zero, ref size) && Marshal.GetLastWin32Error() != ErrorInsufficientBuffer)
            {
                throw new FileNotFoundException("The file is not in the Internet cache.", url, new Win32Exception());
            }

            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                if (!NativeMethods.GetUrlCacheEntryInfo(url, buffer, ref size))
                {
                    throw new FileNotFoundException("The file is not in the Internet cache.", url, new Win32Exception());
                }

                // INTERNET_CACHE_ENTRY_INFO starts with dwStructSize, lpszSourceUrlName and
                // lpszLocalFileName; the pointers are aligned to their size.
                return Marshal.PtrToStringUni(Marshal.ReadIntPtr(buffer, 2 * IntPtr.Size));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// P/Invoke method wrappers.
        /// </summary>
        private static class NativeMethods
        {
            [DllImport("wininet.dll", EntryPoint = "GetUrlCacheEntryInfoW", CharSet = CharSet.Unicode, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool GetUrlCacheEntryInfo(string urlName, IntPtr cacheEntryInfo, ref int cacheEntryInfoSize);
        }
    }
}

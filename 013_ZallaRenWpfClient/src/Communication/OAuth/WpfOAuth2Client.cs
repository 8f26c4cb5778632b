/*
 * Specializes the OAuth2 client for WPF. Both constructors pass a hook that enables Windows
 * desktop features, including broker options, on the MSAL builder. Interactive sign-in is parented
 * to a WPF window or to a raw native handle.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using ZallaRen.WindowsClient.OAuth;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Desktop;

namespace ZallaRen.WpfClient.Communication.OAuth
{
    public sealed class WpfOAuth2Client : OAuth2Client
    {
        public WpfOAuth2Client(string authorityUri, string clientId, string[] scopes)
            : base(authorityUri, clientId, scopes, OnBuildClient)
        { }

        public WpfOAuth2Client(string authorityUri, string clientId, string[] scopes, string cachePath, string cacheAdditionalEntropyBase64)
            : base(authorityUri, clientId, scopes, cachePath, cacheAdditionalEntropyBase64, OnBuildClient)
        { }

        private static void OnBuildClient(PublicClientApplicationBuilder builder, BrokerOptions brokerOptions)
        {
            builder.WithWindowsDesktopFeatures(brokerOptions);
        }

        /// <summary>
        /// Converts the window to its native handle and delegates to the handle overload. The
        /// handle is zero until the window has been created.
        /// </summary>
        public async Task<AuthenticationResult> AcquireTokenInteractiveAsync(Window window, CancellationToken ct = default)
        {
            return await this.AcquireTokenInteractiveAsync(new WindowInteropHelper(window).Handle, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Parents the interactive sign-in prompt to the given handle so that it appears over that
        /// window.
        /// </summary>
        public async Task<AuthenticationResult> AcquireTokenInteractiveAsync(nint handle, CancellationToken ct = default)
        {
            return await this.InnerAcquireTokenInteractiveAsync(
                builder => builder.WithParentActivityOrWindow(handle), ct)
                .ConfigureAwait(false);
        }
    }
}

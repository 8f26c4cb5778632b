// Stand-in for the MSAL desktop extension (Microsoft.Identity.Client.Desktop), a sign-in service
// library that no registry serves here. The desktop features it adds to a client come down to the
// operating-system broker, which the served Microsoft.Identity.Client.Broker package provides, so
// the stand-in turns that on; sign-in itself goes through MSAL as before.
using Microsoft.Identity.Client.Broker;

namespace Microsoft.Identity.Client.Desktop
{
    public static class DesktopExtensions
    {
        /// <summary>
        /// Lets the client sign in through the broker with the given options.
        /// </summary>
        public static PublicClientApplicationBuilder WithWindowsDesktopFeatures(this PublicClientApplicationBuilder builder, BrokerOptions brokerOptions)
            => builder.WithBroker(brokerOptions);
    }
}

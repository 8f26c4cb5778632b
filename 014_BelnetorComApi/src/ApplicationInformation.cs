/*
 * Passes the injected Windows Installer product information to its base class, together with this
 * component's fixed name and identifiers.
 */
using ZallaRen.Analytics.AutomaticUpdates;

namespace Belnetor.ComApi
{
    public sealed class ApplicationInformation : WindowsInstallerApplication
    {
        public ApplicationInformation(IWindowsInstallerProductInformation windowsInstallerProductInformation) : 
            base(windowsInstallerProductInformation, "Quanovel COM API", "wapi", "comapi")
        {
        }
    }
}

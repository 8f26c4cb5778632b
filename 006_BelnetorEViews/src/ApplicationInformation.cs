/*
 * Describes the installed add-in to the Windows Installer application base, passing its product
 * information and three fixed identifier strings.
 */
using ZallaRen.Analytics.AutomaticUpdates;

namespace Belnetor.EViews
{
    public sealed class ApplicationInformation : WindowsInstallerApplication
    {
        public ApplicationInformation(IWindowsInstallerProductInformation windowsInstallerProductInformation)
            : base(windowsInstallerProductInformation, "EViews-AddIn", "eaddin", "eviews")
        {
        }
    }
}

/*
 * Describes the installed add-in to the update infrastructure by passing the installer product
 * information and three fixed identifiers to its base, and asks for translations to be unpacked
 * into meta-attribute collections.
 */
using System.Windows;
using ZallaRen.Analytics.AutomaticUpdates;

namespace Belnetor.Excel
{
    public sealed class ApplicationInformation : WindowsInstallerApplication
    {
        public ApplicationInformation(IWindowsInstallerProductInformation windowsInstallerProductInformation)
            : base(windowsInstallerProductInformation, "Excel-AddIn", "xaddin", "excel")
        {}


        public override bool UnpackTranslationsToMetaAttributeCollection => true;
    }
}

/*
 * Describes this program to the Windows Installer update base class with its product information,
 * the name MainApp and two short identifiers, and turns translation unpacking on.
 */
using ZallaRen.WpfClient.Utilities;

namespace Belnetor.MainApp
{
	public sealed class ApplicationInformation : ZallaRen.Analytics.AutomaticUpdates.WindowsInstallerApplication
	{
		public const string ApplicationName = "MainApp";

		public ApplicationInformation(ZallaRen.Analytics.AutomaticUpdates.IWindowsInstallerProductInformation windowsInstallerProductInformation)
			: base(windowsInstallerProductInformation, ApplicationName, "mapp", "mainapp")
		{
		}

		public override bool UnpackTranslationsToMetaAttributeCollection => true;
	}
}

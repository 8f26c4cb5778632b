/*
 * Describes this application to the Windows Installer-based automatic update support by giving its
 * base class the application's names.
 */
using ZallaRen.Analytics.AutomaticUpdates;

namespace Belnetor.MainApp;

public sealed class ApplicationInformation : WindowsInstallerApplication
{
    public const string ApplicationName = "MainApp";

    /// <summary>
    /// ApplicationName.ToLower() yields "mainapp", so the base receives "MainApp", "mapp" and
    /// "mainapp".
    /// </summary>
    public ApplicationInformation(IWindowsInstallerProductInformation windowsInstallerProductInformation) : base(windowsInstallerProductInformation, ApplicationName, "mapp", ApplicationName.ToLower())
    {
    }

    public override bool UnpackTranslationsToMetaAttributeCollection => true;
}

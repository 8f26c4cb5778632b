using System;
using System.Reflection;

namespace ZallaRen;

/// <summary>
/// Application information of a program that is not installed through Windows Installer: the
/// version is that of the program's entry assembly.
/// </summary>
public class ApplicationInformationBase : IApplicationInformation
{
	public ApplicationInformationBase(string name, string id, string helpSubfolder)
	{
		ClientApplicationName = name ?? throw new ArgumentNullException(nameof(name));
		ClientApplicationId = id ?? throw new ArgumentNullException(nameof(id));
		HelpSubfolder = helpSubfolder ?? throw new ArgumentNullException(nameof(helpSubfolder));
	}

	public string ClientApplicationName { get; }

	public string ClientApplicationId { get; }

	public virtual Version ClientApplicationVersion => (Assembly.GetEntryAssembly() ?? GetType().Assembly).GetName().Version ?? new Version(0, 0);

	public virtual bool IsDevelopmentBuild => false;

	public virtual bool IsAutoUpdated => false;

	public virtual bool? Is64BitPackage => Environment.Is64BitProcess;

	public string HelpSubfolder { get; }

	public virtual bool UnpackTranslationsToMetaAttributeCollection => true;
}

using System;

namespace ZallaRen;

/// <summary>
/// Configuration that describes do's and dont's in different application settings (PP3, Suite etc.)
/// </summary>
public interface IApplicationInformation
{
	/// <summary>
	/// Client application name
	/// </summary>
	string ClientApplicationName { get; }

	/// <summary>
	/// Client application id
	/// </summary>
	string ClientApplicationId { get; }

	/// <summary>
	/// Gets the client application version
	/// </summary>
	Version ClientApplicationVersion { get; }

	/// <summary>
	/// Gets a value indicating whether the application running is a 
	/// development build or not.
	/// </summary>
	bool IsDevelopmentBuild { get; }

	/// <summary>
	/// Gets a value indicating whether the application is auto updated.
	/// </summary>
	bool IsAutoUpdated { get; }

	/// <summary>
	/// Gets a value if the running application is 64-bit app or not. If the value is 
	/// not known, null is returned.
	/// </summary>
	bool? Is64BitPackage { get; }

	/// <summary>
	/// Returns the URL-ending of the help file location.
	/// If no folder structure for the help files exists, then empty string should be returned.
	/// </summary>
	/// <remarks>
	/// First API implementation (lowest version released) is returning <value>"Help/"</value>.
	/// </remarks>
	string HelpSubfolder { get; }

	/// <summary>
	/// Gets a value of whether the translations stored in meta attributes should be unpacked to the 
	/// meta attribute collection.
	/// </summary>
	/// <remarks>
	/// Packing and unpacking meta attributes in the archive is a very expensive operation.
	/// The service for what this was developed does not require this to take place. Note that
	/// this setting is not used when packing - translations are always packed into the archive.
	/// </remarks>
	bool UnpackTranslationsToMetaAttributeCollection { get; }
}

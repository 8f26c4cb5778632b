using System;

namespace ZallaRen;

/// <summary>
///     Version information about the application, i.e., Excel plugin version.
/// </summary>
public interface IApplicationInformation
{
    /// <summary>
    ///     Name of the client application, i.e., "Excel plugin".
    /// </summary>
    string ClientApplicationName { get; }

    /// <summary>
    ///     Id of the client application, i.e., "ExcelPlugin".
    /// </summary>
    string ClientApplicationId { get; }

    /// <summary>
    ///     Version of the client application, i.e., Excel plugin version.
    /// </summary>
    Version ClientApplicationVersion { get; }

    /// <summary>
    ///     Is development build? This enables some features.
    /// </summary>
    bool IsDevelopmentBuild { get; }

    /// <summary>
    ///     Is auto updated (or needs manual intervention). This should disable autocorrect.
    /// </summary>
    bool IsAutoUpdated { get; }

    /// <summary>
    ///     Is running as 64bit process.
    /// </summary>
    bool? Is64BitPackage { get; }

    /// <summary>
    ///     Help subfolder for client and content. Include slash at end.
    /// </summary>
    string HelpSubfolder { get; }

    /// <summary>
    ///     Unpack attribute names, units, descriptions and more to a special attribute.
    /// </summary>
    bool UnpackTranslationsToMetaAttributeCollection { get; }
}

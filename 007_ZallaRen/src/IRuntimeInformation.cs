using System.Runtime.InteropServices;

namespace ZallaRen;

/// <summary>
///     Runtime information about the current process.
/// </summary>
public interface IRuntimeInformation
{
    /// <summary>
    ///     Get the environment name.
    /// </summary>
    string EnvironmentName { get; }

    /// <summary>
    ///     Is current process 64bit?
    /// </summary>
    bool Is64BitProcess { get; }

    /// <summary>
    ///     Tools and configurations used.
    /// </summary>
    string VersionString { get; }

    /// <summary>
    ///     OS Version.
    /// </summary>
    System.Version Version { get; }

    /// <summary>
    ///     Platform name.
    /// </summary>
    System.PlatformID Platform { get; }

    /// <summary>
    ///     OS Service pack.
    /// </summary>
    string ServicePack { get; }

    /// <summary>
    ///     CPU architecture.
    /// </summary>
    Architecture Architecture { get; }

    /// <summary>
    ///     .NET framework version.
    /// </summary>
    string FrameworkDescription { get; }

    /// <summary>
    ///     .NET numeric framework version.
    /// </summary>
    int? DotNetRelease { get; }

    /// <summary>
    ///     Short Excel version and bitness if the process is Excel (otherwise null).
    /// </summary>
    (string Version, Architecture? Architecture) ExcelVersion { get; }

    /// <summary>
    ///     Primary screen resolution.
    /// </summary>
    (double Width, double Height)? PrimaryScreenSize { get; }

    /// <summary>
    ///     Virtual screen resolution.
    /// </summary>
    (double Width, double Height)? VirtualScreenSize { get; }

    /// <summary>
    /// Version of the installed WebView2 runtime; nullable, so callers must handle a missing value.
    /// </summary>
    string? WebView2VersionString { get; }

    /// <summary>
    /// Identifier of the current profile, exposed as a non-nullable string.
    /// </summary>
    string ProfileId { get; }
    /// <summary>
    /// Identifier for the machine; together with the profile id it identifies the installation, and
    /// the WMI query information records how the system id was gathered.
    /// </summary>
    string HardwareId { get; }

    /// <summary>
    ///     WMI query information when gathering graphics card and system id.
    /// </summary>
    WmiQueryInformation WmiQueryInformation { get; }
}

using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using ZallaRen.Common.Logging;

namespace ZallaRen.Logging;

/// <summary>
/// What the program runs on, as the logs and the memory settings read it: the operating system
/// and process, the .NET runtime, and, on Windows, the installed .NET Framework release, Excel
/// and WebView2 (from the registry). The screen sizes are the client's to give; here they are
/// unknown. The hardware and profile ids are hashes of the machine and user names, so they stay
/// the same between runs without naming either.
/// </summary>
public class OperatingSystemInformationProvider : IRuntimeInformation
{
    private readonly ILogger m_logger;

    public OperatingSystemInformationProvider(ILogger logger)
    {
        m_logger = logger;
    }

    public string EnvironmentName => RuntimeInformation.OSDescription;

    public bool Is64BitProcess => Environment.Is64BitProcess;

    public string VersionString => Environment.OSVersion.VersionString;

    public Version Version => Environment.OSVersion.Version;

    public PlatformID Platform => Environment.OSVersion.Platform;

    public string ServicePack => Environment.OSVersion.ServicePack;

    public Architecture Architecture => RuntimeInformation.OSArchitecture;

    public string FrameworkDescription => RuntimeInformation.FrameworkDescription;

    public int? DotNetRelease => ReadRegistry(Registry.LocalMachine, @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", "Release") as int?;

    public (string Version, Architecture? Architecture) ExcelVersion
    {
        get
        {
            var version = ReadRegistry(Registry.ClassesRoot, @"Excel.Application\CurVer", null) as string;
            if (version == null)
            {
                return (string.Empty, null);
            }

            var bitness = ReadRegistry(Registry.LocalMachine, $@"SOFTWARE\Microsoft\Office\{version.Substring(version.LastIndexOf('.') + 1)}.0\Outlook", "Bitness") as string;
            return (version, bitness == "x64" ? Architecture.X64 : bitness == "x86" ? Architecture.X86 : null);
        }
    }

    public virtual (double Width, double Height)? PrimaryScreenSize => null;

    public virtual (double Width, double Height)? VirtualScreenSize => null;

    public string? WebView2VersionString =>
        ReadRegistry(Registry.LocalMachine, @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}", "pv") as string;

    public string ProfileId => Hash(Environment.UserDomainName + "\\" + Environment.UserName + "@" + Environment.MachineName);

    public string HardwareId => Hash(Environment.MachineName + "/" + Environment.ProcessorCount);

    public WmiQueryInformation WmiQueryInformation { get; } = new();

    private static string Hash(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)))[..32];

    private object? ReadRegistry(RegistryKey hive, string keyName, string? valueName)
    {
        if (!OperatingSystem.IsWindows())
        {
            return null;
        }

        try
        {
            using var key = hive.OpenSubKey(keyName);
            return key?.GetValue(valueName);
        }
        catch (Exception ex)
        {
            m_logger.LogDebug(ex, $"Could not read {keyName}");
            return null;
        }
    }
}

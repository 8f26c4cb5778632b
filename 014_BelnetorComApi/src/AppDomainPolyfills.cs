using System;

// Polyfills for the .NET Framework members that ConnectionPortal.CreateInOwnAppDomain and
// PortalSource use and .NET 10 lacks or refuses (new Evidence() and AppDomain.CreateDomain throw
// PlatformNotSupportedException there). .NET 10 has one application domain per process, so the
// portal's own domain is the current one: CreateInstanceAndUnwrap makes the portal in it.
namespace Belnetor.ComApi
{
    internal sealed class Evidence
    {
    }

    internal sealed class AppDomainSetup
    {
        public LoaderOptimization LoaderOptimization { get; set; }
        public string? ApplicationName { get; set; }
        public string? ApplicationBase { get; set; }
        public string? ConfigurationFile { get; set; }
        public string? TargetFrameworkName { get; set; }
    }

    internal static class AppDomainPolyfill
    {
        extension(AppDomain)
        {
            public static AppDomain CreateDomain(string friendlyName, Evidence securityInfo, AppDomainSetup info) => AppDomain.CurrentDomain;
        }
    }
}

namespace System.Runtime.Remoting
{
    internal class RemotingException : SystemException
    {
    }
}

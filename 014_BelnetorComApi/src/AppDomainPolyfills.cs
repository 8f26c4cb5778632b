using System;
using System.Security.Policy;

// Polyfills for the .NET Framework members that ConnectionPortal.CreateInOwnAppDomain and
// PortalSource use and .NET 10 lacks. .NET 10 has one application domain per process: creating
// another one throws PlatformNotSupportedException, as AppDomain.CreateDomain does there.
namespace Belnetor.ComApi
{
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
            public static AppDomain CreateDomain(string friendlyName, Evidence securityInfo, AppDomainSetup info) => AppDomain.CreateDomain(friendlyName);
        }
    }
}

namespace System.Runtime.Remoting
{
    internal class RemotingException : SystemException
    {
    }
}

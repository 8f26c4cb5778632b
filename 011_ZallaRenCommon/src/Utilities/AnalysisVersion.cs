/*
 * Maps each member of the nested enum to a System.Version, and checks whether a given Version has
 * a matching member; names follow the form "Version_" plus the version parts joined by
 * underscores.
 */
using System;

namespace ZallaRen.Common.Utilities
{
    public static class AnalysisVersion
    {
        public enum Enum
        {
            Version_1_34_9,
        }

        public static Version ToVersion(Enum enmVersion)
        {
            var version = System.Enum.GetName(typeof(Enum), enmVersion) ?? throw new ArgumentException("Could not parse", nameof(enmVersion));

            // Version_1_34_9 becomes "1.34.9"; DevelopmentVersionExists reverses this, so Version
            // 1.34.9 looks up "Version_1_34_9".
            return new Version(version.Replace("Version_", string.Empty).Replace("_", "."));
        }

        public static bool DevelopmentVersionExists(Version version)
        {
            return System.Enum.TryParse("Version_" + version.ToString().Replace(".", "_"), out Enum _);
        }
    }
}
